/*
 * Runs one ordinary customer at a seat as a state machine of nested states (Intro, Waiting, Menu,
 * Eating, Done, Outro), ticked every 0.15 s, while one-second coroutines count down patience, menu
 * time and eating time. After each tick, the loop compares the seat's yakuza, monk and idol flags
 * with local ones, doubles or halves timeDeprecationRate on each change, and shows or hides an
 * icon in the effects slots. In Waiting, a bowl handed to the selected customer is checked against
 * the order and size: a match pays and moves to Eating, while a mismatch costs half health.
 * isSmashedBySumo sends the customer to Outro from Waiting, Menu, Eating or Done. Tutorial mode
 * freezes patience and reports progress to TutorialController.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NormalCustomer : CustomerController, ITFSMClient
{
	/// <summary>
	/// Icon slots for neighbour effects; Start hides them all, and ShowEffect fills the first
	/// hidden one.
	/// </summary>
	public GameObject[] effects;
	
	/// <summary>
	/// Handle to the PatienceTimer started on each entry to Waiting; Menu pauses it through this
	/// field.
	/// </summary>
	private CoroutineBase patienceCoroutine;
	private string collidingBowlSize;
	/// <summary>
	/// Refreshed from orderBaloon on every Waiting tick and used only while the balloon exists.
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
	/// Completion callback for the "done" clip, attached in Done; Eating's exit clears
	/// hasFinishedEatingAnimation first, so only this clip's end counts.
	/// </summary>
	void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	
    void Start()
    {
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		
		// Base patience is looked up by customerCode; Waiting's mood thresholds come from this
		// value, not from the running counter.
		patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		
		// If patience up is still active
		if(SingletonMonoBehaviour<LevelController>.Instance.powerupPatience > 0)
		{		
			// Only the running counter gets the bonus: a base of 30 starts at 40, still in the
			// normal band.
			currPatienceTime += 10;
		}
		
		eatingOverlay.active = false;
		
		// All icons start hidden, so ShowEffect's search for a free slot begins from an empty row.
		for(int i=0; i<effects.Length; i++)
		{
			effects[i].active = false;
		}

        startFSM();
    }

    void startFSM()
    {
        // Registers the six nested states for this client type before entering Intro and starting
        // the loop.
        TFSM.Instance.RegisterState<Intro>(typeof(NormalCustomer));
        TFSM.Instance.RegisterState<Waiting>(typeof(NormalCustomer));
        TFSM.Instance.RegisterState<Eating>(typeof(NormalCustomer));
        TFSM.Instance.RegisterState<Menu>(typeof(NormalCustomer));
        TFSM.Instance.RegisterState<Done>(typeof(NormalCustomer));
        TFSM.Instance.RegisterState<Outro>(typeof(NormalCustomer));

        TFSM.Instance.SetState(this, typeof(Intro));
		CoroutineManager.StartCoroutine(ExecuteFSM());
    }
	
	IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			
			// YAKUZA Affecting the deprecation rate
			if(theSeat.GetComponent<CustomerSeat>().yakuzaIsNear && !isNearYakuza)
			{
				// Each neighbour effect applies once on arrival and is undone once on leaving,
				// tracked by its local flag. The factors multiply: rate 1 becomes 2 with a yakuza
				// near, and goes back to 1 if a monk also arrives.
				isNearYakuza = true;
				ShowEffect("time_down");
				
				timeDeprecationRate *= 2;
			}
			else if(!theSeat.GetComponent<CustomerSeat>().yakuzaIsNear && isNearYakuza)
			{
				isNearYakuza = false;
				HideEffect("time_down");
				
				// Halving exactly reverses the earlier doubling, so the rate returns to its value
				// before the yakuza, whatever other effects remain.
				timeDeprecationRate *= 0.5f;
			}
			
			// MONK Restoring the deprecation rate
			if(theSeat.GetComponent<CustomerSeat>().monkIsNear && !isNearMonk)
			{
				isNearMonk = true;
				ShowEffect("time_up");
				
				timeDeprecationRate *= 0.5f;
			}
			else if(!theSeat.GetComponent<CustomerSeat>().monkIsNear && isNearMonk)
			{
				isNearMonk = false;
				HideEffect("time_up");
				
				timeDeprecationRate *= 2;
			}
			
			// SUMO Affecting the eating time
			if(theSeat.GetComponent<CustomerSeat>().sumoIsNear && !isNearSumo)
			{
				// Sumo presence is only recorded here; the rate is left unchanged.
				isNearSumo = true;
			}
			else if(!theSeat.GetComponent<CustomerSeat>().sumoIsNear && isNearSumo)
			{
				isNearSumo = false;
			}
			
			// IDOL Restoring the deprecation rate (just for boys)
			if(theSeat.GetComponent<CustomerSeat>().idolIsNear && !isNearIdol && customerGender == "M")
			{
				// The idol applies only when customerGender is "M", on arrival and on leaving
				// alike.
				isNearIdol = true;
				ShowEffect("time_up");
				
				timeDeprecationRate *= 0.5f;
			}
			else if(!theSeat.GetComponent<CustomerSeat>().idolIsNear && isNearIdol && customerGender == "M")
			{
				isNearIdol = false;
				HideEffect("time_up");
				
				timeDeprecationRate *= 2;
			}
			
			yield return new CoroutineManager.WaitForSeconds(0.15f);
		}
	}
	
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		
		// Tutorial customers never lose patience because the loop does not run while isTutorial is
		// set. At rate 2, a patience of 30 drains in about 15 s.
		while(patienceTimerIsRunning && currPatienceTime > 0 && !isTutorial)
		{	
			currPatienceTime -= timeDeprecationRate;

			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		
		while(eatingTimerIsRunning && eatingTime > 0)
		{	
			// Counts eatingTime down once per second until Eating sees 0 and moves to Done.
			eatingTime--;
			
			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		
		while(menuTimerIsRunning && readingMenuTime > 0)
		{	
			// Counts readingMenuTime down once per second until Menu returns to Waiting.
			readingMenuTime--;
			
			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Called by iTween when the Outro fade completes. Reputation is reported with the earning
	/// multiplier as it stands at that moment: 0 after a timeout or on isSmashedBySumo, 1 or 2 from
	/// the Waiting moods.
	/// </summary>
	void DestroyThis()
	{
		EventsManager.OnModifyRep(earningMultiplier);
		
		EventsManager.RemoveCustomerFromSeat(seatNumber);
        Destroy(gameObject);
		Destroy(orderBaloon);
	}
	
	/// <summary>
	/// Does nothing if any shown slot already shows effectName, so the same icon never appears
	/// twice. A hidden slot whose sprite still matches does not count as lit.
	/// </summary>
	void ShowEffect(string effectName)
	{
		bool alreadyLit = false;
		
		for(int i=0; i<effects.Length; i++)
		{
			if(effects[i].active && effects[i].GetComponent<tk2dSprite>().spriteId == effects[i].GetComponent<tk2dSprite>().GetSpriteIdByName(effectName))
			{
				alreadyLit = true;
			}
		}
		
		// Lights only the first hidden slot; setting alreadyLit stops any later slot from taking
		// the same icon.
		for(int i=0; i<effects.Length; i++)
		{
			if(!effects[i].active && !alreadyLit)
			{
				effects[i].active = true;
				alreadyLit = true;
				effects[i].GetComponent<tk2dSprite>().spriteId = effects[i].GetComponent<tk2dSprite>().GetSpriteIdByName(effectName);
			}
		}
	}
	
	/// <summary>
	/// Hides every slot whose sprite matches effectName, whether it is shown or not.
	/// </summary>
	void HideEffect(string effectName)
	{
		for(int i=0; i<effects.Length; i++)
		{
			if(effects[i].GetComponent<tk2dSprite>().spriteId == effects[i].GetComponent<tk2dSprite>().GetSpriteIdByName(effectName))
			{
				effects[i].active = false;
			}
		}
	}
	
	public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            NormalCustomer ncObj = obj as NormalCustomer;

            // Fades in over 0.5 s by calling Fading with values rising from 0 to 1.
            iTween.ValueTo(ncObj.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "Fading"));
			
			ncObj.isFadingIn = true;
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Asks for Waiting on its first logic pass without waiting for the fade.
            return typeof(Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            NormalCustomer customerObj = obj as NormalCustomer;
			
			customerObj.isFadingIn = false;
        }
    }
	
	public class Waiting : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            NormalCustomer ncObj = obj as NormalCustomer;
			
			// A fresh patience coroutine starts on every entry, including returns from Menu and
			// Done, and continues from the current counter.
			ncObj.patienceCoroutine = CoroutineManager.StartCoroutine(ncObj.PatienceTimer());
			
			if(ncObj.patienceCoroutine.isPaused)
			{
				ncObj.patienceCoroutine.Resume();
			}
			
			// Tells the tutorial the customer has reached its seat.
			if(ncObj.isTutorial)
			{
				SingletonMonoBehaviour<TutorialController>.Instance.customerHasEntered = true;
			}
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			NormalCustomer customerObj = obj as NormalCustomer;
			// The mood bands split base patience into thirds. With patienceTime 30, a counter
			// above 20 is normal, above 10 is bored, and 10 or less is angry.
			float baloonTimerFirstState = customerObj.patienceTime / 3 * 2;
			float baloonTimerSecondState = customerObj.patienceTime / 3 * 1;
			
			// Use this to refer to the sprite of the baloon that will be replaced all the time
			if(customerObj.orderBaloon)
			{
				customerObj.baloonSprite = customerObj.orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// Set the baloon sprite to baloon needs
			if(customerObj.currPatienceTime > baloonTimerFirstState)
			{
				customerObj.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
				
				if(customerObj.orderBaloon)
				{
					customerObj.baloonSprite.spriteId = customerObj.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(customerObj.currPatienceTime > baloonTimerSecondState)
			{
				// Only the bored and angry moods write the multiplier. It therefore keeps the last
				// mood's value until a timeout or isSmashedBySumo sets it to 0.
				customerObj.earningMultiplier = 2;
				
				customerObj.GetComponent<tk2dAnimatedSprite>().Play("idle_bored");
				
				if(customerObj.orderBaloon)
				{
					customerObj.baloonSprite.spriteId = customerObj.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				customerObj.earningMultiplier = 1;
				
				customerObj.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");
				
				if(customerObj.orderBaloon)
				{
					customerObj.baloonSprite.spriteId = customerObj.baloonSprite.GetSpriteIdByName("baloon3");
				}			
			}
			
			
			// If there is no baloon and has ordered once then they need to check the bowl	
			if(!customerObj.orderBaloon && customerObj.hasOrdered)
			{
				// Unity treats a destroyed balloon as false, so an order placed with no balloon
				// left means the visit is over.
				return typeof(Outro);
			}
			
			// isSmashedBySumo sends the diner straight out from any mood.
			if(customerObj.isSmashedBySumo)
			{
				return typeof(Outro);
			}
			
			// Show the menu when they had not order before
			if(customerObj.hasReceivedMenu && !customerObj.hasOrdered)
			{
				// hasOrdered is set when Menu exits, so this fires at most until the first menu
				// read completes.
				return typeof(Menu);
			}
			
			if(customerObj.hasDoneEating && !customerObj.orderDrink.active)
			{
				return typeof(Outro);
			}
					
		    // Check if the colliding bowl is right
			if(customerObj.lastCollidingRamen)	
			{            
				// Handing a bowl over before ordering is a wrong action with a half-health
				// penalty.
				if(customerObj.selected && !customerObj.hasOrdered)
				{
					customerObj.selected = false;
					customerObj.WrongAction();
					
					EventsManager.OnReduceHalfHealth();
				}
				else if(customerObj.selected && customerObj.hasOrdered && !customerObj.hasDoneEating)
				{					
					// A match needs customerOrder equal to bowlOrder and orderBowlSize equal to
					// the colliding bowl's size.
					if(customerObj.customerOrder == customerObj.bowlOrder && customerObj.orderBowlSize == customerObj.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						customerObj.selected = false;
						
						// The price is looked up in ramenRevenueArray using the recipeIndex of the
						// ramen field's bowl.
						int recipeIndex = customerObj.ramen.GetComponent<Bowl>().recipeIndex;
						float price = SingletonMonoBehaviour<RecipeController>.Instance.ramenRevenueArray[recipeIndex];
						
						customerObj.Pay(price);
						
						// MoveBy with x 0 moves nothing and acts as a 0.5 s delay before
						// PayTipsBonus is called on this object with the same price.
						iTween.MoveBy(customerObj.gameObject, iTween.Hash("x", 0f, "time", 0.5f, "oncompletetarget", customerObj.gameObject, "oncomplete", "PayTipsBonus", "oncompleteparams", price));
						
						return typeof(Eating);
					}
					else
					{
						// A wrong recipe or size costs half health, and the customer keeps
						// waiting.
						customerObj.selected = false;
						customerObj.WrongAction();
						
						EventsManager.OnReduceHalfHealth();
					}
				}
				else if(customerObj.selected)
				{
					// A selection after eating is just cleared, with no penalty.
					customerObj.selected = false;
				}
			}
			
			customerObj.CheckDrink();

            // On timeout, multiplier 0 makes DestroyThis report no earnings, and the cleared flag
            // ends PatienceTimer's loop.
            if (customerObj.currPatienceTime <= 0)
            {
				// Update the earning multiplier
				customerObj.earningMultiplier = 0;
				
				// Stop the patience timer
				customerObj.patienceTimerIsRunning = false;
				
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
            // Counts the served bowl on the seat's bowlInSeat counter, then stops patience for the
            // meal.
            NormalCustomer ncObj = obj as NormalCustomer;
			
			// count the customer in the bowl counter
			ncObj.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;

            // Stop the patience timer
			ncObj.patienceTimerIsRunning = false;
				
			// Animate the sprite
			ncObj.GetComponent<tk2dAnimatedSprite>().Play("eating");
			
			// Activate the eating anim
			ncObj.eatingOverlay.active = true;
			
			// Set the ramen position and scale it
			float bowlScale = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			// Bowl scale and vertical offset come from per-chapter tables indexed by LevelData's
			// chapter.
			float bowlOffsetY = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			
			ncObj.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
			// Places the bowl bowlOffsetY below the customer with z one less, and tags it with
			// this seat and owner.
			ncObj.ramen.transform.position = new Vector3(ncObj.transform.position.x, ncObj.transform.position.y - bowlOffsetY, ncObj.transform.position.z - 1);
			ncObj.ramen.GetComponent<Bowl>().customerSeatNumber = ncObj.seatNumber;
			ncObj.ramen.GetComponent<Bowl>().ramenOwner = ncObj.gameObject;
			
			// Disable order
			ncObj.orderFood.active = false;
			
			// Destroy the baloon
			if(!ncObj.orderFood.active && !ncObj.orderDrink.active)
			{
				// The balloon goes only when no drink order is showing; its absence later sends
				// the customer out from Waiting.
				Destroy(ncObj.orderBaloon);
			}
			
			AudioController.Play("slurp_ramen");
			
			if(ncObj.isTutorial)
			{
				// Tells the tutorial that a ramen bowl reached the customer.
				SingletonMonoBehaviour<TutorialController>.Instance.ramenHasDragged = true;
			}
						
			// Start the eating timer
			CoroutineManager.StartCoroutine(ncObj.EatingTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			NormalCustomer customerObj = obj as NormalCustomer;
			
			customerObj.CheckDrink();
			
			// A sumo smash during the meal finishes and dirties the bowl as Done does, but skips
			// the done animation.
			if(customerObj.isSmashedBySumo)
			{
				customerObj.ramen.transform.position = new Vector3(customerObj.transform.position.x, customerObj.transform.position.y - 80, customerObj.transform.position.z - 100);
				customerObj.ramen.GetComponent<Bowl>().isFinished = true;
				
				customerObj.ramen.GetComponent<Bowl>().MakeDirtyBowl();
				
				return typeof(Outro);
			}
			
			// eatingTime is brought to 0 by EatingTimer.
			if(customerObj.eatingTime <= 0)
			{
				return typeof(Done);
			}
			
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
			NormalCustomer ncObj = obj as NormalCustomer;

            // Clears the flag so Done waits for its own clip to complete.
            ncObj.eatingOverlay.active = false;
			ncObj.hasFinishedEatingAnimation = false;
			ncObj.eatingTimerIsRunning = false;
        }
    }
	
	public class Menu : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            NormalCustomer ncObj = obj as NormalCustomer;
			
			// Stop the patience timer
			ncObj.patienceTimerIsRunning = false;		
			// Both calls stop patience: the flag ends the loop and Pause holds the coroutine until
			// Waiting starts a new one.
			ncObj.patienceCoroutine.Pause();
			
			ncObj.GetComponent<tk2dAnimatedSprite>().Play("menu");
			
			// The menu voice depends on customerGender.
			if(ncObj.customerGender == "M")
			{
				AudioController.Play("menu_boy");
			}
			else
			{
				AudioController.Play("menu_girl");
			}
			
			CoroutineManager.StartCoroutine(ncObj.MenuTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			NormalCustomer customerObj = obj as NormalCustomer;
			
			// Handing something over while reading costs half health.
			if(customerObj.selected && !customerObj.hasOrdered)
			{
				customerObj.selected = false;
				customerObj.WrongAction();
				
				EventsManager.OnReduceHalfHealth();
			}
			// The smash check runs after the penalty, so a penalty on the same tick still applies.
			if(customerObj.isSmashedBySumo)
			{
				return typeof(Outro);
			}
			
			// If the timer ends
			if(customerObj.readingMenuTime <= 0)
			{		
				return typeof(Waiting);
			}
			
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
			// Signals the tutorial, then creates the order balloon, re-arms the patience flag and
			// sets hasOrdered so Waiting does not return here.
			NormalCustomer customerObj = obj as NormalCustomer;
			
			if(customerObj.isTutorial)
			{
				SingletonMonoBehaviour<TutorialController>.Instance.customerHasOrdered = true;
			}
			
			// Create order baloon
			customerObj.CreateOrderIndicator();
			
			// Resume patience timer
			customerObj.patienceTimerIsRunning = true;
			
			// Mark this customer has ordered
			customerObj.hasOrdered = true;
        }
    }
	
	public class Done : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            NormalCustomer ncObj = obj as NormalCustomer;
			
			// Start the done animation
            ncObj.GetComponent<tk2dAnimatedSprite>().Play("done");
			
			// Do something when the eating animation is done
			ncObj.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = ncObj.DoneCompleteDelegate;
			
			ncObj.ramen.transform.position = new Vector3(ncObj.transform.position.x, ncObj.transform.position.y - 80, ncObj.transform.position.z - 100);
			ncObj.ramen.GetComponent<Bowl>().isFinished = true;
			
			ncObj.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			
			// In the tutorial, the bowl's collider is off while the done clip plays; Outro turns
			// it back on.
			if(ncObj.isTutorial)
			{
				ncObj.ramen.collider.enabled = false;
			}
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
			NormalCustomer customerObj = obj as NormalCustomer;
			
			customerObj.CheckDrink();

            // If the eating animation ended
            if(customerObj.hasFinishedEatingAnimation)
            {
				// The smash check waits until the clip has completed.
				if(customerObj.isSmashedBySumo)
				{
					return typeof(Outro);
				}
				
				// The drink order is tested as an object reference, not by its active flag. If the
				// object exists, the customer returns to Waiting with patience re-armed, and
				// Waiting's hasDoneEating check decides whether it leaves.
				if(customerObj.hasDoneEating && !customerObj.orderDrink)
				{
					return typeof(Outro);
				}
				else
				{					
	                // Resume patience
	                customerObj.patienceTimerIsRunning = true;
					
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
            NormalCustomer ncObj = obj as NormalCustomer;
			
			// Disabling the collider stops any further hand-over during the fade.
			ncObj.collider.enabled = false;
						
			// Animate the sprite
			if(ncObj.currPatienceTime > 0)
			{
				ncObj.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
			}
			
			// A smash overrides what came before: multiplier 0 and the angry pose replace the
			// idle_normal just played.
			if(ncObj.isSmashedBySumo)
			{
				ncObj.earningMultiplier = 0;
				
				ncObj.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");
			}
			
			if(ncObj.isTutorial)
			{
				// Restores the bowl collider that Done disabled for the tutorial.
				ncObj.ramen.collider.enabled = true;
			}
			
            // Fades from 1 to 0 in 0.5 s, then calls DestroyThis.
            iTween.ValueTo(ncObj.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "onupdate", "Fading", "onComplete", "DestroyThis"));
			
			ncObj.isFadingOut = true;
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
