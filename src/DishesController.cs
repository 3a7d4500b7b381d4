/*
 * Runs the dishwashing minigame as a state machine: Loadout, then Tutorial in chapter 0 only, then
 * Intro, Begin and End. StartFSM registers the states and starts a loop that executes the current
 * state every 0.15 seconds. Each state polls flags set by UI callbacks, the tween chain or the
 * timer, and returns the next state's type. The clean-bowl event raises the count and score and
 * stacks a clean bowl sprite in one of three piles. gameIsPaused is shared with other scripts,
 * such as BowlSpawner, to block play outside the Begin state.
 */
using UnityEngine;
using System.Collections;

/////////////////////
// master controls //
/////////////////////

public class DishesController : SingletonMonoBehaviour<DishesController>, ITFSMClient {	
	// objects
	public GameObject objCamera;
	public GameObject objSponge;
	public GameObject objPlate;
	public GameObject summaryScreen;
	public GameObject loadout;
	public GameObject pauseScreen;
	public GameObject tutorial;
	public GameObject readyText;
	public GameObject nextButton;
	public GameObject faucetLeft;
	public GameObject water;
	public GameObject minigameText;
	public GameObject cleanText;
	public GameObject textScore;
	public GameObject textScoreBar;
	public GameObject textTime;

	public int cleanBowl = 0;
	public int cleanBowlNum = 0;
	int cleanBowlSmallNum = 0;
	int cleanBowlMediumNum = 0;
	int cleanBowlBigNum = 0;
	GameObject bowlPrefab;
	Vector3 cleanBowlSmallPos;
	Vector3 cleanBowlMediumPos;
	Vector3 cleanBowlBigPos;
	
	// state machine
	bool timerIsRunning = false;
	bool fsmIsRunning = false;
	bool introHasFinished = false;
	bool GameHasFinished = false;
	bool loadoutHasClosed = false;
	bool tutorialHasShown = false;
	/// <summary>
	/// Clean-bowl goals indexed by chapter, so the chapter must be 0 to 6. For example, chapter 0
	/// needs 15 bowls.
	/// </summary>
	int[] goalAmount;
	
	// mainly for states
	TFSMState currentState;
	public TFSMState CurrentState
	{
		get { return currentState; }
		set { currentState = value; }
	}
	
	TFSMState previousState;
	public TFSMState PreviousState
	{
		get { return previousState; }
		set { previousState = value; }
	}

	// modifiable variables
	public int gameTime = 60;
	
	public float spawnDelay = 0f;
	float lastSpawn = 0;
	public Vector3 spawnPosition;
	public float plateSpeed;

	//////////////////////////////
	// START STATE MACHINE HERE //
	//////////////////////////////

	private void StartFSM()
	{	
		// register all the states for this manager
		TFSM.Instance.RegisterState<Loadout>(typeof(DishesController));
		TFSM.Instance.RegisterState<Tutorial>(typeof(DishesController));
		TFSM.Instance.RegisterState<Intro>(typeof(DishesController));
		TFSM.Instance.RegisterState<Begin>(typeof(DishesController));
		TFSM.Instance.RegisterState<End>(typeof(DishesController));
		
		// set the initial state to be whatever the first state of the execution process should be
		TFSM.Instance.SetState(this, typeof(Loadout));
		
		// finally initialize our fsm on the client to kick it off
		CoroutineManager.StartCoroutine(ExecuteFSM());
	}
	
	// execute the fsm over a specified period of time
	IEnumerator ExecuteFSM()
	{
		// The loop ends only when fsmIsRunning is cleared, which nothing here does, so it keeps
		// ticking through the End state.
		fsmIsRunning = true;
		// infinite loop - break is satisfied by setting the next state for type Done
		while (fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			
			yield return new CoroutineManager.WaitForSeconds(.15f);
		}
	}
	
	void OnEnable() {
		EventsManager.onAddCleanBowlE += OnAddCleanBowl;
	}
	
	void OnDisable() {
		EventsManager.onAddCleanBowlE -= OnAddCleanBowl;
	}
	
	/// <summary>
	/// Each clean bowl adds 250 points, so the score always equals cleanBowlNum × 250, matching the
	/// goal score set in Start.
	/// </summary>
	void OnAddCleanBowl(string size) {
		cleanBowlNum++;
		score += 250;
		AudioController.Play("place_bowl");
		textScore.GetComponent<tk2dTextMesh>().text = cleanBowlNum.ToString();
        textScore.GetComponent<tk2dTextMesh>().Commit();
		// The check is for equality, so the bar sprite switches once, at the exact moment the goal
		// count is reached.
		if (cleanBowlNum == goalAmount[SingletonMonoBehaviour<LevelData>.Instance.chapter]) {
			textScoreBar.GetComponent<tk2dSprite>().spriteId = textScoreBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_number2");
		}
		// Any size other than "big" or "medium" falls into the small pile.
		if (size == "big") {
			GameObject newBowl = Instantiate(bowlPrefab, cleanBowlBigPos, this.gameObject.transform.rotation) as GameObject;
			if (cleanBowlBigNum == 0) {
				newBowl.GetComponent<tk2dSprite>().spriteId = newBowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size);
				// The first bowl of a pile uses the full sprite and raises the next slot by 60.
				// Later ones use the "Slice" sprite and step by 35. For example, big bowls sit at
				// y 0, 60, 95 and 130. Each step also lowers z by 1.
				cleanBowlBigPos.y += 60;
				cleanBowlBigPos.z -= 1;
			} else {
				newBowl.GetComponent<tk2dSprite>().spriteId = newBowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size + "Slice");
				cleanBowlBigPos.y += 35;
				cleanBowlBigPos.z -= 1;
			}
			cleanBowlBigNum++;
		} else if (size == "medium") {
			GameObject newBowl = Instantiate(bowlPrefab, cleanBowlMediumPos, this.gameObject.transform.rotation) as GameObject;
			if (cleanBowlMediumNum == 0) {
				newBowl.GetComponent<tk2dSprite>().spriteId = newBowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size);
				cleanBowlMediumPos.y += 51;
				cleanBowlMediumPos.z -= 1;
			} else {
				newBowl.GetComponent<tk2dSprite>().spriteId = newBowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size + "Slice");
				cleanBowlMediumPos.y += 31;
				cleanBowlMediumPos.z -= 1;
			}
			cleanBowlMediumNum++;
		} else {
			GameObject newBowl = Instantiate(bowlPrefab, cleanBowlSmallPos, this.gameObject.transform.rotation) as GameObject;
			if (cleanBowlSmallNum == 0) {
				newBowl.GetComponent<tk2dSprite>().spriteId = newBowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size);
				cleanBowlSmallPos.y += 35;
				cleanBowlSmallPos.z -= 1;
			} else {
				newBowl.GetComponent<tk2dSprite>().spriteId = newBowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size + "Slice");
				cleanBowlSmallPos.y += 30;
				cleanBowlSmallPos.z -= 1;
			}
			cleanBowlSmallNum++;
		}
	}
	
	void Start () {
		// A goal of 15 bowls in chapter 0 gives the summary screen a goal score of 15 × 250 =
		// 3750.
		goalAmount = new int[] {15, 18, 21, 25, 30, 30, 30};
		summaryScreen.GetComponent<DishesSummaryScreen>().goalScore = goalAmount[SingletonMonoBehaviour<LevelData>.Instance.chapter] * 250;
		minigameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("MiniGame") + " " + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1);
	    minigameText.GetComponent<tk2dTextMesh>().Commit();
		cleanText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("CleanBowls").Replace("(xxx)", goalAmount[SingletonMonoBehaviour<LevelData>.Instance.chapter].ToString());
	    cleanText.GetComponent<tk2dTextMesh>().Commit();
		bowlPrefab = Resources.Load("Dishes/CleanBowl") as GameObject;
		// Base positions of the small, medium and big clean-bowl piles, which OnAddCleanBowl
		// advances as bowls are added.
		cleanBowlSmallPos = new Vector3(-500, -200, 360);
		cleanBowlMediumPos = new Vector3(-490, -100, 380);
		cleanBowlBigPos = new Vector3(-480, 0, 400);
		spawnPosition = new Vector3(600, -100, 100);
		StartFSM();
	}
	
	////////////////////////////////////////////////////
	// core functions common to all minigames run off //
	// the master game controller                     //
	////////////////////////////////////////////////////

	IEnumerator StartTimer() {
		timerIsRunning = true;
		while (timerIsRunning) {
			// The time is decremented before it is shown, so a gameTime of 60 first displays 0:59.
			// A value of 65 would show 1:05, since seconds under 10 get a leading zero.
			gameTime--;
			string minuteString = (gameTime/60).ToString();
			string secondString;
			if (gameTime % 60 < 10) {
				secondString = "0" + (gameTime % 60).ToString();
			} else {
				secondString = (gameTime % 60).ToString();
			}
			textTime.GetComponent<tk2dTextMesh>().text = minuteString + ":" + secondString;
	        textTime.GetComponent<tk2dTextMesh>().Commit();
			// Reaching zero stops the loop and sets GameHasFinished, which the Begin state polls
			// to move to End.
			if (gameTime <= 0) {
				timerIsRunning = false;
				GameHasFinished = true;
			}
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}
	
	void FixedUpdate () {
		if (Input.GetButtonDown ("Fire1")) {
			if (bowlInSink) {
				objSponge.GetComponent<SpongeController>().objCamera = objCamera;
				Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 205f));
			}
		}
	}

	void Update () {
		// Escape toggles between OnPause and OnResume based on gameIsPaused.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!gameIsPaused) {
				OnPause();
			} else {
				OnResume();
			}
		}
	}
	
	public int score = 0;

	public bool bowlInSink = false;
	public bool bowlIsClean = false;

	//////////////////////////
	// client logic is here //
	//////////////////////////

	void ShowReadyText() {
		Time.timeScale = 1f;
		// Time.timeScale is reset to 1 so that the tween runs. Its oncomplete chains to ShowGoText
		// and then to RemoveStartText, which sets introHasFinished for the Intro state.
		iTween.MoveTo(readyText, iTween.Hash("y", 0f, "time", 1f, "delay", 1.0f,
			"isLocal", true, "easetype", "easeOutExpo", "looptype", "none",
			"oncomplete", "ShowGoText", "oncompletetarget", this.gameObject));
	}
	
	void ShowGoText() {
		readyText.GetComponent<tk2dSprite>().spriteId = readyText.GetComponent<tk2dSprite>().GetSpriteIdByName("start");
		iTween.ScaleTo(readyText, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.5f,
			"easetype", "easeOutExpo", "looptype", "none", "oncomplete", "RemoveStartText", "oncompletetarget", this.gameObject));
	}
	
	void RemoveStartText() {
		// Hiding the text and raising the flag ends the ready/go sequence.
		readyText.active = false;
		introHasFinished = true;
	}
	
	void OnNextButtonPressed() {
		AudioController.Play("button_next");
		// The first press closes the loadout and sets loadoutHasClosed. In chapter 0 a second
		// press closes the tutorial and sets tutorialHasShown.
		if (loadoutHasClosed) {
			tutorial.SetActiveRecursively(false);
			nextButton.SetActiveRecursively(false);
			tutorialHasShown = true;
		} else {
			loadout.SetActiveRecursively(false);
			loadoutHasClosed = true;
			// Chapters after 0 skip the tutorial, so the next button is hidden together with the
			// loadout.
			if (SingletonMonoBehaviour<LevelData>.Instance.chapter > 0) {
				nextButton.SetActiveRecursively(false);
			}
		}
	}
	
	void OnPause() {
		if (!gameIsPaused) {
			AudioController.Play("button_next");
			timerIsRunning = false;
			// A time scale of 0 freezes physics and time-scaled motion. The guard makes a repeated
			// pause call do nothing.
			Time.timeScale = 0f;
			gameIsPaused = true;
			pauseScreen.SetActiveRecursively(true);
		}
	}
	
	void OnResume() {
		AudioController.Play("button_next");
		timerIsRunning = true;
		Time.timeScale = 1f;
		gameIsPaused = false;
		pauseScreen.SetActiveRecursively(false);
	}
	
	void OnReset() {
		AudioController.Play("button_next");
		Time.timeScale = 1f;
		// Coroutines started through CoroutineManager, which here include the state machine loop
		// and the timer, are cleared before the scene reloads.
		CoroutineManager.DestroyAllCoroutines();
		Application.LoadLevel("RCDishes");
	}
	
	/////////////////////////////
	// state machine is here   //
	/////////////////////////////
	
	//////////////////////////
	// loadout state        //
	// during padding delay //
	//////////////////////////
	
	public bool gameIsPaused = false;
	
	/// <summary>
	/// Waits for the loadout to close. It sets gameIsPaused on entry so that bowl presses are
	/// ignored, and hides the water until Begin turns it on.
	/// </summary>
	public class Loadout: TFSMState {
		public override void PrepareToExecute(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			logic.gameIsPaused = true;
			logic.water.SetActiveRecursively(false);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			
			// after initial delay
			if (logic.loadoutHasClosed) {
				// Only chapter 0 goes through the Tutorial state. Every other chapter goes
				// straight to Intro.
				if (SingletonMonoBehaviour<LevelData>.Instance.chapter == 0) {
					return typeof(Tutorial);
				} else {
					return typeof(Intro);
				}
			}
			// no change...
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	
	/////////////////////
	// tutorial state  //
	/////////////////////
	
	public class Tutorial : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			// The tutorial stays visible until OnNextButtonPressed hides it and sets
			// tutorialHasShown.
			logic.tutorial.SetActiveRecursively(true);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			
			// after initial delay
			if (logic.tutorialHasShown) {
				// change state to wait for input
				return typeof(Intro);
			}
			// no change...
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	
	/////////////////////
	// intro state     //
	// show ready text //
	/////////////////////
	
	public class Intro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			// Starts the ready/go tween chain. This state then waits for RemoveStartText to set
			// introHasFinished.
			logic.ShowReadyText();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			
			// after initial delay
			if (logic.introHasFinished) {
				// change state to wait for input
				return typeof(Begin);
			}
			// no change...
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	/////////////////////////
	// waiting for input   //
	/////////////////////////
	
	public class Begin : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			// Clearing the pause flag enables bowl presses. The timer coroutine is started once,
			// on entry to this state.
			logic.gameIsPaused = false;
			logic.faucetLeft.GetComponent<tk2dSprite>().spriteId = logic.faucetLeft.GetComponent<tk2dSprite>().GetSpriteIdByName("tap_1");
			logic.water.SetActiveRecursively(true);
			AudioController.Play("water-faucet");
			CoroutineManager.StartCoroutine(logic.StartTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			
			// once the time is up
			if (logic.GameHasFinished) {
				// change state to end the game
				return typeof(End);
			}
			// no change...
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	
	/////////////////////
	// end game state //
	/////////////////////
	
	public class End : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			DishesController logic = obj as DishesController;
			// Pausing again blocks further bowl presses while the summary screen is shown. This
			// state returns null, so the game stays in it.
			logic.gameIsPaused = true;
			logic.summaryScreen.SetActiveRecursively(true);
			AudioController.Play("win_fanfare");
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			// leave us be!
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
}
