/*
 * Builds and runs the end-of-round score screen. show instantiates the screen prefab, gathers its
 * components, starts startAnimation and primes the NumericFiller with start and end values. The
 * coroutine plays the suck sound and animation, then counts up the saw, health, machine-state and
 * total scores in turn, and finally the high score. endAnimation is the skip path: it stops the
 * coroutine, jumps every counter to its end value and clears the suck animation. Both paths end
 * with the same update, participation, achievement, share and rating checks.
 */
using UnityEngine;
using System.Collections;

/*
 * External
 * animTexSwitcher.cs
 * 
 * */

public class JigSawScoreScreen : MonoBehaviour
{
    public float oldHighScores;
    public float score;
    public float sawScore;
    public float healthScore;
    public float machineStateScore;

    public float secPauseStart;
    public float secPauseBetween;
    public float secPauseDustAnim;

    public SoundManager vacumCleaner;

    private animTexSwitcher aTexSwitcher;
    private AnimationManager jSawPipeAnm;
    private GameObject suckPipe;
    private NumericFiller nFiller;
    private Coroutine animation;
    private bool animEnded = false;
    private GameObject scoreScreen;
    private GameObject participationButton;

    public void show()
    {
        Singleton<JigSawGlobals>.instance.setGlobalMusic("scoreScreen");

        // If an object tagged scoreScreen already exists, only the music changes and no second
        // screen is built.
        if(GameObject.FindGameObjectWithTag("scoreScreen") != null)
            return;
        
        animEnded = false;

        // create GUIObject
        GameObject goGUI_Obj = Resources.Load("GUI/JigSawScoreScreen") as GameObject;
        scoreScreen = Instantiate(goGUI_Obj) as GameObject;

        //funcs            
        Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.SCORESCREEN);
        participationButton = GameObject.FindGameObjectWithTag("participationButton");
        // The button stays hidden during the count-up; checkParticipationButton decides later
        // whether it reappears.
        participationButton.SetActive(false);
        
        aTexSwitcher = scoreScreen.GetComponent<animTexSwitcher>();
        jSawPipeAnm = scoreScreen.GetComponent<AnimationManager>();
        nFiller = scoreScreen.GetComponent<NumericFiller>();        
        nFiller.host = this.gameObject;

        // The coroutine runs synchronously only up to its first wait. Every fillValue call comes
        // after several waits, so the values set below are in place before counting begins.
        animation = StartCoroutine(startAnimation());

        nFiller.setStartValue("highScore_value", oldHighScores);
        nFiller.setEndValue("sawScore_value", sawScore);
        nFiller.setEndValue("healthScore_value", healthScore);
        nFiller.setEndValue("machineStateScore_value", machineStateScore);
        nFiller.setEndValue("score_value", score);

        // Only a new record raises the high score target.
        if (oldHighScores < score)
            nFiller.setEndValue("highScore_value", score);
    }

    #region old
    
    public void activateGUI()
    {
        if(scoreScreen)
            scoreScreen.BroadcastMessage("MasterActivate");
    }

    public void deactivateGUI()
    {
        if(scoreScreen)
            scoreScreen.BroadcastMessage("MasterDeactivate");    
    }

    public void hide()
    {
        if (scoreScreen)
            Destroy(scoreScreen);
    }

    #endregion

    private IEnumerator startAnimation()
    {
        if (Singleton<EveryPlayManager>.instance.playBackAviable())
            Singleton<EveryPlayManager>.instance.setScore((int)score);

        if (Singleton<EveryPlayManager>.instance.activated())
        {
            // The hint appears once: the key reads -1 until it is set to 1 here.
            if (PlayerPrefs.GetInt("everyPlayHint", -1) == -1 && Singleton<EveryPlayManager>.instance.playBackAviable())
            {
                PlayerPrefs.SetInt("everyPlayHint", 1);

                Texture2D tmpTex = Resources.Load("GUI/EveryPlayHintPic") as Texture2D;
                Singleton<dBoxManager>.instance.createDialogBox("everyPlayBox", this.gameObject, string.Empty);
            }
        }
        else
        {
            // This hint needs EveryPlayManager not activated, render detail 2 or lower, at least
            // two rounds played and the iPhone4Hint key never set.
            if (lodInfo.getRenderDetail() <= 2 && Singleton<JigSawGlobals>.instance.roundsPlayed.eValue >= 2 && PlayerPrefs.GetInt("iPhone4Hint", -1) == -1)
            {
                Singleton<dBoxManager>.instance.createDialogBox("everyPlayBox_start", this.gameObject, string.Empty);
                PlayerPrefs.SetInt("iPhone4Hint", 1);
            }
        }
        
        yield return new WaitForSeconds(secPauseDustAnim);

        vacumCleaner.playSound("vacumCleaner");
        
        //jigsawdust bg herunterfahren

        // jetzt auch sync. animation der saw pipe
        jSawPipeAnm.playAnimation("suckIt");

        yield return new WaitForSeconds(.39f);

        aTexSwitcher.enabled = true;
                

        // erstmal 1sek pause wegen ladepause und dust animation
        // danach erst anzeigen!!!
        yield return new WaitForSeconds(secPauseStart);
        
        // sawScore
        nFiller.fillValue("sawScore_value", sawScore);
        // Timing example with secPauseDustAnim 1, secPauseStart 1 and secPauseBetween 0.5: the saw
        // score starts at 1 + 0.39 + 1 = 2.39 s, the total at 3.89 s and the high score at 4.89 s.
        yield return new WaitForSeconds(secPauseBetween);

        // healthScore
        nFiller.fillValue("healthScore_value", healthScore);
        yield return new WaitForSeconds(secPauseBetween);

        // machineStateScore
        nFiller.fillValue("machineStateScore_value", machineStateScore);
        yield return new WaitForSeconds(secPauseBetween);

        // sum
        nFiller.fillValue("score_value", score);
        yield return new WaitForSeconds(secPauseStart);
        
        // On a new record, the high score counts up to score and the object tagged highScoreStamp
        // plays its animation.
        if (oldHighScores < score)
        {
            nFiller.fillValue("highScore_value", score);
            GameObject.FindGameObjectWithTag("highScoreStamp").animation.Play();
        }
        
        //ende
        GameObject fillButt = ObjectManager.getGameObject("Button_EndNumFiller");
        if(fillButt)
            Destroy(fillButt);

        Singleton<AskForUpdateManager>.instance.askForUpdate();
        
        // These checks run only if the count-up finishes on its own; endAnimation repeats them for
        // the skip path.
        checkParticipationButton();
        checkAchievments();
        checkShareBox();
        Singleton<RateManager>.instance.levelEnd();
    }

    /// <summary>
    /// StopAllCoroutines ends startAnimation too, so none of its later steps run.
    /// </summary>
    public void endAnimation()
    {
        // animation Coroutine stoppen
        StopAllCoroutines();

        //Highscore sofort anzeigen
        if (oldHighScores >= score)
        {
            nFiller.setEndValue("highScore_value", oldHighScores);
        }
        else
        {
            nFiller.setEndValue("highScore_value", score);

            GameObject.FindGameObjectWithTag("highScoreStamp").animation.Play();
        }

        //Jump im Countup des CounterLabels zum Endwert
        nFiller.finCount();
        
        // Sauganimation stoppen
        aTexSwitcher.enabled = false;

        // animation der sauger-bewegung beenden/ Saugrohr löschen
        Destroy(GameObject.FindGameObjectWithTag("SawDust_BG"));
        // The dust background and suck pipe are removed by tag instead of being left to finish
        // animating.
        Destroy(GameObject.FindGameObjectWithTag("suckPipeAnm"));

        Singleton<AskForUpdateManager>.instance.askForUpdate();

        checkParticipationButton();
        checkAchievments();
        checkShareBox();
        Singleton<RateManager>.instance.levelEnd();
    }

   
    void checkParticipationButton()
    {
        // With the competition off, the method returns at once and the button stays hidden as show
        // left it.
        if (!Singleton<Preferences>.instance.isCompetitionActivated)
            return;

        if (Singleton<JigSawGlobals>.instance.showParticipationButton())
        {
            participationButton.SetActive(true);
        }
        else
        {
            participationButton.SetActive(false);
        }
    }

    void checkShareBox()
    {
        Debug.Log("ScoreScreen: checkShareBox()");

        if (!Singleton<Preferences>.instance.isFacebookActivated)
            return;

        // Resetting and saving the shareBox timer makes the next offer wait for the timer to
        // finish again.
        if (TimerManager.hasTimerFinished("shareBox"))
        {
            ObjectManager.getGameObject("shareBox").SetActive(true);
            TimerManager.resetTimer("shareBox");
            TimerManager.saveTimers();
        }
    }

    void checkAchievments()
    {
        Debug.Log("checkAchievments()");

        // Each threshold is checked on its own against that achievement's endValue, so one score
        // can meet several conditions in a single round.
        if (score >= Singleton<AchievementManager>.instance.getAchievement("score3000").endValue)
            Singleton<AchievementManager>.instance.setConditionValue("score3000", true);

        if (score >= Singleton<AchievementManager>.instance.getAchievement("score21000").endValue)
            Singleton<AchievementManager>.instance.setConditionValue("score21000", true);

        if (score >= Singleton<AchievementManager>.instance.getAchievement("score40000").endValue)
            Singleton<AchievementManager>.instance.setConditionValue("score40000", true);

        if (score >= Singleton<AchievementManager>.instance.getAchievement("score75000").endValue)
            Singleton<AchievementManager>.instance.setConditionValue("score75000", true);

        if (score >= Singleton<AchievementManager>.instance.getAchievement("score100k").endValue)
            Singleton<AchievementManager>.instance.setConditionValue("score100k", true);

        Singleton<AchievementManager>.instance.checkOnLevelEnd();
     }

}
