/*
 * Drives a single-seat customer through a timed finite state machine. It fades in, waits while its
 * patience drains, reads the menu, orders, eats one bowl and fades out. Start loads the base
 * patience, and startFSM registers six nested states that ExecuteFSM ticks every 0.15 seconds;
 * each ExecuteStateLogic returns the next state type, or null to stay. One-second coroutines count
 * down patience, eating and menu time in fields the states poll, and the done clip's completion
 * delegate releases Done. Leaving always goes through Outro's fade, whose completion calls
 * DestroyThis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Yakuza : CustomerController, ITFSMClient
{
	
	/// <summary>
	/// Handle to the latest PatienceTimer coroutine, kept so Menu can pause it.
	/// </summary>
	CoroutineBase patienceCoroutine;
	
	string collidingBowlSize;
	
	/// <summary>
	/// Sprite of the order balloon, fetched again on every Waiting tick while the balloon exists.
	/// </summary>
	private tk2dSprite baloonSprite;

	
	#region TFSM support
	
	private TFSMState currentState;
	private TFSMState previousState;
	
	public TFSMState CurrentState {
		get { return this.currentState; }
		set { this.currentState = value; }
	}
	
	public TFSMState PreviousState {
		get { return this.previousState; }
		set { this.previousState = value; }
	}
	
	#endregion
	
	
	/// <summary>
	/// Registered by Done for the end of the done clip. A Yakuza orders only once, so finishing
	/// this animation always marks eating as complete.
	/// </summary>
	private void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		
		this.hasFinishedEatingAnimation = true;
		
		this.hasDoneEating = true;
		
	}

	
	void Start()
	{
		this.customerSprite = gameObject.GetComponent<tk2dSprite>();
		
		// Base patience per customer code stays fixed for the mood thresholds while
		// currPatienceTime counts down from it.
		this.patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[this.customerCode];
		
		this.currPatienceTime = this.patienceTime;
		
		// A patience power-up raises only the running value: base 24 starts at 34, above the top
		// threshold.
		if(SingletonMonoBehaviour<LevelController>.Instance.powerupPatience > 0.0f)
		{
			this.currPatienceTime += 10.0f;
		}
		
		this.eatingOverlay.active = false;

		this.startFSM();

	}
	
	
	// Starts the FSM
	private void startFSM()
	{
		
		// Register the states with the FSM
		TFSM.Instance.RegisterState<Yakuza.Intro>(typeof(Yakuza));
		TFSM.Instance.RegisterState<Yakuza.Waiting>(typeof(Yakuza));
		TFSM.Instance.RegisterState<Yakuza.Eating>(typeof(Yakuza));
		TFSM.Instance.RegisterState<Yakuza.Menu>(typeof(Yakuza));
		TFSM.Instance.RegisterState<Yakuza.Done>(typeof(Yakuza));
		TFSM.Instance.RegisterState<Yakuza.Outro>(typeof(Yakuza));
		
		// Set the entry state for this FSM
		TFSM.Instance.SetState(this, typeof(Yakuza.Intro));
		
		// Start the coroutine that will execute the FSM on a loop
		CoroutineManager.StartCoroutine(ExecuteFSM());
	}
	
	/**
	* This executes the FSM then waits for a time interval, looping forever or until fsmIsRunning is false
	*/
	private IEnumerator ExecuteFSM()
	{
		this.fsmIsRunning = true;
		while (this.fsmIsRunning)
		{
			// Make the state execute its logic
			TFSM.Instance.Execute(this);
			
			// Wait for a specified duration before executing again
			yield return new CoroutineManager.WaitForSeconds(0.15f);
				
		}
	}
	
	/// <summary>
	/// Drains timeDeprecationRate once a second until patience hits zero or the flag is cleared;
	/// Waiting starts a new instance on every entry.
	/// </summary>
	private IEnumerator PatienceTimer()
	{	
		this.patienceTimerIsRunning = true;

		while(this.patienceTimerIsRunning && this.currPatienceTime > 0.0f)
		{
			this.currPatienceTime -= this.timeDeprecationRate;		
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Counts eatingTime down once a second; Eating moves to Done at zero.
	/// </summary>
	private IEnumerator EatingTimer()
	{	
		this.eatingTimerIsRunning = true;
		
		while(this.eatingTimerIsRunning && this.eatingTime > 0)
		{
			this.eatingTime--;		
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}		
	}
	
	/// <summary>
	/// Counts readingMenuTime down once a second; Menu moves back to Waiting at zero.
	/// </summary>
	private IEnumerator MenuTimer()
	{	
		this.menuTimerIsRunning = true;
		
		while(this.menuTimerIsRunning && this.readingMenuTime > 0)
		{		
			this.readingMenuTime--;		
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}		
	}
	

	/// <summary>
	/// Called through the Outro fade's onComplete message. Reports the current earningMultiplier as
	/// reputation, frees the single seat, and destroys the customer and its balloon.
	/// </summary>
	private void DestroyThis()
	{
		EventsManager.OnModifyRep(this.earningMultiplier);
		
		EventsManager.RemoveCustomerFromSeat(this.seatNumber);
		
		GameObject.Destroy(this.gameObject);
		GameObject.Destroy(this.orderBaloon);
	}

	
	
	
	// INTRO
	public class Intro : TFSMState
	{ 
		/// <summary>
		/// Fades alpha from 0 to 1 over half a second through the Fading message and announces the
		/// seat as taken.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			iTween.ValueTo(yakuza.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "onupdate", "Fading"));

			EventsManager.OnYakuzaEnter(yakuza.seatNumber);
			yakuza.isFadingIn = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			// Intro lasts one tick; the fade tween continues on its own.
			return typeof(Yakuza.Waiting);
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			yakuza.isFadingIn = false;
		}
	}
	
	// WAITING
	public class Waiting : TFSMState
	{ 
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			// A new patience countdown starts on every entry, including returns from Menu and
			// Done.
			yakuza.patienceCoroutine = CoroutineManager.StartCoroutine(yakuza.PatienceTimer());

			if(yakuza.patienceCoroutine.isPaused)
			{
				yakuza.patienceCoroutine.Resume();	
			}
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			if(yakuza.orderBaloon)
			{
				yakuza.baloonSprite = yakuza.orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// Mood bands are thirds of the base patience. With patienceTime 18, above 12 is
			// normal, above 6 up to 12 is bored with multiplier 2, and 6 or less is angry with
			// multiplier 1. The normal band leaves the multiplier unchanged.
			if(yakuza.currPatienceTime > (yakuza.patienceTime / 3) * 2.0f)
			{
				yakuza.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");

				if(yakuza.orderBaloon)
				{
					yakuza.baloonSprite.spriteId = yakuza.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(yakuza.currPatienceTime > (yakuza.patienceTime / 3) && yakuza.currPatienceTime <= (yakuza.patienceTime / 3) * 2.0f)
			{
				yakuza.earningMultiplier = 2;

				yakuza.GetComponent<tk2dAnimatedSprite>().Play("idle_bored");

				if(yakuza.orderBaloon)
				{
					yakuza.baloonSprite.spriteId = yakuza.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				yakuza.earningMultiplier = 1;

				yakuza.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");

				if(yakuza.orderBaloon)
				{
					yakuza.baloonSprite.spriteId = yakuza.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}
			
			
			// Once the customer has ordered, a missing balloon means the order was served, so the
			// customer leaves. A menu handed over before ordering leads to Menu, and finishing
			// eating with the drink indicator hidden also leads out.
			if(yakuza.orderBaloon == null && yakuza.hasOrdered)
			{
                return typeof(Yakuza.Outro);
			}	
			else if(yakuza.hasReceivedMenu && !yakuza.hasOrdered)
			{
                return typeof(Yakuza.Menu);
			}
			else if(yakuza.hasDoneEating && !yakuza.orderDrink.active)
			{
                return typeof(Yakuza.Outro);
			}




			// Judges a bowl dropped on the customer. Serving before ordering, or with the wrong
			// recipe or size, costs half health; a drop after eating is simply cleared.
			if(yakuza.lastCollidingRamen)
			{
				if(yakuza.selected && !yakuza.hasOrdered)
				{
					yakuza.selected = false;
					
					yakuza.WrongAction();
					
					EventsManager.OnReduceHalfHealth();
					
				}
				else if(yakuza.selected && yakuza.hasOrdered && !yakuza.hasDoneEating)
				{
					// The bowl must match the order in both recipe and size.
					if(yakuza.customerOrder == yakuza.bowlOrder && yakuza.orderBowlSize == yakuza.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						yakuza.selected = false;
						
						int recipe = yakuza.ramen.GetComponent<Bowl>().recipeIndex;
						float revenue = SingletonMonoBehaviour<RecipeController>.Instance.ramenRevenueArray[recipe];
						
						yakuza.Pay(revenue);
						
						// A zero-distance move acts as a half-second delay before PayTipsBonus is
						// sent with the same revenue.
						iTween.MoveBy(yakuza.gameObject, iTween.Hash("x", 0.0f, "time", 0.5f, "oncompletetarget", yakuza.gameObject, "oncomplete", "PayTipsBonus", "oncompleteparams", revenue));
						
						return typeof(Yakuza.Eating);
					}
					else
					{
						yakuza.selected = false;
						
						yakuza.WrongAction();
						
						EventsManager.OnReduceHalfHealth();
					}
				}
				else if(yakuza.selected)
				{
					yakuza.selected = false;
				}
			}

			// Drink handling runs on every tick that did not change state above.
			yakuza.CheckDrink();
			

			// Running out of patience zeroes the earnings and sends the customer straight to
			// Outro.
			if(yakuza.currPatienceTime <= 0.0f)
			{
				yakuza.earningMultiplier = 0;
				yakuza.patienceTimerIsRunning = false;

                return typeof(Yakuza.Outro);
			}
			
			
			return null;
			
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{

		}
	}
	
	// EATING
	public class Eating : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			
			Yakuza yakuza = obj as Yakuza;
			
			// Marks the customer's seat as holding a bowl.
			yakuza.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			
			yakuza.patienceTimerIsRunning = false;
			
			yakuza.GetComponent<tk2dAnimatedSprite>().Play("eating");
			
			yakuza.eatingOverlay.active = true;
			
			// Bowl scale and vertical offset come from per-chapter tables; the bowl goes below the
			// customer at one z unit less.
			float bowlScaleFactor = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			float bowlOffsetFactor = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			
			yakuza.ramen.transform.localScale = new Vector3(bowlScaleFactor, bowlScaleFactor, 1);
			yakuza.ramen.transform.position = new Vector3(yakuza.transform.position.x, yakuza.transform.position.y - bowlOffsetFactor, yakuza.transform.position.z - 1);
			yakuza.ramen.GetComponent<Bowl>().customerSeatNumber = yakuza.seatNumber;
			yakuza.ramen.GetComponent<Bowl>().ramenOwner = yakuza.gameObject;

			
			// The balloon is destroyed only when both the food and drink indicators are hidden,
			// which is what Waiting's first Outro check looks for.
			yakuza.orderFood.active = false;
			
			if(!yakuza.orderFood.active && !yakuza.orderDrink.active)
			{
				GameObject.Destroy(yakuza.orderBaloon);
			}
			
			AudioController.Play("slurp_ramen");
			
			CoroutineManager.StartCoroutine(yakuza.EatingTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			yakuza.CheckDrink();
			
			if(yakuza.eatingTime <= 0)
			{
				return typeof(Yakuza.Done);
			}
			
			return null;
			
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			// Leaving Eating hides the overlay and ends the eating timer loop.
			yakuza.eatingOverlay.active = false;
			
			yakuza.hasFinishedEatingAnimation = false;
			
			yakuza.eatingTimerIsRunning = false;
			
		}
	}
	
	// READING MENU
	public class Menu : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;

			// Patience is frozen while the menu is read, by clearing the flag and pausing the
			// coroutine.
			yakuza.patienceTimerIsRunning = false;
			yakuza.patienceCoroutine.Pause();
	
			yakuza.GetComponent<tk2dAnimatedSprite>().Play("menu");
			// Always plays the boy menu clip.
			AudioController.Play("menu_boy");

			CoroutineManager.StartCoroutine(yakuza.MenuTimer());
			
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			// Serving during the menu is a wrong action and costs half health.
			if(yakuza.selected && !yakuza.hasOrdered)
			{
				yakuza.selected = false;

				yakuza.WrongAction();
				
				EventsManager.OnReduceHalfHealth();
			}

			if(yakuza.readingMenuTime <= 0)
			{
				return typeof(Yakuza.Waiting);
			}
			
			return null;
			
		}
		
		/// <summary>
		/// Leaving Menu places the order: the balloon appears, patience resumes, and hasOrdered
		/// keeps Waiting from returning here.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			yakuza.CreateOrderIndicator();
			yakuza.patienceTimerIsRunning = true;
			yakuza.hasOrdered = true;
		}
	}
	
	// DONE
	public class Done : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			yakuza.GetComponent<tk2dAnimatedSprite>().Play("done");
			yakuza.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = yakuza.DoneCompleteDelegate;
						
			// The finished bowl moves 80 below the customer and 100 units along negative z, then
			// is marked finished and turned into a dirty bowl.
			yakuza.ramen.transform.position = new Vector3(yakuza.transform.position.x, yakuza.transform.position.y - 80.0f, yakuza.transform.position.z - 100);
			yakuza.ramen.GetComponent<Bowl>().isFinished = true;
			yakuza.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			yakuza.CheckDrink();
			
			// Waits for the done clip. Then the customer leaves if no drink object remains;
			// otherwise patience resumes and Waiting's balloon checks decide.
			if(yakuza.hasFinishedEatingAnimation)
			{
				if(yakuza.hasDoneEating && yakuza.orderDrink == null)
				{
					return typeof(Yakuza.Outro);
				}
				else
				{
					yakuza.patienceTimerIsRunning = true;
					return typeof(Yakuza.Waiting);
				}
			}
			
			return null;
			
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
		}
	}
	
	// OUTRO
	public class Outro : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Yakuza yakuza = obj as Yakuza;
			
			// Disabling the collider stops further collisions with the leaving customer.
			yakuza.collider.enabled = false;
			
			// idle_normal plays only when patience remains; otherwise the clip already playing
			// continues.
			if(yakuza.currPatienceTime > 0)
			{
				yakuza.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
			}
			
			EventsManager.OnYakuzaExit(yakuza.seatNumber);
			// Fades alpha from 1 to 0 over half a second; onComplete then sends DestroyThis.
			iTween.ValueTo(yakuza.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "Fading", "onComplete", "DestroyThis"));
			yakuza.isFadingOut = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			// Outro never moves on; the object is destroyed when the fade finishes.
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
		}
	}
	
}
