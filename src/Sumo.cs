/*
 * Drives a two-seat customer through a timed finite state machine. It fades in, waits while its
 * patience drains, reads the menu, orders, eats up to several bowls one after another, and fades
 * out; customer code 11 can also smash when its patience runs out. Start reads the base patience
 * and bowl count, then startFSM registers the seven nested states and ExecuteFSM ticks the current
 * state every 0.15 seconds. Each state's ExecuteStateLogic returns the next state type, or null to
 * stay. One-second coroutines count down patience, eating and menu time in fields the states poll,
 * and animation-complete delegates set the flags that Done and Smash wait on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sumo : CustomerController, ITFSMClient
{
	/// <summary>
	/// Hand animation used only by the Smash state. Start hides it for customer code 11 and Outro
	/// hides it again, and Smash attaches its completion callback to this object's animated sprite.
	/// </summary>
	public GameObject handOverlay;

	/// <summary>
	/// Set once by SmashCompleteDelegate; Smash and Done poll it to decide on Outro.
	/// </summary>
	private bool sumoHasSmashed = false;
	
	bool recreateOrder = false;
	
	/// <summary>
	/// Handle to the most recent PatienceTimer coroutine, kept so Menu can pause it while the menu
	/// is read.
	/// </summary>
	CoroutineBase patienceCoroutine;
	
	string collidingBowlSize;
	
	/// <summary>
	/// Sprite of the current order balloon, fetched again on every Waiting tick because the balloon
	/// object is destroyed and rebuilt between bowls.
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
	/// Runs when the "done" clip finishes, after Done registers it. It always unblocks Done, but
	/// marks eating as complete only once orderAmount has reached zero. With bowls still left, Done
	/// therefore sends the customer back to Waiting for the next order.
	/// </summary>
	private void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		this.hasFinishedEatingAnimation = true;
		
		if(this.orderAmount == 0)
		{
			this.hasDoneEating = true;
		}

	}
	
	/// <summary>
	/// Runs when the hand overlay's smash clip finishes. The flag lets Smash and Done move on to
	/// Outro, and the event lets other listeners react to the smash.
	/// </summary>
	private void SmashCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		this.sumoHasSmashed = true;
		EventsManager.OnSumoSmash();
	}

	
	void Start()
	{
		this.customerSprite = gameObject.GetComponent<tk2dSprite>();
		
		// Base patience is looked up per customer code and kept unchanged in patienceTime, because
		// Waiting measures the mood thresholds against it while currPatienceTime counts down.
		this.patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[this.customerCode];
		
		this.currPatienceTime = this.patienceTime;

		// Customer code 11 orders two bowls and keeps its hand overlay hidden until Smash; every
		// other code orders three.
		if(this.customerCode == 11)
		{
			this.orderAmount = 2;
			this.handOverlay.active = false;
		}
		else
		{
			this.orderAmount = 3;
		}
		
		// An active patience power-up adds 10 to the running value only, not to patienceTime, so
		// the customer starts above the top threshold: base 30 starts at 40.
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
		TFSM.Instance.RegisterState<Sumo.Intro>(typeof(Sumo));
		TFSM.Instance.RegisterState<Sumo.Waiting>(typeof(Sumo));
		TFSM.Instance.RegisterState<Sumo.Eating>(typeof(Sumo));
		TFSM.Instance.RegisterState<Sumo.Menu>(typeof(Sumo));
		TFSM.Instance.RegisterState<Sumo.Done>(typeof(Sumo));
		TFSM.Instance.RegisterState<Sumo.Smash>(typeof(Sumo));
		// Smash is reached only from Waiting, and only for customer code 11.
		TFSM.Instance.RegisterState<Sumo.Outro>(typeof(Sumo));
		
		// Set the entry state for this FSM
		TFSM.Instance.SetState(this, typeof(Sumo.Intro));
		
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
	/// Subtracts timeDeprecationRate once a second until patience reaches zero or
	/// patienceTimerIsRunning is cleared. With rate 1 and patience 30, the customer runs out after
	/// about 30 seconds. Waiting starts a new instance each time it is entered.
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
	/// Counts eatingTime down once a second; Eating leaves for Done at zero, so eatingTime 4 means
	/// about four seconds of eating.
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
	/// Counts readingMenuTime down once a second; Menu returns to Waiting when it reaches zero.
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
	/// Reached through the Outro fade's onComplete message. Reports the current earningMultiplier
	/// to reputation, frees both seats the customer occupies, then destroys the customer and its
	/// order balloon.
	/// </summary>
	private void DestroyThis()
	{
		EventsManager.OnModifyRep(this.earningMultiplier);
		
		EventsManager.RemoveCustomerFromSeat(this.seatNumber);
		EventsManager.RemoveCustomerFromSeat(this.secondSeat);
		
		GameObject.Destroy(this.gameObject);
		GameObject.Destroy(this.orderBaloon);
	}
	
	
	// INTRO
	public class Intro : TFSMState
	{ 
		/// <summary>
		/// Fades alpha from 0 to 1 over half a second through the Fading message and announces
		/// which two seats are now taken.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			iTween.ValueTo(sumo.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "onupdate", "Fading"));
			sumo.isFadingIn = true;

			EventsManager.OnSumoEnter(sumo.seatNumber, sumo.secondSeat);
			
		}
		
		/// <summary>
		/// Intro lasts one tick; the fade tween keeps running on its own.
		/// </summary>
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			return typeof(Sumo.Waiting);
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			sumo.isFadingIn = false;
		}
	}
	
	
	public class Waiting : TFSMState
	{ 
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			// Starts a fresh patience countdown on every entry, including returns from Menu and
			// Done.
			sumo.patienceCoroutine = CoroutineManager.StartCoroutine(sumo.PatienceTimer());

			if(sumo.patienceCoroutine.isPaused)
			{
				sumo.patienceCoroutine.Resume();	
			}

		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			// Eating or the drink destroys the balloon. Here the next order balloon is built on a
			// later tick, but only while bowls remain.
			if(sumo.orderBaloon == null && sumo.hasOrdered)
			{
				sumo.recreateOrder = false;

				// Building a balloon only while orderAmount is nonzero leaves the balloon null
				// after the final bowl, which the first Outro check below relies on.
				if(sumo.orderAmount != 0)
				{
					sumo.eatingTime = 4;
					sumo.CreateOrderIndicator();
				}

			}
			
			if(sumo.orderBaloon)
			{
				sumo.baloonSprite = sumo.orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// Patience falls into thirds of the base time. For example, with patienceTime 30:
			// above 20 is normal, above 10 is bored with multiplier 2, and otherwise angry with
			// multiplier 1.
			if(sumo.currPatienceTime > (sumo.patienceTime / 3) * 2.0f)
			{
				sumo.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
				
				if(sumo.orderBaloon)
				{
					sumo.baloonSprite.spriteId = sumo.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(sumo.currPatienceTime > (sumo.patienceTime / 3) && sumo.currPatienceTime <= (sumo.patienceTime / 3) * 2.0f)
			{
				// Only the bored and angry bands lower earningMultiplier; the normal band leaves
				// it as it was.
				sumo.earningMultiplier = 2;
				
				sumo.GetComponent<tk2dAnimatedSprite>().Play("idle_bored");
				
				if(sumo.orderBaloon)
				{
					sumo.baloonSprite.spriteId = sumo.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				sumo.earningMultiplier = 1;
				
				sumo.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");
				
				if(sumo.orderBaloon)
				{
					sumo.baloonSprite.spriteId = sumo.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}
			
			// Transitions are checked before any serving. A customer with no bowls left and no
			// balloon leaves, one handed a menu but not yet ordered reads it, and one done eating
			// with no drink order and no bowls left leaves.
			if(sumo.orderBaloon == null && sumo.hasOrdered && sumo.orderAmount == 0)
			{
                return typeof(Sumo.Outro);
			}	
			else if(sumo.hasReceivedMenu && !sumo.hasOrdered)
			{
                return typeof(Sumo.Menu);
			}
			else if(sumo.hasDoneEating && sumo.orderDrink == null && sumo.orderAmount == 0)
			{
                return typeof(Sumo.Outro);
			}
			
			
			
			
			// Judges a bowl dropped on the customer. Serving before ordering, or with the wrong
			// recipe or size, costs half health; a drop after eating is finished is simply
			// cleared.
			if(sumo.lastCollidingRamen)
			{
				
				
				if(sumo.selected && !sumo.hasOrdered)
				{
					sumo.selected = false;
					
					sumo.WrongAction();
					
					EventsManager.OnReduceHalfHealth();
					
				}
				else if(sumo.selected && sumo.hasOrdered && !sumo.hasDoneEating)
				{
					// The dropped bowl must match the order in both recipe and size.
					if(sumo.customerOrder == sumo.bowlOrder && sumo.orderBowlSize == sumo.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						sumo.selected = false;
						
						// Revenue comes from the recipe table, indexed by the bowl's recipeIndex,
						// and is paid at once.
						int recipe = sumo.ramen.GetComponent<Bowl>().recipeIndex;
						float revenue = SingletonMonoBehaviour<RecipeController>.Instance.ramenRevenueArray[recipe];
						
						sumo.Pay(revenue);
						
						// The tween moves by zero, so it only serves as a half-second delay before
						// PayTipsBonus is sent to this object with the same revenue.
						iTween.MoveBy(sumo.gameObject, iTween.Hash("x", 0.0f, "time", 0.5f, "oncompletetarget", sumo.gameObject, "oncomplete", "PayTipsBonus", "oncompleteparams", revenue));
						
						return typeof(Sumo.Eating);
					}
					else
					{
						sumo.selected = false;
						
						sumo.WrongAction();
						
						EventsManager.OnReduceHalfHealth();
					}
				}
				else if(sumo.selected)
				{
					sumo.selected = false;
				}
			}


			sumo.CheckDrink();


			// Running out of patience zeroes the earnings. Customer code 11 smashes first; all
			// other codes go straight to Outro.
			if(sumo.currPatienceTime <= 0.0f)
			{
				sumo.earningMultiplier = 0;
				sumo.patienceTimerIsRunning = false;

				if(sumo.customerCode == 11)
				{
					return typeof(Sumo.Smash);
				}
				return typeof(Sumo.Outro);
			}
			
			
			return null;
			
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{

		}
	}
	
	
	public class Eating : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;

			// Both seats count the bowl, matching the two seats that DestroyThis frees again.
			sumo.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			sumo.extraSumoSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			
			// Patience stops draining while the customer eats; Done re-enables it before returning
			// to Waiting.
			sumo.patienceTimerIsRunning = false;
			
			sumo.GetComponent<tk2dAnimatedSprite>().Play("eating");
			
			sumo.eatingOverlay.active = true;
			
			// Bowl scale and vertical offset come from per-chapter tables. The bowl is placed
			// below the customer at one z unit less.
			float bowlScaleFactor = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			float bowlOffsetY = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			
			sumo.ramen.transform.localScale = new Vector3(bowlScaleFactor, bowlScaleFactor, 1);
			sumo.ramen.transform.position = new Vector3(sumo.transform.position.x, sumo.transform.position.y - bowlOffsetY, sumo.transform.position.z - 1);
			// Tagging the bowl with both seats, the owner object and the owner code ties it back
			// to this customer.
			sumo.ramen.GetComponent<Bowl>().customerSeatNumber = sumo.seatNumber;
			sumo.ramen.GetComponent<Bowl>().customerSecondSeat = sumo.secondSeat;
			sumo.ramen.GetComponent<Bowl>().ramenOwner = sumo.gameObject;
			sumo.ramen.GetComponent<Bowl>().ramenOwnerCode = sumo.customerCode;
			
			// Checked before orderAmount is decremented below: with orderAmount 1, this bowl is
			// the final one and the count then falls to 0.
			if(sumo.orderAmount == 1)
			{
				sumo.ramen.GetComponent<Bowl>().isLastBowl = true;	
			}
			
			sumo.orderFood.active = false;
			
			// The balloon is removed, and the bowl counted as served, only when the drink
			// indicator is also hidden; Waiting then rebuilds a balloon while bowls remain.
			if(!sumo.orderFood.active && !sumo.orderDrink.active)
			{
				GameObject.Destroy(sumo.orderBaloon);
				sumo.orderAmount--;
				sumo.recreateOrder = true;
			}
			
			AudioController.Play("slurp_ramen");
			
			CoroutineManager.StartCoroutine(sumo.EatingTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			sumo.CheckDrink();


			if(sumo.eatingTime <= 0)
			{
				return typeof(Sumo.Done);
			}
			
			return null;
			
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			// Clearing these flags makes Done wait for a fresh animation-complete callback.
			sumo.eatingOverlay.active = false;
			
			sumo.hasFinishedEatingAnimation = false;
			
			sumo.eatingTimerIsRunning = false;
			
		}
	}
	
	
	public class Menu : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;

			// Patience is frozen while the menu is read: the flag is cleared and the coroutine
			// handle paused.
			sumo.patienceTimerIsRunning = false;
			sumo.patienceCoroutine.Pause();
	
			sumo.GetComponent<tk2dAnimatedSprite>().Play("menu");

            // The menu sound depends on customerGender, with "M" picking the boy clip.
            if (sumo.customerGender == "M")
            {
                AudioController.Play("menu_boy");
            }
            else
            {
                AudioController.Play("menu_girl");
            }

			CoroutineManager.StartCoroutine(sumo.MenuTimer());
			
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			// Serving a bowl while the menu is open counts as a wrong action and costs half
			// health.
			if(sumo.selected && !sumo.hasOrdered)
			{
				sumo.selected = false;

				sumo.WrongAction();
				
				EventsManager.OnReduceHalfHealth();
			}

			if(sumo.readingMenuTime <= 0)
			{
				return typeof(Sumo.Waiting);
			}
			
			return null;
			
		}
		
		/// <summary>
		/// Leaving Menu places the order: the balloon appears, patience resumes, and hasOrdered
		/// keeps Waiting from returning here.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			sumo.CreateOrderIndicator();
			sumo.patienceTimerIsRunning = true;
			sumo.hasOrdered = true;
		}
	}
	
	public class Done : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			sumo.hasFinishedEatingAnimation = false;
			
			sumo.eatingOverlay.active = false;
			
			sumo.eatingTimerIsRunning = false;
			
			// Each later bowl's eating time is set here, since Waiting lowers it to 4 when it
			// builds the next order.
			sumo.eatingTime = 5;
			
			sumo.GetComponent<tk2dAnimatedSprite>().Play("done");
			// Fires when the "done" clip ends, releasing the wait below.
			sumo.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = sumo.DoneCompleteDelegate;
			
			// Finished bowls are pushed 80 below the customer and to z minus 100 minus the
			// remaining count, so successive bowls sit at distinct depths: with 1 bowl left it
			// sits at z - 101, and the last one at z - 100.
			sumo.ramen.transform.position = new Vector3(sumo.transform.position.x, sumo.transform.position.y - 80.0f, sumo.transform.position.z - 100 - sumo.orderAmount);
			sumo.ramen.GetComponent<Bowl>().isFinished = true;
			sumo.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			sumo.CheckDrink();


			// Nothing happens until the done clip completes. Then the customer leaves if it has
			// smashed or has neither bowls nor a drink left; otherwise patience resumes and
			// Waiting takes the next order.
			if(sumo.hasFinishedEatingAnimation)
			{

				if(sumo.sumoHasSmashed)
				{
					return typeof(Sumo.Outro);
				}
				else if(sumo.hasDoneEating && sumo.orderDrink == null && sumo.orderAmount == 0)
				{
					return typeof(Sumo.Outro);
				}
				else
				{
					sumo.patienceTimerIsRunning = true;
					return typeof(Sumo.Waiting);
				}
			}
			
			return null;
			
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
		}
	}
	
	
	public class Outro : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			// Disabling the collider stops further collisions with the leaving customer.
			sumo.collider.enabled = false;
			
			if(sumo.customerCode == 11)
			{
				sumo.handOverlay.active = false;
			}
			
			// idle_angry plays first and is replaced by idle_normal when patience remains, so only
			// customers who ran out leave angry.
			sumo.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");
			
			if(sumo.currPatienceTime > 0)
			{
				sumo.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
			}
			
			// Fades alpha from 1 to 0 over half a second; onComplete then sends DestroyThis.
			iTween.ValueTo(sumo.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "Fading", "onComplete", "DestroyThis"));
			sumo.isFadingOut = true;

			EventsManager.OnSumoExit(sumo.seatNumber, sumo.secondSeat);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			// Outro never leaves; the object is destroyed when the fade ends.
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
		}
	}
	
	
	public class Smash : TFSMState
	{ 
		
		public override void PrepareToExecute(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;
			
			// Smash ignores collisions, shows and plays the hand overlay, and waits until its clip
			// sets sumoHasSmashed.
			sumo.collider.enabled = false;
			
			sumo.GetComponent<tk2dAnimatedSprite>().Play("smash");
			sumo.handOverlay.active = true;
			sumo.handOverlay.GetComponent<tk2dAnimatedSprite>().Play();
			sumo.handOverlay.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = sumo.SmashCompleteDelegate;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) 
		{
			Sumo sumo = obj as Sumo;

			if(sumo.sumoHasSmashed)
			{
				return typeof(Sumo.Outro);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{

		}
	}
	
}
