/*
 * Drives the first level's tutorial as a fixed chain of nested TFSM states, and runs only when
 * levelIndex is 0. Start turns off every listed collider, registers the states, sets CustomerEnter
 * and starts a coroutine that calls TFSM.Instance.Execute every 0.15 seconds. Each state's
 * PrepareToExecute enables only the colliders its step needs and advances the instruction images
 * through NextTutorial. ExecuteStateLogic polls one public flag and returns the next state's type
 * once it is set, else null, and ExecutionDone turns the step's colliders back off. Of the flags,
 * only restockHasShown is set in this class; TutorialEnd restores all colliders and raises
 * OnTutorialEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A singleton component that is also the TFSM client, holding the current and previous state for
/// the machine.
/// </summary>
public class TutorialController : SingletonMonoBehaviour<TutorialController>, ITFSMClient
{
	public GameObject[] bowls;
	public GameObject[] drinks;
	public GameObject[] ingredients;
	public GameObject[] soups;
	public GameObject[] tutorialInstructions;
	public GameObject servingTable;
	public GameObject trayShop;
	public GameObject trayDrink;
	public GameObject chefImage;
	public GameObject trashCan;
	
	/// <summary>
	/// One flag per step, in the same order as the states; each one gates the transition out of a
	/// single state. Apart from restockHasShown, none is set in this class.
	/// </summary>
	public bool customerHasEntered;
	public bool customerHasOrdered;
	public bool bowlHasDragged;
	public bool noodleHasDragged;
	public bool beefHasDragged;
	public bool soupHasDragged;
	public bool ramenHasDragged;
	public bool trayHasOpened;
	public bool drinkHasCreated;
	public bool drinkHasServed;
	public bool tableHasCleaned;
	public bool trashHasShown;
	public bool restockHasShown;
	
	/// <summary>
	/// Keeps the ExecuteFSM loop running; set to true when the loop starts.
	/// </summary>
	private bool fsmIsRunning;
	
	/// <summary>
	/// Index of the instruction image currently shown. It starts at 0 and is advanced by
	/// NextTutorial.
	/// </summary>
	private int phaseNum;
	
	void OnEnable ()
	{
		// listen to touch
		Gesture.onMouse1DownE += Pressed;
		// Both mouse and touch downs reach Pressed; both handlers are removed again in OnDisable.
		Gesture.onTouchDownE += Pressed;
	}

	void OnDisable ()
	{
		// unlisten to touch
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
	}
	
	private void Pressed (Vector2 pos)
	{
		// Any press after trashHasShown sets restockHasShown, which lets PurchaseStock move on to
		// TutorialEnd. Presses before that point do nothing.
		if (trashHasShown)
		{
			restockHasShown = true;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Only the first level index runs the tutorial. On other levels the colliders are left as
		// they are and no state machine starts.
		if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 0)
		{
			// initialize
			DisableAllColliders();
			
			// run fsm
			StartFSM();
		}
	}
	
	private void StartFSM ()
	{
		// registering states [from first state, to last state]
		TFSM.Instance.RegisterState<CustomerEnter>(typeof(TutorialController));
		TFSM.Instance.RegisterState<GiveMenu>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragBowl>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragNoodle>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragBeef>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragSoup>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragRamen>(typeof(TutorialController));
		TFSM.Instance.RegisterState<TapTray>(typeof(TutorialController));
		TFSM.Instance.RegisterState<MakeDrink>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragDrink>(typeof(TutorialController));
		TFSM.Instance.RegisterState<CleanTable>(typeof(TutorialController));
		TFSM.Instance.RegisterState<TrashRamen>(typeof(TutorialController));
		TFSM.Instance.RegisterState<PurchaseStock>(typeof(TutorialController));
		TFSM.Instance.RegisterState<TutorialEnd>(typeof(TutorialController));
		
		// set initial state
		TFSM.Instance.SetState(this, typeof(CustomerEnter));
		
		// execute fsm
		CoroutineManager.StartCoroutine(ExecuteFSM());
	}
	
	private IEnumerator ExecuteFSM ()
	{
		fsmIsRunning = true;
		while (fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			// Polls the machine every 0.15 s using CoroutineManager's own wait type, so a flag set
			// by gameplay is noticed within one tick.
			yield return new CoroutineManager.WaitForSeconds(0.15f);
		}
	}
	
	#region ITFSMClient implementation
	/// <summary>
	/// Storage that TFSM reads and writes through ITFSMClient.
	/// </summary>
	private TFSMState currentState;

	public TFSMState CurrentState
	{
		get 
		{
			return this.currentState;
		}
		set 
		{
			this.currentState = value;
		}
	}
	
	private TFSMState previousState;

	public TFSMState PreviousState
	{
		get 
		{
			return this.previousState;
		}
		set
		{
			this.previousState = value;
		}
	}	
	#endregion
	
	// tutorial logic
	public class CustomerEnter : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// Unpauses the level, marks it as a tutorial, shows the chef and raises
			// OnTutorialStart. It does not call NextTutorial, so no instruction image changes yet.
			SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused = false;
			SingletonMonoBehaviour<LevelController>.Instance.isTutorial = true;
			
			tutorialController.chefImage.active = true;
			
			EventsManager.OnTutorialStart();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
					
			if (tutorialController.customerHasEntered)
			{
				return typeof(GiveMenu);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
		#endregion		
	}
	
	public class GiveMenu : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			Debug.Log("masuk menu");
			
			// The first NextTutorial call takes phaseNum from 0 to 1, hiding image 0 and showing
			// image 1.
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.customerHasOrdered)
			{
				return typeof(DragBowl);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
		#endregion		
	}
	
	public class DragBowl : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;

			// Only bowl 2 and the serving table take input. Image 0 is switched on directly and
			// stays on through the ingredient steps until DragRamen hides it, while NextTutorial
			// moves from image 1 to image 2.
			tutorialController.bowls[2].collider.enabled = true;
			tutorialController.servingTable.collider.enabled = true;
			tutorialController.tutorialInstructions[0].active = true;
			
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.bowlHasDragged)
			{
				return typeof(DragNoodle);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// The step's colliders go back off once its flag is seen, so the step cannot be
			// repeated.
			tutorialController.bowls[2].collider.enabled = false;
			tutorialController.servingTable.collider.enabled = false;
		}
		#endregion		
	}
	
	public class DragNoodle : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// One ingredient collider per step: index 0 here, and index 1 in DragBeef.
			tutorialController.ingredients[0].collider.enabled = true;
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.noodleHasDragged)
			{
				return typeof(DragBeef);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;

			tutorialController.ingredients[0].collider.enabled = false;			
		}
		#endregion		
	}
	
	public class DragBeef : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.ingredients[1].collider.enabled = true;
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.beefHasDragged)
			{
				return typeof(DragSoup);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.ingredients[1].collider.enabled = false;			
		}
		#endregion		
	}	
	
	public class DragSoup : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// Only soup 1 takes input during this step.
			tutorialController.soups[1].collider.enabled = true;
			
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.soupHasDragged)
			{
				return typeof(DragRamen);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.soups[1].collider.enabled = false;			
		}
		#endregion			
	}
	
	public class DragRamen : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// The serving table is enabled again for the finished bowl, and image 0, shown since
			// DragBowl, is hidden.
			tutorialController.servingTable.collider.enabled = true;
			tutorialController.tutorialInstructions[0].active = false;
			
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.ramenHasDragged)
			{
				return typeof(TapTray);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.servingTable.collider.enabled = false;
		}
		#endregion		
	}
	
	public class TapTray : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// Only the drink tray collider is enabled; trayShop stays off until TutorialEnd.
			tutorialController.trayDrink.collider.enabled = true;
			
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.trayHasOpened)
			{
				return typeof(MakeDrink);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.trayDrink.collider.enabled = false;
		}
		#endregion				
	}
	
	public class MakeDrink : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			// Drink 2 is turned on here and stays on through DragDrink, whose ExecutionDone turns
			// it off. MakeDrink's own ExecutionDone leaves it on.
			tutorialController.drinks[2].collider.enabled = true;
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.drinkHasCreated)
			{
				return typeof(DragDrink);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{

		}
		#endregion		
	}
	
	public class DragDrink : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.drinkHasServed)
			{
				return typeof(CleanTable);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			tutorialController.drinks[2].collider.enabled = false;
		}
		#endregion				
	}
	
	public class CleanTable : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// No collider is enabled for this step; only the instruction image changes while
			// tableHasCleaned is awaited.
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.tableHasCleaned)
			{
				return typeof(TrashRamen);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
		#endregion					
	}
	
	public class TrashRamen : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.NextTutorial();
			
			// close drink tray
			EventsManager.OnCloseDrinkTray();
			
			// create another bowl
			Vector3 newBowlPos = tutorialController.servingTable.transform.position;
			newBowlPos.y += 40;
			newBowlPos.z--;
			
			GameObject bowlPrefab = Resources.Load("Bowls/Bowl") as GameObject;	
			GameObject newBowl = Instantiate(bowlPrefab, newBowlPos, tutorialController.servingTable.transform.rotation) as GameObject;
			newBowl.GetComponent<Bowl>().isUsed = true;
			newBowl.GetComponent<Bowl>().bowlOnTable = true;
			newBowl.GetComponent<Bowl>().bowlPositionOnTable = newBowlPos;
			
			//add dirty ramen
			SingletonMonoBehaviour<LevelController>.Instance.bowlIsReady = true;
			
			// show ramen
			newBowl.GetComponent<Bowl>().ramenAnimation.SetActiveRecursively(true);
			newBowl.GetComponent<Bowl>().ramenAnimation.GetComponent<tk2dAnimatedSprite>().Play("fail");
			
			tutorialController.servingTable.GetComponent<ServingTable>().theBowl = newBowl;
			
			// The table and trash can take input until trashHasShown ends this step.
			tutorialController.servingTable.collider.enabled = true;
			tutorialController.trashCan.collider.enabled = true;			
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.trashHasShown)
			{
				return typeof(PurchaseStock);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			tutorialController.servingTable.collider.enabled = false;
			tutorialController.trashCan.collider.enabled = false;	
		}
		#endregion				
	}
	
	public class PurchaseStock : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// Waits for restockHasShown, which Pressed sets on any click or touch after
			// trashHasShown. That same flag ends TrashRamen, so one press after it is enough.
			tutorialController.NextTutorial();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			if (tutorialController.restockHasShown)
			{
				return typeof(TutorialEnd);
			}
			
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
		#endregion				
	}
	
	public class TutorialEnd : TFSMState
	{
		#region implemented abstract members of TFSMState
		public override	void PrepareToExecute (ITFSMClient obj)
		{
			TutorialController tutorialController = obj as TutorialController;
			
			// Hides the chef, turns every listed collider back on, makes the last NextTutorial
			// call and raises OnTutorialEnd. Its ExecuteStateLogic never names a next state.
			tutorialController.chefImage.active = false;
			
			tutorialController.EnableAllColliders();
			
			tutorialController.NextTutorial();
			EventsManager.OnTutorialEnd();
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			return null;
		}
		#endregion
		
		#region implemented abstract members of TFSMState
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
		#endregion			
	}
	
	/// <summary>
	/// Every array element and the four single objects need a collider. All are turned off so that
	/// each state can enable just the ones its step uses.
	/// </summary>
	private void DisableAllColliders ()
	{
		for (int i=0; i<bowls.Length; i++)
		{
			bowls[i].collider.enabled = false;
		}
		
		for (int i=0; i<drinks.Length; i++)
		{
			drinks[i].collider.enabled = false;
		}
		
		for (int i=0; i<ingredients.Length; i++)
		{
			ingredients[i].collider.enabled = false;
		}

		for (int i=0; i<soups.Length; i++)
		{
			soups[i].collider.enabled = false;
		}		
		
		trashCan.collider.enabled = false;
		servingTable.collider.enabled = false;
		trayShop.collider.enabled = false;
		trayDrink.collider.enabled = false;
	}
	
	/// <summary>
	/// Mirror of DisableAllColliders; TutorialEnd uses it to hand full control back to the player.
	/// </summary>
	private void EnableAllColliders ()
	{
		for (int i=0; i<bowls.Length; i++)
		{
			bowls[i].collider.enabled = true;
		}
		
		for (int i=0; i<drinks.Length; i++)
		{
			drinks[i].collider.enabled = true;
		}
		
		for (int i=0; i<ingredients.Length; i++)
		{
			ingredients[i].collider.enabled = true;
		}
		
		for (int i=0; i<soups.Length; i++)
		{
			soups[i].collider.enabled = true;
		}		
		
		trashCan.collider.enabled = true;
		servingTable.collider.enabled = true;
		
		trayShop.collider.enabled = true;
		trayDrink.collider.enabled = true;
	}
	
	private void NextTutorial ()
	{
		// Advances phaseNum, hides the previous image and shows the new one. Once phaseNum equals
		// the array length, only the last image is hidden. Thirteen states call this (all but
		// CustomerEnter), so phaseNum ends at 13; with 13 images, the call from TutorialEnd hides
		// image 12.
		phaseNum ++;
		
		if (phaseNum == 0)
		{
			tutorialInstructions[phaseNum].active = true;
		}
		else if (phaseNum == tutorialInstructions.Length)
		{
			tutorialInstructions[phaseNum-1].active = false;
		}
		else
		{
			tutorialInstructions[phaseNum-1].active = false;
			tutorialInstructions[phaseNum].active = true;
		}
	}
}
