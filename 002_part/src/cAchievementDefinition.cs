/*
 * Holds a shared, static table of achievements keyed by identifier and rebuilds it in a fixed
 * order: definitions are created, saved progress is read back, then localized text is filled in.
 * createAchievements must run before the table is read, since the dictionary starts empty.
 * Clearing first lets it be called again without Add throwing on duplicate keys. Progress persists
 * through gCodec under the key achval, with saveData writing and loadData reading the same
 * identifier-to-value pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cAchievementDefinition {
    /// <summary>
    /// Static, so every caller shares one dictionary. Its keys are the identifier strings that are
    /// also used for saved values and for text lookup.
    /// </summary>
    public static Dictionary<string,cAchievement> achievements = new Dictionary<string, cAchievement>();

    public static void createAchievements(){
        achievements.Clear();

        createDefinition();

        // Loading must follow createDefinition, because loadData only updates achievements already
        // in the dictionary and ignores saved keys that have no definition.
        loadData();

        // setText comes last because descriptions embed endValue, which createDefinition sets.
        setText();
    }

    /// <summary>
    /// Each entry sets an identifier, a target endValue and optional flags. checkOnLevelEnd and
    /// resetOnStart are only set here, and their effect lies with whatever code reads them.
    /// </summary>
    private static void createDefinition(){
        cAchievement tmpA;

        tmpA = new cAchievement();
        tmpA.identifier = "score3000";
        tmpA.endValue = 20000;
        tmpA.checkOnLevelEnd = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "coins30inRun";
        tmpA.endValue = 30;
        tmpA.resetOnStart = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "collectGas4";
        tmpA.endValue = 4;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "beatHighScore2";
        tmpA.endValue = 2;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "destroyKnife20";
        tmpA.endValue = 10;
        tmpA.resetOnStart = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "useHeadstart";
        tmpA.endValue = 1;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "score21000";
        tmpA.endValue = 50000;
        tmpA.checkOnLevelEnd = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "wrench20";
        tmpA.endValue = 20;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "flexBonus";
        tmpA.endValue = 50;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "score40000";
        tmpA.endValue = 100000;
        tmpA.checkOnLevelEnd = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "coins70";
        tmpA.endValue = 2500;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "collectGas11";
        tmpA.endValue = 11;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "score75000";
        tmpA.endValue = 150000;
        tmpA.checkOnLevelEnd = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "upgradeMax";
        tmpA.endValue = 1;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "useSave3";
        tmpA.endValue = 3;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "jumpPlier";
        tmpA.endValue = 100;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "scoreWithoutDamage";
        tmpA.endValue = 50000;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "coinsInPrecMode";
        tmpA.endValue = 1000;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "score100k";
        tmpA.endValue = 200000;
        tmpA.checkOnLevelEnd = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "breakJumper";
        tmpA.endValue = 10;
        tmpA.resetOnStart = true;
        achievements.Add(tmpA.identifier,tmpA);

        tmpA = new cAchievement();
        tmpA.identifier = "finishLine";
        tmpA.endValue = 1;
        achievements.Add(tmpA.identifier,tmpA);
    }

    public static void loadData() {
        Debug.Log("- - - loadData");
        // A null table leaves every achievement at its freshly created values.
        Hashtable loadedAchs = gCodec.load("achval");

        if(loadedAchs != null){
            foreach(cAchievement ach in achievements.Values){
                if(loadedAchs.ContainsKey(ach.identifier)){
                    // The cast assumes each stored value is a boxed int. An achievement whose
                    // loaded value reaches endValue is marked completed; for example, curValue 30
                    // with endValue 30 for coins30inRun.
                    ach.curValue = (int)loadedAchs[ach.identifier];   
                    if(ach.curValue >= ach.endValue){
                        ach.completed = true;
                    }       
                }
            }
        }
    }

    public static void saveData(){
        // Starts a fresh table, so only the values added below are written under achval.
        gCodec.createNewTable();
        foreach(cAchievement ach in achievements.Values){
            // Entries with save set to false are left out, so on the next load they keep their
            // default progress.
            if(ach.save){
                gCodec.addValue(ach.identifier,ach.curValue);
            }
        }

        gCodec.save("achval");
    }

    public static void setText(){
        int langId = langManager.getLangID();
        langId = 0;

        foreach(cAchievement ach in achievements.Values){

            // Title and description come from the langManager singleton, looked up by section,
            // identifier and field.
            ach.title = Singleton<langManager>.instance.getText("achievment",ach.identifier,"title");
            ach.description = Singleton<langManager>.instance.getText("achievment",ach.identifier,"description");

            // Placeholders in the description are replaced with numbers; for example, for
            // collectGas4 the text [endValue] becomes 4.
            ach.description = ach.description.Replace("[endValue]",ach.endValue.ToString());
            ach.description = ach.description.Replace("[levelIndex]",ach.levelIndex.ToString());
        }
    }
}
