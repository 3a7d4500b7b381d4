/*
 * Drives an idol customer through a TFSM state machine that a coroutine polls every 0.15 s: it
 * fades in, reads the menu, orders one bowl, eats it and fades out. Start reads patience, then
 * startFSM registers the six nested states and enters Intro. Shared fields carry the flow between
 * states: one-second coroutines count down patience, eating and menu time, and each state polls
 * them along with flags such as hasOrdered, selected and hasDoneEating. Entering and leaving raise
 * the OnIdolEnter and OnIdolExit events, and DestroyThis frees the seat once the fade-out ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Idol : CustomerController, ITFSMClient
{

	#region Private Variables
	/// <summary>
	/// Handle of the patience countdown; Menu pauses it while the idol reads the menu.
	/// </summary>
	private CoroutineBase patienceCoroutine;
	private string collidingBowlSize;

	/// <summary>
	/// Sprite of the order balloon, fetched again on each Waiting tick while the balloon exists.
	/// </summary>
	private tk2dSprite baloonSprite;
	#endregion

	#region Actors in Scene
	public GameObject bodyguard1;
	public GameObject bodyguard2;
	#endregion

	#region TFSM
	private TFSMState currentState;
	private TFSMState previousState;
	/// <summary>
	/// Public flag set when a correct bowl is accepted.
	/// </summary>
	public bool hasBeenServed;
	#endregion

	#region Properties
	public TFSMState CurrentState
	{
		get { return currentState; }
		set { currentState = value; }
	}

	public TFSMState PreviousState
	{
		get { return previousState; }
		set { previousState = value; }
	}
	#endregion

	#region TK2D Animation Delegates
	/// <summary>
	/// Completion callback attached by Done; a single finished clip marks the idol as done eating,
	/// since it orders only one bowl.
	/// </summary>
	private void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	#endregion
	
	private void Start()
	{
		customerSprite = gameObject.GetComponent<tk2dSprite>();

		// currPatienceTime is the live, draining value, and patienceTime is the fixed reference
		// for the mood bands.
		patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;

		// Power Up
		if(SingletonMonoBehaviour<LevelController>.Instance.powerupPatience > 0)
		{
			// With patienceTime 24 and the power-up, the idol starts at 34 and stays in the normal
			// band until the value falls to 16.
			currPatienceTime += 10;
		}

		eatingOverlay.active = false;
		
		// The states started here read the patience values set above.
		startFSM();
	}
	
	#region General Methods
	private void startFSM()
	{
		//Register the states with TFSM for this ITFSMClient type (Optional)
		TFSM.Instance.RegisterState<Intro>(typeof(Idol));
		TFSM.Instance.RegisterState<Waiting>(typeof(Idol));
		TFSM.Instance.RegisterState<Eating>(typeof(Idol));
		TFSM.Instance.RegisterState<Menu>(typeof(Idol));
		TFSM.Instance.RegisterState<Done>(typeof(Idol));
		TFSM.Instance.RegisterState<Outro>(typeof(Idol));

		//Set the initial state for our ITFSMClient which begins the execution process. 
		TFSM.Instance.SetState(this, typeof(Intro));

		//Start our main loop
		CoroutineManager.StartCoroutine( ExecuteFSM() );
	}

	//Our main TFSM execute loop
	private IEnumerator ExecuteFSM()
	{
		// One TFSM step for this idol every 0.15 s while fsmIsRunning holds.
		fsmIsRunning = true;
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			yield return new CoroutineManager.WaitForSeconds(0.15f);
		}
	}

	private IEnumerator PatienceTimer()
	{
		// Each second subtracts timeDeprecationRate; with a rate of 2 and 34 patience, the idol
		// runs out after 17 seconds unless the flag is cleared first.
		patienceTimerIsRunning = true;
		while(patienceTimerIsRunning && currPatienceTime > 0)
		{
			currPatienceTime -= timeDeprecationRate;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}
	
	private IEnumerator EatingTimer()
	{
		// Counts eatingTime down by one per second; Eating leaves for Done when it reaches zero.
		eatingTimerIsRunning = true;
		while(eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime--;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}
	
	private IEnumerator MenuTimer()
	{
		// Counts readingMenuTime down by one per second until Menu sees zero and returns to
		// Waiting.
		menuTimerIsRunning = true;
		while(menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime--;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}

	private void DestroyThis()
	{
		// Runs when the Outro fade ends, reporting earningMultiplier to reputation and freeing the
		// seat before the idol and its balloon are destroyed.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);

		Destroy(gameObject);
		Destroy(orderBaloon);
	}
	#endregion
	
	#region TFSM States
	#region Intro
	public class Intro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;

			// Fades in over 0.5 s through Fading and announces the idol's arrival through
			// OnIdolEnter.
			iTween.ValueTo(customerController.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "onupdate", "Fading"));
			customerController.isFadingIn = true;

			EventsManager.OnIdolEnter();
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			// Moves on to Waiting at the first execute while the fade tween continues.
			return typeof(Waiting);
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			customerController.isFadingIn = false;
		}
	}
	#endregion
	
	#region Waiting
	public class Waiting : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Each entry into Waiting starts a new patience coroutine; PatienceTimer sets its own
			// running flag.
			customerController.patienceCoroutine = CoroutineManager.StartCoroutine(customerController.PatienceTimer());
			if(customerController.patienceCoroutine.isPaused)
			{
				customerController.patienceCoroutine.Resume();
			}
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			if(customerController.orderBaloon)
			{
				customerController.baloonSprite = customerController.orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// With patienceTime 30: above 20 normal, above 10 bored (multiplier 2), else angry
			// (multiplier 1).
			if(customerController.currPatienceTime > ((customerController.patienceTime / 3) * 2))
			{
				customerController.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
				
				if(customerController.orderBaloon)
				{
					customerController.baloonSprite.spriteId = customerController.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(customerController.currPatienceTime > ((customerController.patienceTime / 3) * 1))
			{
				// Only the bored and angry bands write the multiplier, so an idol served in the
				// normal band keeps the value it already held.
				customerController.earningMultiplier = 2;
				
				customerController.GetComponent<tk2dAnimatedSprite>().Play("idle_bored");
				if(customerController.orderBaloon)
				{
					customerController.baloonSprite.spriteId = customerController.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				customerController.earningMultiplier = 1;
				
				customerController.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");
				if(customerController.orderBaloon)
				{
					customerController.baloonSprite.spriteId = customerController.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}
			
			// Once the idol has ordered, a missing balloon means Eating removed it after the
			// single bowl, so the idol leaves.
			if(!customerController.orderBaloon && customerController.hasOrdered)
			{
				return typeof(Outro);
			}
			// Fires only once, because Menu sets hasOrdered when it exits.
			if(customerController.hasReceivedMenu && !customerController.hasOrdered)
			{
				return typeof(Menu);
			}
			// Leaves when eating is done and the drink indicator is inactive.
			if(customerController.hasDoneEating && !customerController.orderDrink.active)
			{
				return typeof(Outro);
			}
			if(customerController.lastCollidingRamen)
			{
				#region Check if the order is right
				// Serving before ordering triggers WrongAction and OnReduceHalfHealth.
				if(customerController.selected && !customerController.hasOrdered)
				{
					customerController.selected = false;
					customerController.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				else if(customerController.selected && customerController.hasOrdered && !customerController.hasDoneEating)
				{
					// Correct recipe and size
					if(customerController.customerOrder == customerController.bowlOrder
					   && customerController.orderBowlSize == customerController.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						// A match needs both the recipe and the size; hasBeenServed records it,
						// and selected is cleared so the tap counts only once.
						customerController.selected = false;
						customerController.hasBeenServed = true;
						
						int index = customerController.ramen.GetComponent<Bowl>().recipeIndex;
						// Revenue is looked up by the held bowl's recipe index and paid at once.
						float finalPrice = SingletonMonoBehaviour<RecipeController>.Instance.ramenRevenueArray[index];
						customerController.Pay(finalPrice);
						
						// The zero-distance MoveBy acts as a 0.5 s delay, after which PayTipsBonus
						// is sent with the same price.
						iTween.MoveBy(customerController.gameObject, iTween.Hash("x", 0f, "time", 0.5f,
						                                                         "oncompletetarget", customerController.gameObject, "oncomplete", "PayTipsBonus", "oncompleteparams", finalPrice));
						return typeof(Eating);
					}
					else
					{
						customerController.selected = false;
						customerController.WrongAction();
						EventsManager.OnReduceHalfHealth();
					}
				}
				else if(customerController.selected)
				{
					// A tap after the idol has finished eating is cleared without a penalty.
					customerController.selected = false;
				}
				#endregion
			}
			customerController.CheckDrink();
			
			// Checked after serving, so a match on the last tick still goes to Eating; running out
			// zeroes the multiplier and stops the timer.
			if(customerController.currPatienceTime <= 0)
			{
				customerController.earningMultiplier = 0;
				customerController.patienceTimerIsRunning = false;
				
				return typeof(Outro);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	#endregion
	
	#region Eating
	public class Eating : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Counts the bowl at the seat and stops the patience countdown while the idol eats.
			customerController.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			customerController.patienceTimerIsRunning = false;
			customerController.GetComponent<tk2dAnimatedSprite>().Play("eating");
			customerController.eatingOverlay.active = true;
			
			// Put ramen in bowl
			float bowlScale = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			float bowlOffsetY = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			// Per-chapter scale and offset place the bowl just below the idol, at its z minus 1.
			customerController.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
			customerController.ramen.transform.position = new Vector3(customerController.transform.position.x, 
			                                                          customerController.transform.position.y - bowlOffsetY, customerController.transform.position.z - 1);
			customerController.ramen.GetComponent<Bowl>().customerSeatNumber = customerController.seatNumber;
			customerController.ramen.GetComponent<Bowl>().ramenOwner = customerController.gameObject;
			
			// Others
			customerController.orderFood.active = false;
			
			// if done eating
			if(!customerController.orderFood.active && !(customerController.orderDrink.active))
			{
				// orderFood was just hidden, so the balloon is removed whenever the drink is also
				// inactive; Waiting then sends the idol out.
				Destroy(customerController.orderBaloon);
			}
			
			AudioController.Play("slurp_ramen");
			
			// EatingTimer drains eatingTime, which Execute polls to move on to Done.
			CoroutineManager.StartCoroutine(customerController.EatingTimer());
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			customerController.CheckDrink();
			
			if(customerController.eatingTime <= 0)
			{
				return typeof(Done);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Hides the overlay and clears the eating flags when Eating ends.
			customerController.eatingOverlay.active = false;
			customerController.hasFinishedEatingAnimation = false;
			customerController.eatingTimerIsRunning = false;
		}
	}
	#endregion
	
	#region Menu
	public class Menu : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Patience is frozen while the idol reads the menu.
			customerController.patienceTimerIsRunning = false;
			customerController.patienceCoroutine.Pause();
			
			customerController.GetComponent<tk2dAnimatedSprite>().Play("menu");
			
			AudioController.Play("menu_girl");
			
			CoroutineManager.StartCoroutine(customerController.MenuTimer());
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Any tap during the menu counts as a wrong action.
			if(customerController.selected && !customerController.hasOrdered)
			{
				customerController.selected = false;
				customerController.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}
			
			if(customerController.readingMenuTime <= 0)
			{
				return typeof(Waiting);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Leaving Menu places the order: the balloon is shown, patience is re-armed, and
			// hasOrdered is set so Waiting stops sending the idol back here.
			customerController.CreateOrderIndicator();
			
			customerController.patienceTimerIsRunning = true;
			customerController.hasOrdered = true;
		}
	}
	#endregion
	
	#region Done
	public class Done : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// Plays the done clip and attaches the completion callback that sets
			// hasFinishedEatingAnimation and hasDoneEating.
			customerController.GetComponent<tk2dAnimatedSprite>().Play("done");
			customerController.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = customerController.DoneCompleteDelegate;
			// The finished bowl moves 80 units below the idol to z minus 100, and is then marked
			// finished and dirty.
			customerController.ramen.transform.position = new Vector3(customerController.transform.position.x, 
			                                                          customerController.transform.position.y - 80, customerController.transform.position.z - 100);
			// make bowl dirty
			customerController.ramen.GetComponent<Bowl>().isFinished = true;
			customerController.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			customerController.CheckDrink();
			
			if(customerController.hasFinishedEatingAnimation)
			{
				// !orderDrink uses Unity's object-to-bool test, so the idol leaves here only once
				// the drink object is gone; otherwise patience is re-armed and Waiting handles the
				// rest.
				if(customerController.hasDoneEating && !customerController.orderDrink)
				{
					return typeof(Outro);
				}
				customerController.patienceTimerIsRunning = true;
				return typeof(Waiting);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	#endregion
	
	#region Outro (Just disappear rly) 
	public class Outro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Idol customerController = obj as Idol;
			
			// No more collider, someone else can sit
			customerController.GetComponent<Collider>().enabled = false;
			
			// An idol that still had patience switches to idle_normal for the fade.
			if(customerController.currPatienceTime > 0)
			{
				customerController.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
			}
			
			// DestroyThis runs by name when the 0.5 s fade ends; Execute returns null until then.
			iTween.ValueTo(customerController.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "Fading",
			                                                          "onComplete", "DestroyThis"));
			customerController.isFadingOut = true;

			// Announces the idol's departure as the fade begins.
			EventsManager.OnIdolExit();
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	#endregion
	#endregion
}
