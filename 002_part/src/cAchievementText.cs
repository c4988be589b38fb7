/*
 * Builds the achievement title and description tables for two languages when the component wakes.
 * Awake empties three static dictionaries and fills the German and English ones with one AchText
 * per achievement key. It then registers both under a language index, 0 for German and 1 for
 * English. Because the tables are static, every reader shares the same data, and the data exists
 * only after some instance's Awake has run. Descriptions keep bracketed tokens such as [endValue]
 * and [levelIndex] as literal text, and nothing here fills them in.
 */
using UnityEngine;
using System.Collections.Generic;

public class cAchievementText : MonoBehaviour {

	//===========================================
	//	Init all achievement texts
	//===========================================
	void Awake(){
		DiagnosticManager.AwakeBegin(this);
		Debug.Log("cAch text: Awake!");
		
		// Clearing first is required because Dictionary.Add throws ArgumentException on a key that
		// already exists. The fields are static, so a second instance or a reloaded scene would
		// otherwise fail on the first Add.
		achText_en.Clear();
		achText_de.Clear();
		// The outer table must be emptied too, or the Add(0, ...) near the end would throw on a
		// second run.
		achText.Clear();
		
		// ach1 always holds the German text and ach2 the English one. Each block assigns new
		// instances before setting fields. Setting fields without new would change the entry
		// already stored under the previous key.
		AchText ach1, ach2;
		
		ach1 = new AchText();
		ach1.title = "Fallen-Sammler";
		ach1.description = "Sammle [endValue] Bärenfallen in Level [levelIndex].";
		ach2 = new AchText();
		ach2.title = "Trap Collector";
		ach2.description = "Collect [endValue] bear traps in level [levelIndex].";
		// Every key is added to both language dictionaries with the same spelling, so a lookup by
		// key succeeds whichever language is selected.
		achText_de.Add("trapCollector",ach1);
		achText_en.Add("trapCollector",ach2);
		
		ach1 = new AchText();
		ach1.title = "Pilz-Sammler";
		ach1.description = "Sammle [endValue] Pilze.";
		ach2 = new AchText();
		ach2.title = "Mushroom Collector";
		ach2.description = "Collect [endValue] mushrooms.";
		// Keys use the default case-sensitive string comparer, so a lookup must spell
		// "mushRoomCollector" exactly; "mushroomCollector" would not match.
		achText_de.Add("mushRoomCollector",ach1);
		achText_en.Add("mushRoomCollector",ach2);
		
		ach1 = new AchText();
		ach1.title = "Spanko-Rauferei";
		ach1.description = "Verursache [endValue] Kämpfe zwischen Spankos.";
		ach2 = new AchText();
		ach2.title = "Spanko Fight";
		ach2.description = "Cause [endValue] fights between Spankos.";
		achText_de.Add("spankoFight",ach1);
		achText_en.Add("spankoFight",ach2);
		
		ach1 = new AchText();
		ach1.title = "Ausgerutscht";
		ach1.description = "Stoße in Level [levelIndex], [endValue] Gegner in Öllacken.";
		ach2 = new AchText();
		ach2.title = "Slipped";
		ach2.description = "Push [endValue] enemies in oil traps in level [levelIndex].";
		achText_de.Add("spankoOilTrap",ach1);
		achText_en.Add("spankoOilTrap",ach2);
	
		ach1 = new AchText();
		ach1.title = "Aufgespießt";
		ach1.description = "Stoße [endValue] Gegner in Stachelfallen.";
		ach2 = new AchText();
		ach2.title = "Pierced";
		ach2.description = "Push [endValue] enemies into spike traps";
		achText_de.Add("spankoTrimmKiller",ach1);
		achText_en.Add("spankoTrimmKiller",ach2);
		
		ach1 = new AchText();
		ach1.title = "Münzen-Jäger";
		ach1.description = "Sammle alle drei Münzen in Level [levelIndex].";
		ach2 = new AchText();
		ach2.title = "Coin Hunter";
		ach2.description = "Collect all coins in level [levelIndex].";
		achText_de.Add("coinCollectorInLevel",ach1);
		achText_en.Add("coinCollectorInLevel",ach2);
		
		ach1 = new AchText();
		ach1.title = "Kisten-Vernichter";
		ach1.description = "Zerstöre [endValue] Kisten mit deinen Fäusten.";
		ach2 = new AchText();
		ach2.title = "Crate Destroyer";
		ach2.description = "Destroy [endValue] crates with your fists";
		achText_de.Add("crateDestroyer",ach1);
		achText_en.Add("crateDestroyer",ach2);
		
		ach1 = new AchText();
		ach1.title = "Gem-Abräumer";
		ach1.description = "Sammle alle Gems in Level [levelIndex]";
		ach2 = new AchText();
		ach2.title = "Gem Hero";
		ach2.description = "Collect all gems in level [levelIndex]";
		achText_de.Add("gemCollectorAll",ach1);
		achText_en.Add("gemCollectorAll",ach2);
		
		ach1 = new AchText();
		ach1.title = "Gnade";
		ach1.description = "Beende Level [levelIndex] ohne einen Feind zu verletzen.";
		ach2 = new AchText();
		ach2.title = "Mercy";
		ach2.description = "Complete level [levelIndex] without hurting an enemy.";
		achText_de.Add("dontHurtEnemy",ach1);
		achText_en.Add("dontHurtEnemy",ach2);
		
		ach1 = new AchText();
		ach1.title = "Schleichwerbung";
		ach1.description = "Gehe zum Shop und hol dir ein paar 'Free Gems'!";
		ach2 = new AchText();
		ach2.title = "Covered Advertising";
		ach2.description = "Visit the shop and get some 'free gems'!";
		// Lookup depends only on the key string; the key's wording and the displayed text are
		// independent of each other.
		achText_de.Add("likeOrPost",ach1);
		achText_en.Add("likeOrPost",ach2);
		
		ach1 = new AchText();
		ach1.title = "Kuscheltiger";
		ach1.description = "Streichle Hedgys Bäuchlein.";
		ach2 = new AchText();
		ach2.title = "Cuddly Toy";
		ach2.description = "Stroke Hedgys tummy.";
		achText_de.Add("hedgyTouch",ach1);
		achText_en.Add("hedgyTouch",ach2);
		
		ach1 = new AchText();
		ach1.title = "Blumen-Sammler";
		ach1.description = "Sammle [endValue] blaue Blumen in Level [levelIndex].";
		ach2 = new AchText();
		ach2.title = "Flower Collector";
		ach2.description = "Collect [endValue] blue flowers in level [levelIndex].";
		achText_de.Add("flowerCollector",ach1);
		achText_en.Add("flowerCollector",ach2);
		
		ach1 = new AchText();
		ach1.title = "Perfekt!";
		ach1.description = "Beende Level [levelIndex] ohne verletzt zu werden.";
		ach2 = new AchText();
		ach2.title = "Perfect!";
		ach2.description = "Complete level [levelIndex] without hurting yourself";
		achText_de.Add("dontHurtYourself",ach1);
		achText_en.Add("dontHurtYourself",ach2);
		
		ach1 = new AchText();
		ach1.title = "Keine Gnade!";
		ach1.description = "Vernichte alle Gegner in Level [levelIndex].";
		ach2 = new AchText();
		ach2.title = "No Mercy!";
		ach2.description = "Defeat all enemies in level [levelIndex].";
		achText_de.Add("enemyDestroyer",ach1);
		achText_en.Add("enemyDestroyer",ach2);
		
		ach1 = new AchText();
		ach1.title = "Savepoints sind böse!";
		ach1.description = "Beende Level [levelIndex] ohne die Mithilfe eines Savepoints.";
		ach2 = new AchText();
		ach2.title = "Savepoints are evil!";
		ach2.description = "Complete level [levelIndex] without using a save point.";
		achText_de.Add("avoidSavePoint",ach1);
		achText_en.Add("avoidSavePoint",ach2);
		
		// The three coin entries carry identical texts and differ only by key. Any difference in
		// the shown target has to come from what later replaces [endValue].
		ach1 = new AchText();
		ach1.title = "Münzensüchtig";
		ach1.description = "Sammle [endValue] Münzen!";
		ach2 = new AchText();
		ach2.title = "Coin Junky";
		ach2.description = "Collect [endValue] coins!";
		achText_de.Add("collectTwentyFiveCoins",ach1);
		achText_en.Add("collectTwentyFiveCoins",ach2);
		
		ach1 = new AchText();
		ach1.title = "Münzensüchtig";
		ach1.description = "Sammle [endValue] Münzen!";
		ach2 = new AchText();
		ach2.title = "Coin Junky";
		ach2.description = "Collect [endValue] coins!";
		// Keys must stay unique within a dictionary. Copying a block without renaming its key
		// makes Awake throw at that Add, and the tables stay partly filled.
		achText_de.Add("collectFiftyCoins",ach1);
		achText_en.Add("collectFiftyCoins",ach2);
		
		ach1 = new AchText();
		ach1.title = "Münzensüchtig";
		ach1.description = "Sammle [endValue] Münzen!";
		ach2 = new AchText();
		ach2.title = "Coin Junky";
		ach2.description = "Collect [endValue] coins!";
		achText_de.Add("collectHundredCoins",ach1);
		achText_en.Add("collectHundredCoins",ach2);
		
		ach1 = new AchText();
		ach1.title = "Kiste ins Gesicht!";
		ach1.description = "Wirf [endValue] Gegnern eine Kiste mitten ins Gesicht.";
		ach2 = new AchText();
		ach2.title = "Crate into face!";
		ach2.description = "Throw [endValue] crates into enemies' faces.";
		achText_de.Add("crateAgainstEnemy",ach1);
		achText_en.Add("crateAgainstEnemy",ach2);
		
		ach1 = new AchText();
		ach1.title = "Shopaholic";
		ach1.description = "Kaufe [endValue] Items im Shop.";
		ach2 = new AchText();
		ach2.title = "Shopaholic";
		ach2.description = "Buy [endValue] items in the shop.";
		achText_de.Add("buyItems",ach1);
		achText_en.Add("buyItems",ach2);
		
		ach1 = new AchText();
		ach1.title = "Baumstamm-Zerstörer";
		ach1.description = "Zerstöre [endValue] kleine Baumstämme in Level [levelIndex].";
		ach2 = new AchText();
		ach2.title = "Trunk Destroyer";
		ach2.description = "Destroy [endValue] small trunks in level [levelIndex].";
		achText_de.Add("woodDestroyer",ach1);
		achText_en.Add("woodDestroyer",ach2);
		
		ach1 = new AchText();
		ach1.title = "Baden macht Spaß!";
		ach1.description = "Gehe in Level [levelIndex] [endValue] Mal baden.";
		ach2 = new AchText();
		ach2.title = "Bathing is fun!";
		ach2.description = "Go bathing [endValue] times in level [levelIndex].";
		achText_de.Add("goSwimming",ach1);
		achText_en.Add("goSwimming",ach2);
		
		ach1 = new AchText();
		ach1.title = "Trampolin-Abenteuer";
		ach1.description = "Stoße [endValue] Gegner auf ein Trampolin.";
		ach2 = new AchText();
		ach2.title = "Trampoline Adventure";
		ach2.description = "Push [endValue] enemies on a trampoline.";
		achText_de.Add("spankoTrampolinJump",ach1);
		achText_en.Add("spankoTrampolinJump",ach2);
		
		ach1 = new AchText();
		ach1.title = "Kienhacken";
		ach1.description = "Verpasse [endValue] Gegnern einen Kienhacken.";
		ach2 = new AchText();
		ach2.title = "Uppercuts";
		ach2.description = "Hit [endValue] enemies with an uppercut.";
		achText_de.Add("doUppercuts",ach1);
		achText_en.Add("doUppercuts",ach2);
		
		// This description has no token, so the level count is fixed text and will not follow any
		// change to the number of levels.
		ach1 = new AchText();
		ach1.title = "Crazy Hedgy-Süchtler";
		ach1.description = "Beende alle 35 Levels!";
		ach2 = new AchText();
		ach2.title = "Crazy Hedgy Junky";
		ach2.description = "Complete all 35 levels!";
		achText_de.Add("finAllLevels",ach1);
		achText_en.Add("finAllLevels",ach2);
		
		// The outer table stores references to the same two dictionaries rather than copies. Later
		// changes to achText_de or achText_en therefore show through achText[0] and achText[1].
		// Indexing with any other language number throws KeyNotFoundException, while TryGetValue
		// returns false.
		achText.Add(0,achText_de);
		achText.Add(1,achText_en);
		
		Debug.Log("cAch text: Awake OK!");
		DiagnosticManager.AwakeEnd(this);

	}
	
	/// <summary>
	/// Static initializers create these dictionaries before any Awake runs, so they are never null.
	/// They are empty, however, until Awake fills them.
	/// </summary>
	public static Dictionary<string,AchText> achText_en = new Dictionary<string, AchText>();
	public static Dictionary<string,AchText> achText_de = new Dictionary<string, AchText>();
	/// <summary>
	/// The outer key is the language index and the value is that language's key-to-text table.
	/// </summary>
	public static Dictionary<int,Dictionary<string,AchText>> achText = new Dictionary<int, Dictionary<string,AchText>>();

	
	/// <summary>
	/// Plain holder for one achievement's title and description. Readers get the stored reference,
	/// so changing a field on a fetched entry changes it for every reader until the next Awake
	/// rebuilds the tables.
	/// </summary>
	public class AchText{
		public string title;
		public string description;

	}
}
