/*
 * Runs one restaurant level. Start dresses the scene for the current chapter, places purchased
 * upgrades and sets reputation and time. A coroutine then polls a five-state machine (Loadout,
 * Intro, Begin, Closing, End) every 0.15 seconds. The states never call each other: they read
 * shared public flags such as loadoutIsClosed, gameIsStarted and restaurantIsEmpty, which button
 * handlers, tween callbacks and events set. Begin starts a one-second countdown, and event
 * handlers raise or lower reputation and end the game at zero. Escape and the pause, resume, reset
 * and menu handlers manage Time.timeScale around these phases.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each state receives this controller as an ITFSMClient and casts it back with as LevelController
/// to read and write the shared fields below.
/// </summary>
public class LevelController : SingletonMonoBehaviour<LevelController>, ITFSMClient
{
    #region State Classes
    /// <summary>
    /// Initial state chosen by StartFSM; it holds until OnGoPress sets loadoutIsClosed.
    /// </summary>
    public class Loadout : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;
            // Returning a type names the next state and returning null stays put, so this check
            // repeats every tick until the flag turns true.
            if(theObj.loadoutIsClosed == true)
            {
                Debug.Log ("masuk intro");
                return typeof(Intro);
            }
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Do nothing for now
        }
    }
     
    /// <summary>
    /// Intro State Class
    /// </summary>
    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;

            // The newspaper is always instantiated at z 25 first, then either given a
            // level-specific sprite or destroyed straight away in the final else.
            GameObject newspaperPrefab = Resources.Load("UI/Newspaper") as GameObject;
            Vector3 pos = new Vector3(0f, 0f, 25f);
            GameObject newspaper = Instantiate ( newspaperPrefab, 
                                                 pos, 
                                                 theObj.transform.rotation ) as GameObject;

            // Six level indices keep the newspaper with their own sprite name and a sound. For
            // these, the Ready/Go sequence is not started here but waits for onStartGameE, to
            // which OnEnable subscribes ShowReadyText.
            if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 7)
            {
                newspaper.GetComponent<tk2dSprite>().spriteId = newspaper.GetComponent<tk2dSprite>().GetSpriteIdByName("monk-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 12)
            {
                newspaper.GetComponent<tk2dSprite>().spriteId = newspaper.GetComponent<tk2dSprite>().GetSpriteIdByName("bule-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 20)
            {
                newspaper.GetComponent<tk2dSprite>().spriteId = newspaper.GetComponent<tk2dSprite>().GetSpriteIdByName("sadako-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 23)
            {
                newspaper.GetComponent<tk2dSprite>().spriteId = newspaper.GetComponent<tk2dSprite>().GetSpriteIdByName("yakuza-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 33)
            {
                newspaper.GetComponent<tk2dSprite>().spriteId = newspaper.GetComponent<tk2dSprite>().GetSpriteIdByName("sumo-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 40)
            {
                newspaper.GetComponent<tk2dSprite>().spriteId = newspaper.GetComponent<tk2dSprite>().GetSpriteIdByName("idol-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else
            {
                // Every other level drops the newspaper and starts the chain at once:
                // ShowReadyText, then ShowGoText, then RemoveStartText, which sets gameIsStarted.
                Destroy(newspaper);
                theObj.ShowReadyText();
            }
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;
            // Set by RemoveStartText at the end of the Go animation; until then Intro is checked
            // again each tick.
            if (theObj.gameIsStarted == true)
            {
                return typeof(Begin);
            }
            else
            {
                return null;
            }
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Do nothing for now
        }
    }

    /// <summary>
    /// Begin State Class
    /// - Start Timer
    /// - Spawn Customer
    /// </summary>
    public class Begin : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Debug.Log ("masuk begin");
            LevelController theObj = obj as LevelController;

            // Leaving tutorial mode, signalling spawning to start and clearing gameIsPaused all
            // happen on entry, so from here Escape takes the OnPause branch.
            theObj.isTutorial = false;
            EventsManager.OnStartSpawn();
            theObj.gameIsPaused = false;
            // The countdown is started through CoroutineManager, the same runner as the FSM loop,
            // which is what OnGameOver and OnReset call DestroyAllCoroutines on.
            CoroutineManager.StartCoroutine(theObj.StartTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;

            // Begin ends only when the timer reaches zero or below: with customers still present
            // it goes to Closing, otherwise straight to End. Example: at 0 seconds with
            // restaurantIsEmpty false, the next tick enters Closing.
            if (theObj.gameTimeInSecond <= 0 && theObj.restaurantIsEmpty == false)
                return typeof(Closing);
            else if(theObj.gameTimeInSecond <= 0 && theObj.restaurantIsEmpty == true)
                return typeof(End);
            else
                return null;
            
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Do nothing for now
        }
    }

    /// <summary>
    /// "Closing" State Class.
    /// - show last order text
    /// </summary>
    public class Closing : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;
            // isClosing and the OnClosingTime event are raised on every entry, but the last-order
            // banner is shown only when the restaurant is not empty.
            theObj.isClosing = true;
            EventsManager.OnClosingTime();
            if (theObj.restaurantIsEmpty == false)
            {                
                // Slides the banner to local y 0 after a one-second delay. On completion iTween
                // calls RemoveLastOrderText on this object by name, so renaming that method stops
                // the exit tween.
                iTween.MoveTo(theObj.lastOrderText, iTween.Hash("y", 0f, "time", 1f, "delay", 1f, 
                                                                "isLocal",true, "easetype", "easeOutExpo", "looptype", "none",
                                                                "oncomplete", "RemoveLastOrderText", "oncompletetarget", theObj.gameObject));
            }
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;

            // Closing is checked every tick until restaurantIsEmpty turns true, then hands over to
            // End.
            if (theObj.restaurantIsEmpty == true)
                return typeof(End);
            else
                return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Do nothing for now
        }
    }

    /// <summary>
    /// "Game Over" State Class.
    /// </summary>
    public class End : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController theObj = obj as LevelController;
 
            // Ads are shown only when the player has not removed them; the fanfare and summary
            // screen follow in either case.
            if(!SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds)
            {
				SingletonMonoBehaviour<AdsManager>.Instance.DisplayAds();
            } 
            AudioController.Play("win_fanfare");
            
            GameObject summaryScreenPrefab = Resources.Load("UI/SummaryScreen") as GameObject;
            Vector3 newPos = new Vector3(2415f, 375f, 50f);
            // Kept in the field that OnPause checks, so the pause screen cannot open over it.
            theObj.summaryScreen = Instantiate ( summaryScreenPrefab, 
                          newPos, 
                          theObj.gameObject.transform.rotation ) as GameObject;
            
            //Stop Time
            Time.timeScale = 0;
            // gameIsPaused is cleared so that Escape takes the OnPause branch, which the
            // summaryScreen check then refuses, instead of OnResume, which would set timeScale
            // back to 1.
            theObj.gameIsPaused = false;
            theObj.gameIsStarted = false;
        }

        /// <summary>
        /// End is terminal: returning null every tick keeps the machine here until the scene is
        /// reloaded or left.
        /// </summary>
        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Do nothing for now
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Do nothing for now
        }
    }
    #endregion

    #region Public Variables
    /// <summary>
    /// Starts true, so Escape before Begin takes the OnResume branch. Begin clears it, and OnPause
    /// and OnGameOver set it again.
    /// </summary>
    public bool gameIsPaused = true;
    /// <summary>
    /// Seconds left. Start sets 120, or 180 in chapter 6; StartTimer lowers it once a second, and
    /// Begin leaves when it is zero or less.
    /// </summary>
    public int gameTimeInSecond;
    public float reputation;//current amount of reputation. 0=broke 100=pink star

    /// <summary>
    /// Scene objects whose sprites Start switches to the current chapter's variant.
    /// </summary>
    public GameObject backgroundDay;
    public GameObject backgroundNight;
    public GameObject pantry;
    public GameObject wall;
    public GameObject rack;
    public GameObject table;
    /// <summary>
    /// In Start, heart gets a 3, 4 or 5 variant sprite by chapter, and starBar is moved along x to
    /// match.
    /// </summary>
    public GameObject heart;
    public GameObject starBar;
    /// <summary>
    /// Destroyed by OnGoPress when the loadout is closed.
    /// </summary>
    public GameObject loadout;

    public float moneyEarned;
    public float expenses;
    public bool bowlIsReady;
    /// <summary>
    /// Set only by OnGoPress; Loadout polls it to move on to Intro.
    /// </summary>
    public bool loadoutIsClosed;
    /// <summary>
    /// Set by RemoveStartText after the Go animation, read by Intro, and cleared again by End.
    /// </summary>
    public bool gameIsStarted;
    public bool isClosing;
    public bool isClosed;
    public bool trayIsOpened;
    /// <summary>
    /// Read by Begin and Closing to choose between Closing and End.
    /// </summary>
    public bool restaurantIsEmpty;
    /// <summary>
    /// Loop flag of StartTimer. OnPause clears it, OnResume sets it, and the countdown clears it
    /// itself at zero.
    /// </summary>
    public bool timerIsRunning;
    public bool repStarAcquired;
    public bool isTutorial;

    public GameObject pauseScreen;
    public GameObject gameOverScreen;
    public GameObject summaryScreen;
    public GameObject readyText;
    public GameObject lastOrderText;
    public GameObject goButton;
    #endregion
    
    #region Private Variables
    /// <summary>
    /// Loop condition of ExecuteFSM, set true when the loop starts.
    /// </summary>
    private bool fsmIsRunning = false;
    #endregion
    
    #region Powerup Value
    /// <summary>
    /// Filled by UpdateRestaurantUpgrade from the highest purchased tier of each upgrade category.
    /// A category with no tier bought keeps whatever value the field already had.
    /// </summary>
    public float powerupPatience;
    public float powerupProfit;
    public float powerupReputation;
    public float powerupRespawn;
    public float powerupRecycle;
    public int trashcanLevel;
    [HideInInspector]
    public bool repBoostEnabled;
    [HideInInspector]
    public bool coinBoostEnabled;
    [HideInInspector]
    public bool ochaBoostEnabled;
    #endregion
    
    #region ITFSM Variables
    private TFSMState currentState;
    /// <summary>
    /// Property pair that ITFSMClient requires; it passes straight through to the backing field
    /// with no checks.
    /// </summary>
    public TFSMState CurrentState
    {
        get { return currentState; }
        set { currentState = value; }
    }
    
    private TFSMState previousState;
    public TFSMState PreviousState
    {
        get { return previousState; }
        set { previousState = value; }
    }
    #endregion

    #region Intial Functions
    void ShowReadyText()
    {
        // Time.timeScale is restored first so the tween can advance; End and OnGameOver leave it
        // at 0.
        Time.timeScale = 1.0f;
        // Slides readyText to local y 0 after one second, then iTween invokes ShowGoText by name
        // on this object.
        iTween.MoveTo(readyText, iTween.Hash("y", 0f, "time", 1f, "delay", 1f, 
                                            "isLocal",true, "easetype", "easeOutExpo", "looptype", "none",
                                            "oncomplete", "ShowGoText", "oncompletetarget", gameObject));
    }

    void ShowGoText()
    {
        // Swaps the same sprite to its start frame and scales it to 1.5 times over half a second
        // before RemoveStartText runs.
        readyText.GetComponent<tk2dSprite>().spriteId = readyText.GetComponent<tk2dSprite>().GetSpriteIdByName("start");
        iTween.ScaleTo(readyText, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.5f, 
                                            "easetype", "easeOutExpo", "looptype", "none",
                                            "oncomplete", "RemoveStartText", "oncompletetarget", gameObject));
    }

    void RemoveLastOrderText()
    {
        // Slides the last-order banner back up to y 500 over one second; no callback follows.
        iTween.MoveTo(lastOrderText, iTween.Hash("y", 500f, "time", 1f));
    }

    void RemoveStartText()
    {
        // Hiding the text and setting gameIsStarted end the intro; Intro moves to Begin on its
        // next tick.
        readyText.active = false;
        gameIsStarted = true;
		AudioController.Play("boiling_soup");
    }

    void OnEnable()
    {
        // OnDisable mirrors each subscription, so a disabled controller gets no more events.
        // onTutorialEndE is how level 0 starts the state machine.
        EventsManager.onStartGameE += ShowReadyText;
        EventsManager.onTutorialEndE += StartFSM;
        EventsManager.onReduceHalfHealthE += OnReduceHalfHealth;
        EventsManager.onModifyCustomerRepE += OnCustomerRepModify;
    }

    void OnDisable()
    {
        EventsManager.onStartGameE -= ShowReadyText;
        EventsManager.onTutorialEndE -= StartFSM;
        EventsManager.onReduceHalfHealthE -= OnReduceHalfHealth;
        EventsManager.onModifyCustomerRepE -= OnCustomerRepModify;
    }

    void Start()
    {
        // Chapter 0 starts at full reputation and every other chapter at half.
        if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0)
        {
            reputation = 100;
        }
        else
        {
            reputation = 50;
        }
		if(SingletonMonoBehaviour<LevelData>.Instance.chapter ==  6)
		{
			gameTimeInSecond = 180;
		}
		else
		{
			gameTimeInSecond = 120;
		}
        
        tk2dSprite bg = backgroundDay.GetComponent<tk2dSprite>();
        // Sprite names use the one-based chapter: chapter 2 selects day_3, night_3, table_3,
        // wall_3, rack_3 and servingtable_3.
        bg.spriteId = bg.GetSpriteIdByName("day_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
        bg = backgroundNight.GetComponent<tk2dSprite>();
        bg.spriteId = bg.GetSpriteIdByName("night_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1));

        bg = pantry.GetComponent<tk2dSprite>();
        bg.spriteId = bg.GetSpriteIdByName("table_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
        bg = wall.GetComponent<tk2dSprite>();
        bg.spriteId = bg.GetSpriteIdByName("wall_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
        bg = rack.GetComponent<tk2dSprite>();
        bg.spriteId = bg.GetSpriteIdByName("rack_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
        bg = table.GetComponent<tk2dSprite>();
        bg.spriteId = bg.GetSpriteIdByName("servingtable_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1));

        bg = heart.GetComponent<tk2dSprite>();
        Vector3 newPos = starBar.transform.position;
        // Chapters 0 and 1 use heart-top-3 with starBar at x 2225, chapters 2 and 3 use
        // heart-top-4 at x 2232, and later chapters use heart-top-5 at x 2238. Only x changes;
        // starBar keeps its y and z.
        if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0 || SingletonMonoBehaviour<LevelData>.Instance.chapter == 1)
        {
            bg.spriteId = bg.GetSpriteIdByName("heart-top-3");
            newPos.x = 2225;
        }
        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2 || SingletonMonoBehaviour<LevelData>.Instance.chapter == 3)
        {
            bg.spriteId = bg.GetSpriteIdByName("heart-top-4");
            newPos.x = 2232;
        }
        else
        {
            bg.spriteId = bg.GetSpriteIdByName("heart-top-5");
            newPos.x = 2238;
        }
        starBar.transform.position = newPos;
        
        // Upgrades are placed and power-up fields filled before the state machine is started
        // below.
        UpdateRestaurantUpgrade();
        // Level 0 closes the loadout at once but leaves StartFSM to the onTutorialEndE handler.
        // Competition levels close it and start the machine together, so Loadout passes on its
        // first tick. All other levels start in Loadout and wait for OnGoPress.
        if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 0)
        {
            OnGoPress();
        }
        else if(SingletonMonoBehaviour<LevelData>.Instance.isCompetition == true)
        {
            OnGoPress();
            StartFSM();
        }
        else
        {
            StartFSM();
        }
    }
    #endregion
    
    #region Game Methods
    /// <summary>
    /// Use to check if "ESC" is pressed 
    /// </summary>
    void Update()
    {
        // Escape toggles between OnPause while running and OnResume otherwise; the guards inside
        // OnPause decide whether pausing is allowed.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(gameIsPaused == false)
            {
                OnPause();
            }
            else
            {
                OnResume();
            }
        }
    }

    void UpdateRestaurantUpgrade()
    {
        // Every upgrade uses this one prefab; the animation clip played on it picks the look.
        GameObject powerupPrefab = Resources.Load("Shop/powerup") as GameObject;
        // purchasedItems holds one bool grid per chapter, indexed [category, tier]. The loops read
        // categories 0 to 4 and tiers 0 to 3, so the grid needs at least 5 by 4 entries.
        bool[,] tempData = SingletonMonoBehaviour<GameData>.Instance.purchasedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter];
        for (int i = 0; i < 5; ++i)
        {
            // Tiers are scanned from the highest down, and the first purchased one wins. Example:
            // buying fan tiers 0 and 2 gives j 2, the clip fan_3 and powerupPatience 6.
            for (int j = 3; j > -1; --j)
            {
                if(tempData[i,j])
                {
                    // Chapters 0 and 1 place two copies at different x positions. Later chapters
                    // place one ambient clip named from the one-based chapter and tier, e.g.
                    // ambient_5_2 for chapter 4, tier 1.
                    if(i == 0)  //lantern
                    {
                        Vector3 pos;
                        GameObject newLantern;
                        if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0)
                        {
                            pos = new Vector3(-265, 205, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("lantern_"+(j+1));
                            
                            pos = new Vector3(385, 205, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("lantern_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1)
                        {
                            pos = new Vector3(-155, 275, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("lamp_"+(j+1));
                            
                            pos = new Vector3(155, 275, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("lamp_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2)
                        {
                            pos = new Vector3(0, 286, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("ambient_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1)+"_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 3)
                        {
                            pos = new Vector3(0, 286, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("ambient_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1)+"_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 4)
                        {
                            pos = new Vector3(0, 253, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("ambient_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1)+"_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5)
                        {
                            pos = new Vector3(0, 253, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("ambient_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1)+"_"+(j+1));
                        }
                        else
                        {
                            pos = new Vector3(0, 253, 800);
                            newLantern = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newLantern.GetComponent<tk2dAnimatedSprite>().Play("ambient_"+(SingletonMonoBehaviour<LevelData>.Instance.chapter+1)+"_"+(j+1));
                        }
                        
                        // Profit bonus by tier: 0.1, 0.2, 0.3 and 0.5.
                        if(j == 0)
                            powerupProfit = 0.1f;
                        else if(j == 1)
                            powerupProfit = 0.2f;
                        else if(j == 2)
                            powerupProfit = 0.3f;
                        else if(j == 3)
                            powerupProfit = 0.5f;
                    }
                    else if(i == 1)  //fan
                    {
                        Vector3 pos;
                        GameObject newFan;
                        if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0)
                        {
                            pos = new Vector3(-400, 120, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("fan_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1)
                        {
                            pos = new Vector3(-370, 120, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("fan_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2)
                        {
                            pos = new Vector3(-375, 120, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("fan_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 3)
                        {
                            pos = new Vector3(-165, 220, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("ac_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 4)
                        {
                            pos = new Vector3(0, 245, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("ac_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5)
                        {
                            pos = new Vector3(-200, 230, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("ac_"+(j+1));
                        }
                        else
                        {
                            pos = new Vector3(0, 245, 810);
                            newFan = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newFan.GetComponent<tk2dAnimatedSprite>().Play("ac_"+(j+1));
                        }
                        // Every fan branch assigns newFan, and each fan or air-conditioner sprite
                        // is mirrored horizontally after its clip starts.
                        newFan.GetComponent<tk2dAnimatedSprite>().FlipX();

                        // Patience bonus by tier: 2, 4, 6 and 10.
                        if(j == 0)
                            powerupPatience = 2f;
                        else if(j == 1)
                            powerupPatience = 4f;
                        else if(j == 2)
                            powerupPatience = 6f;
                        else if(j == 3)
                            powerupPatience = 10f;
                    }
                    else if(i == 2) //wall interior
                    {
                        Vector3 pos;
                        GameObject newWall;
                        if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0)
                        {
                            pos = new Vector3(-325, 75, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("bookshelves_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1)
                        {
                            pos = new Vector3(382, 175, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("painting_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2)
                        {
                            pos = new Vector3(165, 95, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("aquarium_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 3)
                        {
                            pos = new Vector3(115, 130, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("poster_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 4)
                        {
                            pos = new Vector3(-250, 105, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("jukebox_"+(j+1));
                        }
                        else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5)
                        {
                            pos = new Vector3(-175, 130, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("fountain_"+(j+1));
                        }
                        else
                        {
                            pos = new Vector3(0, 150, 810);
                            newWall = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                            newWall.GetComponent<tk2dAnimatedSprite>().Play("tv_"+(j+1));
                        }
                        
                        // These are the multipliers AddReputationBonus applies later. At tier 1
                        // (0.4), a reputation gain of 10 earns 4 more.
                        if(j == 0)
                            powerupReputation = 0.2f;
                        else if(j == 1)
                            powerupReputation = 0.4f;
                        else if(j == 2)
                            powerupReputation = 0.6f;
                        else if(j == 3)
                            powerupReputation = 1f;
                    }
                    else if(i == 3) //cat
                    {
                        Vector3 pos;
                        // The cat's position does not depend on the tier, and chapter 5 changes
                        // only its y.
                        if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5)
                        {
                            pos = new Vector3(390, 95, 250);
                        }
                        else
                        {
                            pos = new Vector3(390, 75, 250);
                        }
                        GameObject newCat = Instantiate (powerupPrefab, pos, gameObject.transform.rotation) as GameObject;
                        
                        if(j == 0)
                            powerupRespawn = 1f;
                        else if(j == 1)
                            powerupRespawn = 2f;
                        else if(j == 2)
                            powerupRespawn = 3f;
                        else if(j == 3)
                            powerupRespawn = 5f;
                        
                        newCat.GetComponent<tk2dAnimatedSprite>().Play("cat_"+(j+1));
                    }
                    else if(i == 4) //trashcan
                    {
                        // The trashcan places no object; it only sets powerupRecycle and a
                        // trashcanLevel from 1 to 4.
                        if(j == 0)
                        {
                            powerupRecycle = 0.2f;
                            trashcanLevel = 1;
                        }
                        else if(j == 1)
                        {
                            powerupRecycle = 0.4f;
                            trashcanLevel = 2;
                        }
                        else if(j == 2)
                        {
                            powerupRecycle = 0.6f;
                            trashcanLevel = 3;
                        }
                        else if(j == 3)
                        {
                            powerupRecycle = 1f;
                            trashcanLevel = 4;
                        }
                    }
                    // Leaves only the tier loop, so each category gets at most one upgrade, its
                    // highest purchased tier, before the next category is scanned.
                    break;
                }
            }
        }
    }

    void StartFSM()
    {
        // All five states are registered under this controller's type before SetState selects
        // Loadout, and the polling loop starts last.
        TFSM.Instance.RegisterState<Loadout>(this.GetType());
        TFSM.Instance.RegisterState<Intro>(this.GetType());
        TFSM.Instance.RegisterState<Begin>(this.GetType());
        TFSM.Instance.RegisterState<Closing>(this.GetType());
        TFSM.Instance.RegisterState<End>(this.GetType());
        TFSM.Instance.SetState(this, typeof(Loadout));
        
        CoroutineManager.StartCoroutine(ExecuteFSM());
    }

    IEnumerator ExecuteFSM()
    {
        fsmIsRunning = true;

        while (fsmIsRunning)
        {
            // One state step every 0.15 seconds, with this controller passed as the client each
            // time.
            TFSM.Instance.Execute(this);
            yield return new CoroutineManager.WaitForSeconds(0.15f);
            
            // Reputation is checked here once per tick after the wait, in addition to the checks
            // in the reputation handlers.
            if(reputation<=0)
            {
                OnGameOver();
            }
        }            
    }
    
    void OnGameOver()
    {
        // Freezes time, marks the level paused and closed, and counts the game over in LevelData;
        // OnReturnMenu later reports and resets that count.
        Time.timeScale = 0;
        gameIsPaused = true;
        isClosed = true;
        SingletonMonoBehaviour<LevelData>.Instance.numGameover++;
        CoroutineManager.DestroyAllCoroutines();
        // gameOverScreen may be unassigned; the game then just freezes with no screen.
        if(gameOverScreen)
        {
            gameOverScreen.SetActiveRecursively(true);
        }
    }

    void OnReduceHealth()
    {
        // Removes one bar segment of the chapter's size. Example: with singleBarLength 20,
        // reputation 50 drops to 30, while a reputation of 10 clamps to 0 and ends the game.
        reputation -= SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter]; 
        reputation = Mathf.Clamp(reputation, 0, 100);
        if(reputation <= 0)
        { 
            OnGameOver();
        }        
    }

    void OnReduceHalfHealth()
    {
        // Same as a full segment but halved: with a length of 20, reputation drops by 10.
        reputation -= SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter] / 2f; 
        reputation = Mathf.Clamp(reputation, 0, 100);
        if(reputation <= 0)
        {
            OnGameOver();
        }        
    }

    void OnCustomerRepModify(int customerState)
    {
        float repValue = 0;
        // Customer outcomes 3, 2, 1 and 0 map to half, a third, a sixth and a whole bar segment;
        // any other value gives 0. Example: a segment of 30 and state 2 give 10.
        switch(customerState)
        {
        case 3: //big tip
            repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter] / 2f; 
            break;
            
        case 2: //small tip
            repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter] / 3f; 
            break;
            
        case 1: //no tip
            repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter] / 6f; 
            break;
            
        case 0: //angry
            repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter]; 
            break;
            
        default:
            break;
        }
        
        // Only state 0 loses reputation. Every other state gains, times 1.5 when repBoostEnabled
        // is set, so the example above becomes 15.
        if(customerState == 0)
        {
            reputation -= repValue;
        }
        else
        {
            if(SingletonMonoBehaviour<LevelController>.Instance.repBoostEnabled)
            {
                reputation += (repValue*1.5f);
            }
            else
            {
                reputation += repValue;
            }
            
            // A MoveBy of 0 on x over 0.3 seconds moves nothing and acts as a timer: on completion
            // iTween sends AddReputationBonus the unboosted repValue.
            if(SingletonMonoBehaviour<LevelController>.Instance.powerupReputation > 0)
            {
                iTween.MoveBy(gameObject, iTween.Hash("x", 0f, "time", 0.3f,
                                                      "oncompletetarget", gameObject, "oncomplete", "AddReputationBonus", "oncompleteparams", repValue));
            }
        }
        // Keeps reputation within 0..100; a loss that reaches 0 ends the game at once.
        reputation = Mathf.Clamp(reputation, 0, 100); 
        if(reputation <= 0)
        {
            OnGameOver();
        }
    }

    void AddReputationBonus(float bonus)
    {
        // The bonus is repValue times the reputation multiplier, so 10 with powerupReputation 0.4
        // adds 4.
        if(SingletonMonoBehaviour<LevelController>.Instance.powerupReputation > 0)
            reputation += (bonus * SingletonMonoBehaviour<LevelController>.Instance.powerupReputation);
    }

    void OnPause()
    {
        // Pausing is refused once a summary screen exists or when already paused. Unity's bool
        // test on summaryScreen treats a null or destroyed object as absent.
        if(!summaryScreen && gameIsPaused == false)
        {
            AudioController.Play("button_next");
            timerIsRunning = false;
            Time.timeScale = 0; 
            gameIsPaused = true;
            pauseScreen.SetActiveRecursively(true);
        }
    }
    
    void OnReturnMenu()
    {
        AudioController.Play("button_next");
        // Reports the one-based chapter, level and game-over count, then zeroes the count.
        // timeScale is reset because it persists across scene loads and may be 0 after a pause or
        // game over.
        EventsManager.OnAnalyticsCheckGameover(SingletonMonoBehaviour<LevelData>.Instance.chapter+1, SingletonMonoBehaviour<LevelData>.Instance.level, SingletonMonoBehaviour<LevelData>.Instance.numGameover);
        SingletonMonoBehaviour<LevelData>.Instance.numGameover = 0;
        Time.timeScale = 1;
        Application.LoadLevel("RCWorldMap");
    }
    
    void OnReset()
    {
        AudioController.Play("button_next");
        Time.timeScale = 1;
        // The CoroutineManager coroutines, including the FSM loop and timer, are cleared before
        // RCGame is reloaded, and timeScale is restored first for the same reason as in
        // OnReturnMenu.
        CoroutineManager.DestroyAllCoroutines();
        Application.LoadLevel("RCGame");
    }
    
    void OnResume()
    {
        AudioController.Play("button_next");
        timerIsRunning = true;
        Time.timeScale = 1;
        gameIsPaused = false;
        // Hides the pause screen; Escape can reach this handler while not paused, for example
        // before Begin.
        pauseScreen.SetActiveRecursively(false);
    }

    void OnGoPress()
    {
        AudioController.Play("button_next");
        // Destroys the loadout object and sets loadoutIsClosed, which Loadout polls to move to
        // Intro. UpdateOcha is raised after the loadout is gone.
        Destroy(loadout);
        loadoutIsClosed = true;
        goButton.active = false;
        EventsManager.UpdateOcha();
    }
    #endregion

    #region Ienumerator
    IEnumerator StartTimer()
    {
        timerIsRunning = true;
        while(timerIsRunning)
        {
            // Decrements before each one-second wait. From 120 the value reads 119 at once and
            // reaches 0 after 119 seconds of waiting; the flag then drops, and one last wait runs
            // before the coroutine ends.
            gameTimeInSecond--;
            if(gameTimeInSecond <= 0)
            {
                timerIsRunning = false;
            }
            
            yield return new CoroutineManager.WaitForSeconds(1.0f);
        }
    }
    
    #endregion
}
