/*
 * Runs one monk customer at a seat as a state machine of nested states (Intro, Waiting, Menu,
 * Eating, Done, Outro), ticked every 0.15 s by a coroutine. Separate one-second coroutines count
 * down patience, menu reading time and eating time in fields inherited from CustomerController.
 * Each state's ExecuteStateLogic reads those shared counters and flags and returns the next state
 * type or null, while PrepareToExecute and ExecutionDone start and stop the timers around it. In
 * Waiting, any bowl handed to the selected monk counts as wrong and costs half health. Outro fades
 * the sprite out, and the fade's completion call DestroyThis reports reputation from
 * earningMultiplier and frees the seat.
 */
using UnityEngine;
using System.Collections;
using System;

public class Monk : CustomerController, ITFSMClient
{	
    /// <summary>
    /// Handle to the PatienceTimer coroutine started on each entry to Waiting; Menu pauses it
    /// through this field.
    /// </summary>
    private CoroutineBase patienceCoroutine;
    private string collidingBowlSize;	
	
	/// <summary>
	/// Refreshed from orderBaloon on every Waiting tick, and read there only while orderBaloon
	/// still exists.
	/// </summary>
	private tk2dSprite baloonSprite;
	
	#region TFSM
	private TFSMState currentState;
    public TFSMState CurrentState
    {
        get
        {
            return currentState;
        }

        set
        {
            currentState = value;
        }
    }

    private TFSMState previousState;
    public TFSMState PreviousState
    {
        get
        {
            return previousState;
        }

        set
        {
            previousState = value;
        }
    }
    #endregion
	
	/// <summary>
	/// Completion callback for the "done" clip, attached in Done; it raises both flags Done waits
	/// on. Eating's exit clears hasFinishedEatingAnimation beforehand, so only this clip's end
	/// counts.
	/// </summary>
	void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	
    void Start()
    {
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		
		// Base patience is looked up by customerCode; Waiting derives its mood thresholds from
		// this value, not from currPatienceTime.
		patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		
		// If patience up is still active
		if(SingletonMonoBehaviour<LevelController>.Instance.powerupPatience > 0)
		{		
			// Only the running counter gets the bonus, so with patienceTime 30 the monk starts at
			// 40 and stays in the normal mood until the counter falls to 20.
			currPatienceTime += 10;
		}
		
		eatingOverlay.active = false;

        startFSM();
    }
	
    /// <summary>
    /// Registers the six nested states for this client type before entering Intro; the loop started
    /// afterwards executes whatever state is current.
    /// </summary>
    void startFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(Monk));
        TFSM.Instance.RegisterState<Waiting>(typeof(Monk));
        TFSM.Instance.RegisterState<Eating>(typeof(Monk));
        TFSM.Instance.RegisterState<Menu>(typeof(Monk));
        TFSM.Instance.RegisterState<Done>(typeof(Monk));
        TFSM.Instance.RegisterState<Outro>(typeof(Monk));

        TFSM.Instance.SetState(this, typeof(Intro));
		CoroutineManager.StartCoroutine(ExecuteFSM());
    }
	
	/// <summary>
	/// Drives the state machine every 0.15 s for as long as fsmIsRunning stays true.
	/// </summary>
	IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			
			yield return new CoroutineManager.WaitForSeconds(0.15f);
		}
	}
	
	/// <summary>
	/// Each second subtracts timeDeprecationRate; with patience 30 and rate 1 the monk runs out
	/// after about 30 s. Clearing patienceTimerIsRunning ends the loop at its next check.
	/// </summary>
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		
		while(patienceTimerIsRunning && currPatienceTime > 0)
		{	
			currPatienceTime -= timeDeprecationRate;

			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Counts eatingTime down once per second; Eating moves on to Done when it reaches 0.
	/// </summary>
	IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		
		while(eatingTimerIsRunning && eatingTime > 0)
		{	
			eatingTime--;
			
			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Counts readingMenuTime down once per second; Menu returns to Waiting when it reaches 0.
	/// </summary>
	IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		
		while(menuTimerIsRunning && readingMenuTime > 0)
		{	
			readingMenuTime--;
			
			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Called by name from the Outro fade's onComplete. Reputation uses earningMultiplier as last
	/// set: 0 on timeout, or 2 or 1 from the bored or angry mood.
	/// </summary>
	void DestroyThis()
	{
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		
        Destroy(gameObject);
		Destroy(orderBaloon);
	}
	
	public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Monk monkObj = obj as Monk;
			
            // Fades in over 0.5 s by calling Fading on this object with values rising from 0 to 1.
            iTween.ValueTo(monkObj.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "Fading"));
			
			// Notify the yakuza
			EventsManager.OnMonkEnter(monkObj.seatNumber);	
			
			// isFadingIn stays set until Intro is left; the seat notification above pairs with
			// OnMonkExit in Outro.
			monkObj.isFadingIn = true;		
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Asks for Waiting on its first logic pass without waiting for the fade to finish.
            return typeof(Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Monk customerObj = obj as Monk;
			
			customerObj.isFadingIn = false;
        }
    }
	
	public class Waiting : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Monk monkObj = obj as Monk;
			
			// A fresh patience coroutine starts on every entry, including returns from Menu and
			// Done, and continues from the current currPatienceTime.
			monkObj.patienceCoroutine = CoroutineManager.StartCoroutine(monkObj.PatienceTimer());
			
			if(monkObj.patienceCoroutine.isPaused)
			{
				monkObj.patienceCoroutine.Resume();
			}
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			Monk monkObj = obj as Monk;
			// The mood bands split base patience into thirds. With patienceTime 30, a counter
			// above 20 is normal, above 10 is bored with multiplier 2, and 10 or less is angry
			// with multiplier 1.
			float baloonTimerFirstState = monkObj.patienceTime / 3 * 2;
			float baloonTimerSecondState = monkObj.patienceTime / 3 * 1;
			
			// Use this to refer to the sprite of the baloon that will be replaced all the time
			if(monkObj.orderBaloon)
			{
				monkObj.baloonSprite = monkObj.orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// Set the baloon sprite to baloon needs
			if(monkObj.currPatienceTime > baloonTimerFirstState)
			{
				monkObj.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
				
				if(monkObj.orderBaloon)
				{
					monkObj.baloonSprite.spriteId = monkObj.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(monkObj.currPatienceTime > baloonTimerSecondState)
			{
				// Only the bored and angry bands write the multiplier, so it keeps the last band's
				// value until a timeout sets it to 0.
				monkObj.earningMultiplier = 2;
				
				monkObj.GetComponent<tk2dAnimatedSprite>().Play("idle_bored");
				
				if(monkObj.orderBaloon)
				{
					monkObj.baloonSprite.spriteId = monkObj.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				monkObj.earningMultiplier = 1;
				
				monkObj.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");
				
				if(monkObj.orderBaloon)
				{
					monkObj.baloonSprite.spriteId = monkObj.baloonSprite.GetSpriteIdByName("baloon3");
				}			
			}
			
			
			// If there is no baloon and has ordered once then they need to check the bowl
			if(!monkObj.orderBaloon && monkObj.hasOrdered)
			{
				// Unity treats a destroyed object as false, so once an order was placed and its
				// balloon is gone the visit is over.
				return typeof(Outro);
			}
			
			// Show the menu when they had not order before
			if(monkObj.hasReceivedMenu && !monkObj.hasOrdered)
			{
				// hasOrdered is set when Menu exits, so after one Menu visit this no longer fires.
				return typeof(Menu);
			}
			
			// Check if they have finished eating and no drink
			if(monkObj.hasDoneEating && !monkObj.orderDrink.active)
			{
				// After eating, the monk leaves unless a drink order is still shown; otherwise it
				// stays in Waiting.
				return typeof(Outro);
			}
				
			// Any bowl given to the monk is wrong
			if(monkObj.lastCollidingRamen)	
			{				
				// Only a bowl arriving while the monk is selected counts. Clearing selected first
				// keeps the penalty to one per drop.
				if(monkObj.selected)
				{
					monkObj.selected = false;
					monkObj.WrongAction();
					
					// Reduce rep if wrong
					EventsManager.OnReduceHalfHealth();
				}
			}
			
			// Runs on every tick that did not return earlier above.
			monkObj.CheckDrink();

            // On timeout, multiplier 0 makes DestroyThis report no earnings, and stopping the flag
            // ends PatienceTimer's loop.
            if (monkObj.currPatienceTime <= 0)
            {
				// Update the earning multiplier
				monkObj.earningMultiplier = 0;
				
				// Stop the patience timer
				monkObj.patienceTimerIsRunning = false;
				
				return typeof(Outro);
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
            // Patience stops for the meal; Done re-arms the flag only on its way back to Waiting,
            // which then starts a new timer.
            Monk monkObj = obj as Monk;
			
			// Stop the patience timer
			monkObj.patienceTimerIsRunning = false;
				
			// Animate the sprite
			monkObj.GetComponent<tk2dAnimatedSprite>().Play("eating");
			
			// Activate the eating anim
			monkObj.eatingOverlay.active = true;
			
			// Set the ramen position and scale it
			float bowlScale = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			// Bowl scale and vertical offset both come from per-chapter tables indexed by
			// LevelData's chapter.
			float bowlOffsetY = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			
			monkObj.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
			// Places the served bowl bowlOffsetY below the customer with z one less, then tags it
			// with this seat and owner.
			monkObj.ramen.transform.position = new Vector3(monkObj.transform.position.x, monkObj.transform.position.y - bowlOffsetY, monkObj.transform.position.z - 1);
			
			monkObj.ramen.GetComponent<Bowl>().customerSeatNumber = monkObj.seatNumber;
			monkObj.ramen.GetComponent<Bowl>().ramenOwner = monkObj.gameObject;
			
			// Disable order
			monkObj.orderFood.active = false;
			
			// Destroy the baloon
			if(!monkObj.orderFood.active && !monkObj.orderDrink.active)
			{
				// The balloon is removed only when no drink order is showing either; Waiting later
				// uses its absence to send the monk out.
				Destroy(monkObj.orderBaloon);
			}
			
			
			AudioController.Play("slurp_ramen");
						
			// Start the eating timer
			CoroutineManager.StartCoroutine(monkObj.EatingTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			Monk monkObj = obj as Monk;			
			monkObj.CheckDrink();
			
			// eatingTime is counted to 0 by EatingTimer, started when this state was entered.
			if(monkObj.eatingTime <= 0)
			{
				return typeof(Done);
			}
			
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
			Monk monkObj = obj as Monk;

            // Clears the flag so Done waits for its own clip to complete, not for a value left
            // over from before.
            monkObj.eatingOverlay.active = false;
			monkObj.hasFinishedEatingAnimation = false;
			monkObj.eatingTimerIsRunning = false;
        }
    }
	
	public class Menu : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Monk monkObj = obj as Monk;
			
			// Stop the patience timer
			monkObj.patienceTimerIsRunning = false;	
			// Both calls stop the timer: the flag ends PatienceTimer's loop and Pause holds the
			// coroutine. Waiting starts a new one afterwards.
			monkObj.patienceCoroutine.Pause();
			
			monkObj.GetComponent<tk2dAnimatedSprite>().Play("menu");
			
			// Sound!!
			AudioController.Play("menu_boy");
			
			CoroutineManager.StartCoroutine(monkObj.MenuTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			Monk monkObj = obj as Monk;
			
			// Handing anything over while the monk reads the menu is a wrong action and costs half
			// health.
			if(monkObj.selected && !monkObj.hasOrdered)
			{
				monkObj.selected = false;
				monkObj.WrongAction();
				
				// Reduce rep if wrong
				EventsManager.OnReduceHalfHealth();
			}
						
			// If the timer ends
			if(monkObj.readingMenuTime <= 0)
			{		
				return typeof(Waiting);
			}
			
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
			// Leaving Menu creates the order balloon, re-arms the patience flag for the next
			// PatienceTimer, and sets hasOrdered so Waiting does not send the monk back here.
			Monk monkObj = obj as Monk;
			
			// Create order baloon
			monkObj.CreateOrderIndicator();
			
			// Resume patience timer
			monkObj.patienceTimerIsRunning = true;
			
			// Mark this customer has ordered
			monkObj.hasOrdered = true;
        }
    }
	
	public class Done : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            // The completion callback is attached after Play and fires when the "done" clip
            // finishes.
            Monk monkObj = obj as Monk;
						
			// Start the done animation
            monkObj.GetComponent<tk2dAnimatedSprite>().Play("done");
			
			// Do something when the eating animation is done
			monkObj.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = monkObj.DoneCompleteDelegate;
			
			// Moves the finished bowl 80 units down and 100 back on z, then marks it finished and
			// dirty.
			monkObj.ramen.transform.position = new Vector3(monkObj.transform.position.x, monkObj.transform.position.y - 80, monkObj.transform.position.z - 100);
		
            monkObj.ramen.GetComponent<Bowl>().isFinished = true;
			
			monkObj.ramen.GetComponent<Bowl>().MakeDirtyBowl();
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			Monk monkObj = obj as Monk;
			
			monkObj.CheckDrink();

            // If the eating animation ended
            if(monkObj.hasFinishedEatingAnimation)
            {
				// The drink order is tested here as an object reference, not by its active flag.
				// If the object exists, the monk returns to Waiting with patience re-armed, and
				// Waiting's hasDoneEating check decides whether it leaves.
				if(monkObj.hasDoneEating && !monkObj.orderDrink)
				{
					return typeof(Outro);
				}
				else
				{					
	                // Resume patience
	                monkObj.patienceTimerIsRunning = true;
					
	                return typeof(Waiting);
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
            Monk monkObj = obj as Monk;
			
			// Disabling the collider stops anything more from being handed over during the fade.
			monkObj.collider.enabled = false;
						
			// Animate the sprite
			if(monkObj.currPatienceTime > 0)
			{
				// A timed-out monk keeps the angry pose from Waiting; any other monk switches to
				// idle_normal.
				monkObj.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
			}
			
			// Notify the yakuza
			EventsManager.OnMonkExit(monkObj.seatNumber);
			
            // Fades from 1 to 0 in 0.5 s, then calls DestroyThis.
            iTween.ValueTo(monkObj.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "onupdate", "Fading", "onComplete", "DestroyThis"));
			
			monkObj.isFadingOut = true;
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Stays in Outro until DestroyThis removes the object.
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }
}
