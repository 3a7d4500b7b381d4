/*
 * Runs a bodyguard customer through a timed state machine tied to a linked idol object. Start
 * reads patience from CustomerData by customerCode, registers six nested states, enters Intro and
 * calls TFSM.Execute every 0.15 s from a coroutine. Patience is not counted down here;
 * PatienceTimer copies the idol's value each second, and once the idol is destroyed the states
 * head for Outro. The usual path is Intro → Waiting → Menu (after a tap) → Waiting → Eating
 * (correct bowl) → Done → Waiting → Outro. Input reaches the states only through the flags that
 * CustomerController's event handlers set.
 */
using UnityEngine;
using System.Collections;

public class Bodyguard : CustomerController, ITFSMClient
{
	/// <summary>
	/// Assigned on every entry into Waiting. Menu pauses it, which works because Menu is only
	/// reachable from Waiting.
	/// </summary>
	private CoroutineBase patienceCoroutine;
	private string collidingBowlSize;
	/// <summary>
	/// Refreshed from the order balloon on each Waiting tick while the balloon exists, and only
	/// written to while it exists.
	/// </summary>
	private tk2dSprite baloonSprite;
	/// <summary>
	/// Source of this customer's patience and its exit trigger: once the idol object is destroyed,
	/// Unity's null check makes Waiting, Menu and Done go to Outro and Eating go to Done.
	/// </summary>
	public GameObject idol;
	/// <summary>
	/// Set when the ordered bowl is accepted. Once the balloon is also gone, Waiting takes its
	/// served branch and skips the mood and patience logic.
	/// </summary>
	public bool hasBeenServed;

	private TFSMState currentState;
	public TFSMState CurrentState {
		get{ return this.currentState; }
		set{ this.currentState = value; }
	}

	private TFSMState previousState;
	public TFSMState PreviousState {
		get{ return this.previousState; }
		set{ this.previousState = value; }
	}

	/// <summary>
	/// Installed by Done as the animation-complete callback. Done polls hasFinishedEatingAnimation
	/// to go back to Waiting. hasDoneEating keeps Waiting from accepting another bowl as the order.
	/// </summary>
	private void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		this.hasFinishedEatingAnimation = true;
		this.hasDoneEating = true;
	}

	private void Start() 
	{
		this.customerSprite = this.gameObject.GetComponent<tk2dSprite>();

		// customerCode is used as an index, so it must be valid for customerPatience.
		this.patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[this.customerCode];

		this.currPatienceTime = this.patienceTime;

		// The extra 10 s lasts only until PatienceTimer first runs, because that timer overwrites
		// currPatienceTime with the idol's value.
		if(SingletonMonoBehaviour<LevelController>.Instance.powerupPatience > 0)
		{
			this.currPatienceTime = this.currPatienceTime + 10f;
		}

		this.eatingOverlay.active = false;
		
		this.startFSM();
	}

    private void startFSM()
	{
		// Every type that any ExecuteStateLogic below returns is registered under the Bodyguard
		// type.
		TFSM.Instance.RegisterState<Bodyguard.Intro>(typeof(Bodyguard));
		TFSM.Instance.RegisterState<Bodyguard.Waiting>(typeof(Bodyguard));
		TFSM.Instance.RegisterState<Bodyguard.Eating>(typeof(Bodyguard));
    	TFSM.Instance.RegisterState<Bodyguard.Menu>(typeof(Bodyguard));
		TFSM.Instance.RegisterState<Bodyguard.Done>(typeof(Bodyguard));
		TFSM.Instance.RegisterState<Bodyguard.Outro>(typeof(Bodyguard));

    	TFSM.Instance.SetState(this, typeof(Bodyguard.Intro));

		CoroutineManager.StartCoroutine(this.ExecuteFSM());
	}

    /// <summary>
    /// This is the only driver of the state machine, so reactions to input can lag by up to 0.15 s.
    /// It stops once OnDisable clears fsmIsRunning.
    /// </summary>
    private IEnumerator ExecuteFSM()
    {
    	this.fsmIsRunning = true;

    	while(this.fsmIsRunning)
    	{
    		TFSM.Instance.Execute(this);
    		yield return new CoroutineManager.WaitForSeconds(0.15f);
    	}
    }

	/// <summary>
	/// Mirrors the idol's currPatienceTime once per second. It ends when the flag is cleared, the
	/// value reaches 0 or the idol is destroyed, and the last copied value stays in place.
	/// </summary>
	private IEnumerator PatienceTimer()
	{
		this.patienceTimerIsRunning = true;

		while(this.patienceTimerIsRunning && this.currPatienceTime > 0f && idol)
		{
			this.currPatienceTime = this.idol.GetComponent<Idol>().currPatienceTime;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Decrements eatingTime once a second; with the default of 5, Eating sees 0 after about five
	/// seconds. The value is never restored.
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
	/// Counts readingMenuTime down once a second; with the default of 5, Menu sends the customer
	/// back to Waiting after about five seconds.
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
	/// Called by name when Outro's fade completes. The reputation change is the current
	/// earningMultiplier: 0 if patience ran out in Waiting, otherwise 1 to 3.
	/// </summary>
	private void DestroyThis()
	{
		EventsManager.OnModifyRep(this.earningMultiplier);

		EventsManager.RemoveCustomerFromSeat(this.seatNumber);

		Destroy(this.gameObject);
		Destroy(this.orderBaloon);
	}

	public class Intro : TFSMState
    {
    	public override void PrepareToExecute(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;

    		// Drives Fading from alpha 0 to 1 over 0.5 s.
    		iTween.ValueTo
    		(
   				bodyguard.gameObject,
    			iTween.Hash 
    			(
    				"from", 0f,
    				"to", 1f,
    				"time", 0.5f,
    				"onupdate", "Fading"
    			)
    		);

    		bodyguard.isFadingIn = true;
    	}
    	
    	public override System.Type ExecuteStateLogic(ITFSMClient obj)
    	{
    		// Unconditional, so Intro hands over to Waiting on its first tick without waiting for
    		// the fade.
    		return typeof(Bodyguard.Waiting);
    	}

    	public override void ExecutionDone(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;
		
    		bodyguard.isFadingIn = false;
    	}
    	
    }
    
    public class Waiting : TFSMState
    {
    	public override void PrepareToExecute(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;

    		// A fresh timer is started on each entry, whether from Intro, Menu or Done.
    		bodyguard.patienceCoroutine = CoroutineManager.StartCoroutine(bodyguard.PatienceTimer());

    		if(bodyguard.patienceCoroutine.isPaused)
    		{
    			bodyguard.patienceCoroutine.Resume();
    		}
    	}
    	
    	public override System.Type ExecuteStateLogic(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;

	    	// Served and balloon gone: only drinks matter now. Another bowl drop is a wrong
	    	// action. The ocha drink goes to CheckDrink, and any other drink costs half health.
	    	// The customer stays until the idol leaves.
	    	if(bodyguard.hasBeenServed && !bodyguard.orderBaloon)
			{
				if(bodyguard.lastCollidingRamen && bodyguard.selected)
				{
					bodyguard.selected = false;

					bodyguard.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				
				if(bodyguard.receivedDrink)
				{
					if(bodyguard.drinkReceivedName == "ocha")
					{
						bodyguard.CheckDrink();
					}
					else
					{
						bodyguard.WrongAction();
						
						bodyguard.receivedDrink = false;
						bodyguard.drinkHighlight = false;

						EventsManager.OnReduceHalfHealth();
						
					}
				}

				if(!bodyguard.idol)
				{
					return typeof(Bodyguard.Outro);
				}
				else
				{
					return null;
				}
			}
			
			if(bodyguard.orderBaloon)
			{
				bodyguard.baloonSprite = bodyguard.orderBaloon.GetComponent<tk2dSprite>();
			}

    		// Mood comes from the remaining patience fraction. For example, with patienceTime 30:
    		// above 20 gives multiplier 3 and balloon1, above 10 gives 2 and balloon2, and 10 or
    		// below gives 1 and balloon3.
    		if(bodyguard.currPatienceTime > (bodyguard.patienceTime / 3) * 2)
			{
				bodyguard.earningMultiplier = 3;

				bodyguard.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");

				if(bodyguard.orderBaloon)
				{
					bodyguard.baloonSprite.spriteId = bodyguard.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(bodyguard.currPatienceTime > (bodyguard.patienceTime / 3) * 1)
			{
				bodyguard.earningMultiplier = 2;

				bodyguard.GetComponent<tk2dAnimatedSprite>().Play("idle_bored");

				if(bodyguard.orderBaloon)
				{
					bodyguard.baloonSprite.spriteId = bodyguard.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{	
				bodyguard.earningMultiplier = 1;

				bodyguard.GetComponent<tk2dAnimatedSprite>().Play("idle_angry");

				if(bodyguard.orderBaloon)
				{
					bodyguard.baloonSprite.spriteId = bodyguard.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}

			if(!bodyguard.idol)
			{
				return typeof(Bodyguard.Outro);
			}

			// A tap before ordering opens the menu. After Menu sets hasOrdered, this branch no
			// longer fires.
			if(bodyguard.hasReceivedMenu && !bodyguard.hasOrdered)
			{
				return typeof(Bodyguard.Menu);
			}

			// selected comes from OnFoodDragEnd. Each branch clears it so that one drop is judged
			// only once.
			if(bodyguard.lastCollidingRamen)
			{
				if(bodyguard.selected && !bodyguard.hasOrdered)
				{
					bodyguard.selected = false;

					bodyguard.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}

				else if(bodyguard.selected && bodyguard.hasOrdered && !bodyguard.hasDoneEating)
				{
					// Recipe string and bowl size must both match. The right recipe in the wrong
					// size counts as a wrong action.
					if(bodyguard.customerOrder == bodyguard.bowlOrder && bodyguard.orderBowlSize == bodyguard.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						bodyguard.selected = false;

						bodyguard.hasBeenServed = true;

						// The price is looked up through the ramen field's Bowl, not through
						// lastCollidingRamen.
						int recipeIndex = bodyguard.ramen.GetComponent<Bowl>().recipeIndex;

						float price = SingletonMonoBehaviour<RecipeController>.Instance.ramenRevenueArray[recipeIndex];

						bodyguard.Pay(price);

						// A zero-distance MoveBy works as a 0.5 s delay that then calls
						// PayTipsBonus with the base price.
						iTween.MoveBy
	    				(
	    					bodyguard.gameObject, 
	    					iTween.Hash
	    					(
	    						"x", 0f,
	    						"time", 0.5f,
	    						"oncompletetarget", bodyguard.gameObject,
	    						"oncomplete", "PayTipsBonus",
	    						"oncompleteparams", price
	    					)
	    				);
						
						return typeof(Bodyguard.Eating);
					}
					else
					{
						bodyguard.selected = false;

						bodyguard.WrongAction();

						EventsManager.OnReduceHalfHealth();
					}
				}
				else if(bodyguard.selected)
				{
					bodyguard.selected = false;
				}
			}
			
			// Drinks are judged on every unserved tick, both before and after ordering.
			bodyguard.CheckDrink();

			// Only unserved customers reach this check. A multiplier of 0 makes DestroyThis add no
			// reputation.
			if(bodyguard.currPatienceTime <= 0)
			{
				bodyguard.earningMultiplier = 0;
				bodyguard.patienceTimerIsRunning = false;

				return typeof(Bodyguard.Outro);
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
    		Bodyguard bodyguard = obj as Bodyguard;

    		bodyguard.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;

    		// Patience is frozen while eating; Done turns the flag back on.
    		bodyguard.patienceTimerIsRunning = false;

	    	bodyguard.GetComponent<tk2dAnimatedSprite>().Play("eating");

	    	bodyguard.eatingOverlay.active = true;

	    	// Both arrays are indexed by chapter and need an entry for each chapter.
	    	float bowlScale = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];

			float bowlOffsetY = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];

			bodyguard.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1f);

	    	// The z − 1 offset places the bowl just in front of the customer.
	    	bodyguard.ramen.transform.position = new Vector3(bodyguard.transform.position.x, bodyguard.transform.position.y - bowlOffsetY, bodyguard.transform.position.z - 1f);

	    	bodyguard.ramen.GetComponent<Bowl>().customerSeatNumber = bodyguard.seatNumber;

	    	bodyguard.ramen.GetComponent<Bowl>().ramenOwner = bodyguard.gameObject;

	    	bodyguard.orderFood.active = false;

	    	// If the drink is already hidden (served or never ordered), the balloon has nothing
	    	// left to show.
	    	if(!bodyguard.orderFood.active && !bodyguard.orderDrink.active)
		    {
		    	Destroy(bodyguard.orderBaloon);
		    }

	    	AudioController.Play("slurp_ramen");

		    CoroutineManager.StartCoroutine(bodyguard.EatingTimer());
		}
    	
    	public override System.Type ExecuteStateLogic(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;
    		
    		// Losing the idol during the meal still passes through Done, so the bowl is cleared
    		// before leaving.
    		if(!bodyguard.idol)
    		{
    			return typeof(Bodyguard.Done);
    		}

    		bodyguard.CheckDrink();
			
    		if(bodyguard.eatingTime <= 0)
    		{
    			return typeof(Bodyguard.Done);
    		}

    		return null;
    	}
    	
    	public override void ExecutionDone(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;
    		
    		bodyguard.eatingOverlay.active = false;
    		// Clearing the flag here makes Done wait for its own clip's callback instead of an old
    		// value.
    		bodyguard.hasFinishedEatingAnimation = false;
    		bodyguard.eatingTimerIsRunning = false;
    	}
    	
    }

    public class Menu : TFSMState
    {
    	public override void PrepareToExecute(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;
    		
    		bodyguard.patienceTimerIsRunning = false;

    		// Patience stands still while the menu is read.
    		bodyguard.patienceCoroutine.Pause();

    		bodyguard.GetComponent<tk2dAnimatedSprite>().Play("menu");

    		AudioController.Play("menu_boy");

    		CoroutineManager.StartCoroutine(bodyguard.MenuTimer());
    	}

    	public override System.Type ExecuteStateLogic(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;

			
    		if(!bodyguard.idol)
    		{
    			return typeof(Bodyguard.Outro);
    		}

    		if(bodyguard.selected && !bodyguard.hasOrdered)
    		{
    			bodyguard.selected = false;

    			bodyguard.WrongAction();
				EventsManager.OnReduceHalfHealth();
    		}

    		if(bodyguard.readingMenuTime <= 0)
    		{
    			return typeof(Bodyguard.Waiting);
    		}
    		
    		return null;
    	}
    	
    	public override void ExecutionDone(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;
    		
    		// The order is created only when reading ends. hasOrdered then stops Waiting from
    		// reopening the menu.
    		bodyguard.CreateOrderIndicator();

    		bodyguard.patienceTimerIsRunning = true;

    		bodyguard.hasOrdered = true;
    	}
    	
    }
	public class Done : TFSMState
    {  	
    	public override void PrepareToExecute(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;

	    	bodyguard.GetComponent<tk2dAnimatedSprite>().Play("done");

        	bodyguard.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(bodyguard.DoneCompleteDelegate);

			// Moves the empty bowl 80 units below the customer and 100 toward the camera, then
			// marks it finished and dirty.
			bodyguard.ramen.transform.position = new Vector3(bodyguard.transform.position.x, bodyguard.transform.position.y - 80, bodyguard.transform.position.z - 100);

			bodyguard.ramen.GetComponent<Bowl>().isFinished = true;
			bodyguard.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}
    	
    	public override System.Type ExecuteStateLogic(ITFSMClient obj)
    	{
    		Bodyguard bodyguard = obj as Bodyguard;

			if(!bodyguard.idol)
    		{
    			return typeof(Bodyguard.Outro);
    		}

    		bodyguard.CheckDrink();
    		
    		// Patience resumes only after the done clip completes.
    		if(bodyguard.hasFinishedEatingAnimation)
    		{
    			bodyguard.patienceTimerIsRunning = true;

    			return typeof(Bodyguard.Waiting);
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
    		Bodyguard bodyguard = obj as Bodyguard;
    		
    		// With the collider off, Pressed raycasts no longer hit this customer during the fade.
    		bodyguard.collider.enabled = false;

    		// A customer leaving with patience left is shown calm. One who ran out keeps its last
    		// animation.
    		if(bodyguard.currPatienceTime > 0)
    		{
    			bodyguard.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
    		}

    		// Fades alpha from 1 to 0 over 0.5 s, then calls DestroyThis by name.
    		iTween.ValueTo
    		(
   				bodyguard.gameObject,
    			iTween.Hash 
    			(
    				"from", 1f,
    				"to", 0f,
    				"time", 0.5f,
    				"onupdate", "Fading",
    				"onComplete", "DestroyThis"
    			)
    		);

    		bodyguard.isFadingOut = true;
    	}
    	
    	public override System.Type ExecuteStateLogic(ITFSMClient obj)
    	{
    		// Returns null so the customer stays in Outro until it is destroyed.
    		return null;
    	}
    	
    	public override void ExecutionDone(ITFSMClient obj)
    	{
    	}
    	
    }
}
