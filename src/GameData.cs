/*
 * Holds one player's progress in memory and mirrors it to the ES2 save store. Most keys are a
 * field name followed by the slot number in playerIndex, so several save slots share one store.
 * Awake calls InitData to fill defaults. LoadGame resets to those defaults and then overlays
 * whatever keys exist for the current slot, and SaveProgress writes the progress fields back. The
 * slot must be chosen first, through LoadChosenPlayerIndex or PlayerIndex, because every per-slot
 * key depends on it. A version check copies saves written without a slot suffix into slot 0, and
 * EraseGame and GetDataForSaveScreen work on any slot by number without touching the loaded
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : SingletonMonoBehaviour<GameData> {
	public string appVersion;
	public string charGender;
	
	public int chapter;
	public int level;
	public int money;
	public int diamond;
	public int star;
	
	public float musicVolume;
	public float soundVolume;

	public bool[] unlockedChapters;
	public bool[] unlockedLevels;
	public bool[] unlockedMiniGames;
	public bool[] purchasedResto;

	/// <summary>
	/// One 5-by-4 grid per entry, and InitData creates 8 entries. Item keys put the slot first, so
	/// slot 2, grid 3 is stored under "2unlockedItems3".
	/// </summary>
	public List<bool[,]> unlockedItems;
	public List<bool[,]> purchasedItems;
	
	public bool hasReceivedDailyBonus;
	public bool hasReceivedFBBonus;
	public bool hasReceivedTwitterBonus;
	public bool hasReceivedRateBonus;

	public int lastDayReceivedDailyBonus;

	public int[] levelHighScore;
	public int[] levelStarCollected;
	public int[] minigameStarCollected;

	public bool sisHasUnlocked;
	public bool marioHasUnlocked;
	public bool johnHasUnlocked;

	public bool hasRemovedAds;

	/// <summary>
	/// Kept as the text appended to save keys. It is null until a slot is chosen.
	/// </summary>
	private string playerIndex;
	public int PlayerIndex {
		// Parses the text on every read, so it throws while playerIndex is null or not a number.
		get { return int.Parse(playerIndex); }
		// Stores the number as key text and logs the newly chosen slot.
		set { playerIndex = value.ToString(); Debug.Log("PLAYER ID : " + playerIndex);}
	}


	public bool hasTransferredData = false;
	public bool isPlayingFirstTime = true;
	
	void Awake()
	{
		// Defaults are filled before any load, so every array and list exists even if no save is
		// ever read.
		InitData();	
	}

	/// <summary>
	/// Resets progress fields to a new game's values and leaves volumes, appVersion and the slot
	/// index untouched. LoadGame relies on this to supply the value for any key missing from the
	/// store.
	/// </summary>
	public void InitData()
	{
		hasTransferredData = false;
		isPlayingFirstTime = true;

		chapter = 0;

		level = 0;
		//Money
		money = 0;
		diamond = 0;
		star = 0;

		charGender = null;
		hasReceivedDailyBonus = false;
		hasReceivedFBBonus = false;
		hasReceivedTwitterBonus = false;
		hasReceivedRateBonus = false;
		lastDayReceivedDailyBonus = 0;
		sisHasUnlocked = false;
		marioHasUnlocked = false;
		johnHasUnlocked = false;
		hasRemovedAds = false;
		
		//Unlocked or not
		unlockedChapters = new bool[] {true, false, false, false, false, false, false};
		// Index 0 of unlockedChapters and purchasedResto starts true and the other six start
		// false.
		purchasedResto = new bool[] {true, false, false, false, false, false, false};
		
		//Init Levels			
		unlockedLevels = new bool[70];
		// Every tenth level starts unlocked: indices 0, 10, 20 … 60, seven of the 70.
		for (int i = 0; i < unlockedLevels.Length; i++)
		{
			if(i%10 == 0)
				unlockedLevels[i] = true;
			else
				unlockedLevels[i] = false;
		}

		//Init Mini Games
		unlockedMiniGames = new bool[7];

		//Init Customizations
		unlockedItems = new List<bool[,]>();
		purchasedItems = new List<bool[,]>();

		// Eight grids in which cell [r,0] of each of the five rows starts unlocked and every other
		// cell starts locked.
		for (int i=0; i < 8; i++)
		{
			bool[,] listItem = new bool[5, 4];
			
			listItem[0,0] = true;
			listItem[1,0] = true;
			listItem[2,0] = true;
			listItem[3,0] = true;
			listItem[4,0] = true;
			unlockedItems.Add(listItem);
		}

		// Purchase grids start all false. Their count must match unlockedItems, because LoadGame
		// and EraseGame walk both lists using unlockedItems.Count.
		for (int i=0; i < 8; i++)
		{
			bool[,] listItem = new bool[5, 4];
			
			purchasedItems.Add(listItem);
		}

		levelHighScore = new int[70];
		for (int i = 0; i < levelHighScore.Length; i++)
		{
			levelHighScore[i] = 0;
		}

		levelStarCollected = new int[70];
		for (int i = 0; i < levelStarCollected.Length; i++)
		{
			levelStarCollected[i] = 0;
		}

		minigameStarCollected = new int[7];
		for (int i = 0; i < minigameStarCollected.Length; i++)
		{
			minigameStarCollected[i] = 0;
		}
	}
	
	/// <summary>
	/// Adds to money, caps the total at 9,999,999 and writes only the money key for the current
	/// slot. For example, 9,999,990 plus 50 stores 9,999,999. A store error is only logged, and the
	/// in-memory value keeps the change.
	/// </summary>
	public void AddMoney(int amount)
	{
		money += amount;
		money = Mathf.Min(money, 9999999);
	
		try
		{
			ES2.Save(money, "money" + playerIndex);	
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}
	
	/// <summary>
	/// Works like AddMoney with a cap of 999, so 990 plus 20 leaves 999.
	/// </summary>
	public void AddDiamond(int amount)
	{
		diamond += amount;
		diamond = Mathf.Min(diamond, 999);
		
		try
		{
			ES2.Save(diamond, "diamond" + playerIndex);
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Volumes are saved per slot and are not written by SaveProgress, so only this call persists
	/// them.
	/// </summary>
	public void SaveVolume()
	{
		try
		{
			ES2.Save(musicVolume, "musicVolume" + playerIndex);
			ES2.Save(soundVolume, "soundVolume" + playerIndex);
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}
	
	public void LoadVolume()
	{
		// Full volume is the fallback when the slot has no stored value or a read throws partway.
		musicVolume = 1;
		soundVolume = 1;
		
		try
		{
			if(ES2.Exists("musicVolume" + playerIndex))
			{
				musicVolume = ES2.Load<float>("musicVolume" + playerIndex);
			}
			
			if(ES2.Exists("soundVolume" + playerIndex))
			{
				soundVolume = ES2.Load<float>("soundVolume" + playerIndex);
			}
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Writes the loaded fields under the current slot's keys. appVersion is written unsuffixed
	/// because all slots share it. If a write throws, the remaining keys are skipped and the error
	/// is only logged.
	/// </summary>
	public void SaveProgress()
	{
		try
		{
			Debug.Log("Saving Progress to Player Index : " + playerIndex);

			ES2.Save(appVersion, "appVersion");
			ES2.Save(charGender, "charGender" + playerIndex);
			ES2.Save(this.chapter, "chapter" + playerIndex); 
			ES2.Save(this.level, "level" + playerIndex);
			ES2.Save(this.money, "money" + playerIndex);
			ES2.Save(this.diamond, "diamond" + playerIndex);
			ES2.Save(this.star, "star" + playerIndex);
			ES2.Save(purchasedResto, "purchasedResto" + playerIndex);
			ES2.Save(hasReceivedDailyBonus, "hasDailyBonus" + playerIndex);
			ES2.Save(lastDayReceivedDailyBonus, "lastDayBonus" + playerIndex);
			ES2.Save(hasReceivedFBBonus, "hasFBBonus" + playerIndex);
			ES2.Save(hasReceivedTwitterBonus, "hasTwitterBonus" + playerIndex);
			ES2.Save(hasReceivedRateBonus, "hasRateBonus" + playerIndex);
			ES2.Save(unlockedChapters, "unlockedChapters" + playerIndex);
			ES2.Save(unlockedLevels, "unlockedLevels" + playerIndex);
			ES2.Save(unlockedMiniGames, "unlockedMiniGames" + playerIndex);
			ES2.Save(levelHighScore, "levelHighScore" + playerIndex);
			ES2.Save(levelStarCollected, "levelStarCollected" + playerIndex);
			ES2.Save(minigameStarCollected, "minigameStarCollected" + playerIndex);
			ES2.Save(sisHasUnlocked, "sisHasUnlocked" + playerIndex);
			ES2.Save(johnHasUnlocked, "johnHasUnlocked" + playerIndex);
			ES2.Save(marioHasUnlocked, "marioHasUnlocked" + playerIndex);

			// Item grids use the slot-first key form, with one key per grid index.
			for (int i = 0; i < unlockedItems.Count; i++)
			{
				ES2.Save(unlockedItems[i], playerIndex + "unlockedItems" + i);
			}

			for (int i = 0; i < purchasedItems.Count; i++)
			{
				ES2.Save(purchasedItems[i], playerIndex + "purchasedItems" + i);
			}

			ES2.Save(isPlayingFirstTime, "firstTimePlay" + playerIndex);
			ES2.Save(hasRemovedAds, "removedAds" + playerIndex);
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}
	
	/// <summary>
	/// Rebuilds in-memory state for the current slot: each key that exists overrides its field, so
	/// a save that lacks a key keeps that field's default.
	/// </summary>
	public void LoadGame()
	{
		Debug.Log("Loading progress from Player Index : " + playerIndex);
		// Must run before the reads below. Without it, values from a previously loaded slot would
		// survive for keys this slot lacks.
		InitData();

		try
		{
			if(ES2.Exists("charGender" + playerIndex))
			{
				charGender = ES2.Load<string>("charGender" + playerIndex);
			}
			
			if(ES2.Exists("chapter" + playerIndex))
			{
				this.chapter = ES2.Load<int>("chapter" + playerIndex);
			}
				
			if(ES2.Exists("level" + playerIndex))
			{
				this.level = ES2.Load<int>("level" + playerIndex);
			}
			
			if(ES2.Exists("money" + playerIndex))
			{
				this.money = ES2.Load<int>("money" + playerIndex);
			}
			else
				Debug.Log("the save : money " + playerIndex + "does not exist.");
			
			if(ES2.Exists("diamond" + playerIndex))
			{
				this.diamond = ES2.Load<int>("diamond" + playerIndex);
			}
			
			if(ES2.Exists("star" + playerIndex))
			{
				this.star = ES2.Load<int>("star" + playerIndex);
			}
			
			if(ES2.Exists("purchasedResto" + playerIndex))
			{
				bool[] dummyPurchasedResto = ES2.LoadArray<bool>("purchasedResto" + playerIndex);
				
				//Load Purchased Resto
				if(dummyPurchasedResto.Length < purchasedResto.Length)
				{
					for (int i = 0; i < purchasedResto.Length; i++)
					{
						purchasedResto[i] = false;
					}
					
					for (int i = 0; i < dummyPurchasedResto.Length; i++)
					{
						purchasedResto[i] = dummyPurchasedResto[i];
					}
				}
				else
				{
					purchasedResto = dummyPurchasedResto;
				}
			}
			
			if(ES2.Exists("unlockedChapters" + playerIndex))
			{
				bool[] dummyUnlockedChapters = ES2.LoadArray<bool>("unlockedChapters" + playerIndex);			
				
				//Load Unlocked Chapters
				if(dummyUnlockedChapters.Length < unlockedChapters.Length)
				{				
					for (int i = 0; i < unlockedChapters.Length; i++)
					{
						unlockedChapters[i] = false;
					}
					
					for (int i = 0; i < dummyUnlockedChapters.Length; i++)
					{
						unlockedChapters[i] = dummyUnlockedChapters[i];
					}
				}
				else
				{
					unlockedChapters = dummyUnlockedChapters;	
				}
			}
			
			if(ES2.Exists("hasDailyBonus" + playerIndex))
			{
				this.hasReceivedDailyBonus = ES2.Load<bool>("hasDailyBonus" + playerIndex);
			}
			
			if(ES2.Exists("lastDayBonus" + playerIndex))
			{
				this.lastDayReceivedDailyBonus = ES2.Load<int>("lastDayBonus" + playerIndex);
			}
			
			if(ES2.Exists("hasFBBonus" + playerIndex))
			{
				this.hasReceivedFBBonus = ES2.Load<bool>("hasFBBonus" + playerIndex);
			}
			
			if(ES2.Exists("hasTwitterBonus" + playerIndex))
			{
				this.hasReceivedTwitterBonus = ES2.Load<bool>("hasTwitterBonus" + playerIndex);
			}
			
			if(ES2.Exists("hasRateBonus" + playerIndex))
			{
				this.hasReceivedRateBonus = ES2.Load<bool>("hasRateBonus" + playerIndex);
			}
			
			if(ES2.Exists("unlockedLevels" + playerIndex))
			{
				bool[] dummyUnlockedLevels = ES2.LoadArray<bool>("unlockedLevels" + playerIndex);		

				//Load Unlocked Levels
				if(dummyUnlockedLevels.Length < unlockedLevels.Length)
				{	
					for (int i = 0; i < dummyUnlockedLevels.Length; i++)
					{
						unlockedLevels[i] = dummyUnlockedLevels[i];
					}
				}
				else
				{
					unlockedLevels = dummyUnlockedLevels;	
				}
			}
			
			if(ES2.Exists("unlockedMiniGames" + playerIndex))
			{
				bool[] dummyUnlockedMiniGames = ES2.LoadArray<bool>("unlockedMiniGames" + playerIndex);	
				
				//Load Unlocked Mini Games
				if(dummyUnlockedMiniGames.Length < unlockedMiniGames.Length)
				{
					for (int i = 0; i < dummyUnlockedMiniGames.Length; i++)
					{
						unlockedMiniGames[i] = dummyUnlockedMiniGames[i];
					}
				}
				else
				{
					unlockedMiniGames = dummyUnlockedMiniGames;	
				}
			}
			
			if(ES2.Exists("levelHighScore" + playerIndex))
			{
				int[] dummyLevelHighScore = ES2.LoadArray<int>("levelHighScore" + playerIndex);	
				
				//Load Level High Score
				if(dummyLevelHighScore.Length < levelHighScore.Length)
				{
					for (int i = 0; i < dummyLevelHighScore.Length; i++)
					{
						levelHighScore[i] = dummyLevelHighScore[i];
					}
				}
				else
				{
					levelHighScore = dummyLevelHighScore;	
				}
			}

			if(ES2.Exists("levelStarCollected" + playerIndex))
			{
				int[] dummyStarCollected = ES2.LoadArray<int>("levelStarCollected" + playerIndex);	
				
				//Load Level Star Collected
				if(dummyStarCollected.Length < levelStarCollected.Length)
				{
					for (int i = 0; i < dummyStarCollected.Length; i++)
					{
						levelStarCollected[i] = dummyStarCollected[i];
					}
				}
				else
				{
					levelStarCollected = dummyStarCollected;	
				}
			}

			if(ES2.Exists("minigameStarCollected" + playerIndex))
			{
				int[] dummyMinigameStarCollected = ES2.LoadArray<int>("minigameStarCollected" + playerIndex);	
				
				//Load Minigame Star Collected
				if(dummyMinigameStarCollected.Length < minigameStarCollected.Length)
				{
					for (int i = 0; i < dummyMinigameStarCollected.Length; i++)
					{
						minigameStarCollected[i] = dummyMinigameStarCollected[i];
					}
				}
				else
				{
					minigameStarCollected = dummyMinigameStarCollected;	
				}
			}
			
			if(ES2.Exists("sisHasUnlocked" + playerIndex))
			{
				this.sisHasUnlocked = ES2.Load<bool> ("sisHasUnlocked" + playerIndex);	
			}
			
			if(ES2.Exists("johnHasUnlocked" + playerIndex))
			{
				this.johnHasUnlocked = ES2.Load<bool> ("johnHasUnlocked" + playerIndex);	
			}
			
			if(ES2.Exists("marioHasUnlocked" + playerIndex))
			{
				this.marioHasUnlocked = ES2.Load<bool> ("marioHasUnlocked" + playerIndex);	
			}

			// Walks unlockedItems.Count, which InitData just set to 8, and loads both grids for
			// each index. A stored grid replaces the default grid whatever its dimensions.
			for (int i = 0; i < unlockedItems.Count; i++)
			{
				if (ES2.Exists(playerIndex + "unlockedItems" + i))
				{
					unlockedItems[i] = ES2.Load2DArray<bool>(playerIndex + "unlockedItems" + i);
				}

				if (ES2.Exists(playerIndex + "purchasedItems" + i))
				{
					purchasedItems[i] = ES2.Load2DArray<bool>(playerIndex + "purchasedItems" + i);
				}
			}

			if(ES2.Exists("firstTimePlay" + playerIndex))
			{
				this.isPlayingFirstTime = ES2.Load<bool> ("firstTimePlay" + playerIndex);	
			}

			if(ES2.Exists("removedAds" + playerIndex))
			{
				this.hasRemovedAds = ES2.Load<bool> ("removedAds" + playerIndex);
			}
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Runs the transfer when the shared appVersion key compares at or below 1.0 as a
	/// System.Version: "0.9" and "1.0" do, "1.0.1" does not. It then stores the current appVersion
	/// whether or not a version was found.
	/// </summary>
	public void CheckVersionAndPerformTransfer()
	{
		try
		{
			if(ES2.Exists("appVersion"))
			{
				System.Version dataVersion = new System.Version(ES2.Load<string>("appVersion"));

				Debug.Log("Saved appVersion : " + dataVersion);

				if (dataVersion.CompareTo(new System.Version ("1.0")) <= 0)
				{
					Debug.Log("The saved version is older or same than ver 1.0.");
					TransferFromPreviousData();
				}
				else
				{
					Debug.Log("The current version is newer than ver 1.0. Transfer will not be performed.");
				}
			}
			SaveAppVersion();

		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Copies keys saved without a slot suffix into slot 0, but only when the unsuffixed money key
	/// exists.
	/// </summary>
	public void TransferFromPreviousData()
	{
		Debug.Log("Transferring data.. ");

		if(ES2.Exists("money"))
		{
			// A null index adds nothing to the keys, so LoadGame reads keys such as "money" and
			// "unlockedItems0". Switching to "0" before SaveProgress rewrites those values as slot
			// 0, which is then stored as the chosen slot. playerIndex stays "0" afterwards.
			playerIndex = null;
			LoadGame();
			playerIndex = "0";
			SaveProgress();
			SaveChosenPlayerIndex();

			Debug.Log("Data transfer finished.");
		}
		else{
			Debug.Log("Data transfer was not performed because there is no previous data on the device.");
		}
	}

	public void SaveAppVersion()
	{
		try
		{
			Debug.Log("Saving App Version");
			ES2.Save(appVersion, "appVersion");
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Goes through the PlayerIndex getter, so playerIndex must already hold a number.
	/// </summary>
	public void SaveChosenPlayerIndex()
	{
		try
		{
			Debug.Log("Saving Chosen player");
			ES2.Save(PlayerIndex, "chosenPlayerIndex");
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Picks the slot stored under the shared chosenPlayerIndex key, or slot 0 when none is saved.
	/// The fallback sets the field directly and skips the setter's log.
	/// </summary>
	public void LoadChosenPlayerIndex()
	{
		try
		{
			Debug.Log("Loading Chosen player");

			if(ES2.Exists("chosenPlayerIndex"))
			{
				PlayerIndex = ES2.Load<int>("chosenPlayerIndex");
			}
			else
			{
				playerIndex = "0";
			}
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}

	}

	/// <summary>
	/// Reads summary values for any slot straight from the store without changing the loaded
	/// fields. Each of the five entries holds its value as text, or " - " when the key is missing.
	/// The chapter is shown one-based, so a stored 0 appears as "1". On a store error the method
	/// returns null rather than a partial dictionary, so callers must check for null.
	/// </summary>
	public Dictionary<string, string> GetDataForSaveScreen(int playerID)
	{	
		Dictionary<string, string> dataForSaveScreen = new Dictionary<string, string>();
		try
		{
			if(ES2.Exists("chapter" + playerID.ToString()))
			{
				dataForSaveScreen.Add("chapter", (ES2.Load<int>("chapter" + playerID.ToString()) + 1).ToString());
			}
			else
			{
				dataForSaveScreen.Add("chapter", " - ");
			}

			if(ES2.Exists("money" + playerID.ToString()))
			{
				dataForSaveScreen.Add("money", ES2.Load<int>("money" + playerID.ToString()).ToString());
			}
			else
			{
				dataForSaveScreen.Add("money", " - ");
			}

			if(ES2.Exists("diamond" + playerID.ToString()))
			{
				dataForSaveScreen.Add("diamond", ES2.Load<int>("diamond" + playerID.ToString()).ToString());
			}
			else
			{
				dataForSaveScreen.Add("diamond", " - ");
			}

			if(ES2.Exists("star" + playerID.ToString()))
			{
				dataForSaveScreen.Add("star", ES2.Load<int>("star" + playerID.ToString()).ToString());
			}
			else
			{
				dataForSaveScreen.Add("star", " - ");
			}

			if(ES2.Exists("firstTimePlay" + playerID.ToString()))
			{
				// bool.ToString gives "True" or "False".
				dataForSaveScreen.Add("firstTimePlay", (ES2.Load<bool>("firstTimePlay" + playerID.ToString())).ToString());
			}
			else
			{
				dataForSaveScreen.Add("firstTimePlay", " - ");
			}
		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
			return null;
		}

		return dataForSaveScreen;
	}


	/// <summary>
	/// Deletes each existing per-slot key for slot idx and leaves the loaded fields in memory
	/// unchanged. The item loop uses the in-memory unlockedItems.Count, so after InitData it covers
	/// 8 grids.
	/// </summary>
	public void EraseGame(int idx)
	{
		Debug.Log("Erasing progress from Player Index : " + idx);

		try
		{
			if(ES2.Exists("charGender" + idx))
			{
				ES2.Delete("charGender" + idx);
			}
			
			if(ES2.Exists("chapter" + idx))
			{
				ES2.Delete("chapter" + idx);
			}
			
			if(ES2.Exists("level" + idx))
			{
				ES2.Delete("level" + idx);
			}
			
			if(ES2.Exists("money" + idx))
			{
				ES2.Delete("money" + idx);
			}
			
			if(ES2.Exists("diamond" + idx))
			{
				ES2.Delete("diamond" + idx);
			}
			
			if(ES2.Exists("star" + idx))
			{
				ES2.Delete("star" + idx);
			}
			
			if(ES2.Exists("purchasedResto" + idx))
			{
				ES2.Delete("purchasedResto" + idx);
			}
			
			if(ES2.Exists("unlockedChapters" + idx))
			{
				ES2.Delete("unlockedChapters" + idx);
			}
			
			if(ES2.Exists("hasDailyBonus" + idx))
			{
				ES2.Delete("hasDailyBonus" + idx);
			}
			
			if(ES2.Exists("lastDayBonus" + idx))
			{
				ES2.Delete("lastDayBonus" + idx);
			}
			
			if(ES2.Exists("hasFBBonus" + idx))
			{
				ES2.Delete("hasFBBonus" + idx);
			}
			
			if(ES2.Exists("hasTwitterBonus" + idx))
			{
				ES2.Delete("hasTwitterBonus" + idx);
			}
			
			if(ES2.Exists("unlockedLevels" + idx))
			{
				ES2.Delete("unlockedLevels" + idx);
			}
			
			if(ES2.Exists("unlockedMiniGames" + idx))
			{
				ES2.Delete("unlockedMiniGames" + idx);
			}
			
			if(ES2.Exists("levelHighScore" + idx))
			{
				ES2.Delete("levelHighScore" + idx);
			}
			
			if(ES2.Exists("levelStarCollected" + idx))
			{
				ES2.Delete("levelStarCollected" + idx);
			}

			if(ES2.Exists("minigameStarCollected" + idx))
			{
				ES2.Delete("minigameStarCollected" + idx);
			}
			
			if(ES2.Exists("sisHasUnlocked" + idx))
			{
				ES2.Delete("sisHasUnlocked" + idx);
			}
			
			if(ES2.Exists("johnHasUnlocked" + idx))
			{
				ES2.Delete("johnHasUnlocked" + idx);
			}
			
			if(ES2.Exists("marioHasUnlocked" + idx))
			{
				ES2.Delete("marioHasUnlocked" + idx);
			}

			for (int i = 0; i < unlockedItems.Count; i++)
			{
				if (ES2.Exists(idx + "unlockedItems" + i))
				{
					ES2.Delete(idx + "unlockedItems" + i);
				}

				if (ES2.Exists(idx + "purchasedItems" + i))
				{
					ES2.Delete(idx + "purchasedItems" + i);
				}
			}

			if(ES2.Exists("firstTimePlay" + idx))
			{
				ES2.Delete("firstTimePlay" + idx);
			}

			if(ES2.Exists("removedAds" + idx))
			{
				ES2.Delete("removedAds" + idx);
			}

			// Keeps the stored version current so the next version check does not re-run the
			// transfer from unsuffixed keys over slot 0.
			if(ES2.Exists("appVersion"))
			{
				ES2.Save(appVersion, "appVersion");
			}

			// This key is shared by all slots, so erasing any slot removes it.
			if(ES2.Exists("hasTransferredData"))
			{
				ES2.Delete("hasTransferredData");
			}

		}
		catch (ES2Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}
}
