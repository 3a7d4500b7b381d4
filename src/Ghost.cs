/*
 * Drives a ghost customer that orders three bowls in turn, using a TFSM state machine that a
 * coroutine polls every 0.15 s. Start reads patience and sets the order count, then startFSM
 * registers the six nested states and enters Intro. The states share the customer's fields:
 * one-second timer coroutines count down patience, eating and menu-reading time, and each state
 * polls those values and flags such as hasOrdered, selected and orderAmount to pick the next
 * state. The Waiting, Eating, Done cycle repeats once per bowl until orderAmount reaches zero,
 * then Outro fades the ghost out and DestroyThis frees its seat.
 */
using System;
using System.Collections;
using UnityEngine;

public class Ghost : CustomerController, ITFSMClient
{
	#region Private Variables
	/// <summary>
	/// Handle of the patience countdown started on each entry into Waiting; Menu pauses it while
	/// the menu is read.
	/// </summary>
	private CoroutineBase patienceCoroutine;

	private string collidingBowlSize;
	/// <summary>
	/// Sprite of the current order balloon, fetched again on every Waiting tick because the balloon
	/// object is destroyed and recreated between bowls.
	/// </summary>
	private tk2dSprite baloonSprite;
	#endregion

	#region TFSM
	/// <summary>
	/// Storage behind the ITFSMClient properties; TFSM reads and writes them, and this class only
	/// touches them through those properties.
	/// </summary>
	private TFSMState currentState;
	private TFSMState previousState;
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
	/// Animation-complete callback that Done attaches to its clip; Done polls
	/// hasFinishedEatingAnimation to leave. hasDoneEating becomes true only after the last bowl,
	/// once Eating has counted orderAmount down to zero.
	/// </summary>
	private void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		hasFinishedEatingAnimation = true;
		if (orderAmount == 0)
		{
			hasDoneEating = true;
		}
	}
	#endregion

	private void Start()
	{
		customerSprite = gameObject.GetComponent<tk2dSprite>();

		// Patience is looked up per customer type; currPatienceTime is the live value the timer
		// drains, while patienceTime stays fixed as the reference for the mood bands.
		patienceTime = SingletonMonoBehaviour<CustomerData>.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;

		// Three bowls in total; Eating decrements this, and Waiting, Done and the completion
		// callback compare it with zero.
		orderAmount = 3;

		// Power Up
		if (SingletonMonoBehaviour<LevelController>.Instance.powerupPatience > 0)
		{
			// The power-up adds only to currPatienceTime, so the mood bands still use the
			// unboosted patienceTime: with patienceTime 30 the ghost starts at 40 and shows
			// idle_normal until the value falls to 20.
			currPatienceTime += 10;
		}

		// The eating overlay stays hidden until Eating shows it.
		eatingOverlay.active = false;

		// Runs last because the states it starts read the patience and order values set above.
		startFSM();
    }

    #region General Methods
	private void startFSM()
	{
		//Register the states with TFSM for this ITFSMClient type (Optional)
		TFSM.Instance.RegisterState<Intro>(typeof(Ghost));
		TFSM.Instance.RegisterState<Waiting>(typeof(Ghost));
		TFSM.Instance.RegisterState<Eating>(typeof(Ghost));
		TFSM.Instance.RegisterState<Menu>(typeof(Ghost));
		TFSM.Instance.RegisterState<Done>(typeof(Ghost));
		TFSM.Instance.RegisterState<Outro>(typeof(Ghost));

		//Set the initial state for our ITFSMClient which begins the execution process. 
		TFSM.Instance.SetState(this, typeof(Intro));

		//Start our main loop
		CoroutineManager.StartCoroutine( ExecuteFSM() );
	}

	//Our main TFSM execute loop
	private IEnumerator ExecuteFSM()
	{
		// Each pass lets TFSM run the current state for this ghost; the loop repeats every 0.15 s
		// for as long as fsmIsRunning stays true.
		fsmIsRunning = true;
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			yield return new CoroutineManager.WaitForSeconds(0.15f);
		}
	}

	private IEnumerator PatienceTimer()
	{
		// Drains timeDeprecationRate once per second. Clearing patienceTimerIsRunning ends the
		// loop at its next check, which is how Eating and Menu stop it; the loop also ends once
		// currPatienceTime reaches zero or below.
		patienceTimerIsRunning = true;
		while(patienceTimerIsRunning && currPatienceTime > 0)
		{
			currPatienceTime -= timeDeprecationRate;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}

	private IEnumerator EatingTimer()
	{
		// Counts eatingTime down by one per second; Eating moves to Done when it reaches zero, and
		// Done resets it to 4 for the next bowl.
		eatingTimerIsRunning = true;
		while(eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime--;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}
	
	private IEnumerator MenuTimer()
	{
		// Counts readingMenuTime down by one per second; Menu returns to Waiting once it reaches
		// zero.
		menuTimerIsRunning = true;
		while(menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime--;
			yield return new CoroutineManager.WaitForSeconds(1.0f);
		}
	}

	private void DestroyThis()
	{
		// Invoked by name when the Outro fade completes. The reputation change uses the last
		// earningMultiplier: 0 if patience ran out, 1 if angry, 2 if bored, or the value it
		// already held if the ghost stayed in the normal band.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);

		// The balloon is a separate object, so it is destroyed along with the customer.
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
			Ghost customerController = obj as Ghost;

			// Tweens a value from 0 to 1 over 0.5 s and sends each step to this object's Fading
			// method, which fades the ghost in.
			iTween.ValueTo(customerController.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "onupdate", "Fading"));
			customerController.isFadingIn = true;
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			// Leaves Intro on the first execute; the fade tween keeps running on its own.
			return typeof(Waiting);
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			customerController.isFadingIn = false;
        }
    }
	#endregion

	#region Waiting
	public class Waiting : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			// A fresh patience coroutine starts on every entry into Waiting, including returns
			// from Menu and Done; if the returned handle reports paused, it is resumed.
			customerController.patienceCoroutine = CoroutineManager.StartCoroutine(customerController.PatienceTimer());
			if(customerController.patienceCoroutine.isPaused)
			{
				customerController.patienceCoroutine.Resume();
			}
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			if(customerController.orderBaloon)
			{
				// Fetched again on each tick because the balloon is destroyed after each bowl and
				// recreated by CreateOrderIndicator.
				customerController.baloonSprite = customerController.orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// For patienceTime 30 the bands are above 20 normal, above 10 bored, otherwise angry.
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
				// Only the bored and angry bands write the earnings multiplier; the normal band
				// leaves it unchanged.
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

			// Once a balloon is gone after ordering, the next order shows; once all three bowls
			// are counted, the customer leaves.
			if(!customerController.orderBaloon && customerController.hasOrdered && customerController.orderAmount != 0)
			{
				customerController.CreateOrderIndicator();
			}
			if(!customerController.orderBaloon && customerController.hasOrdered
				&& customerController.orderAmount == 0)
			{
				// Checked before the menu and serving checks, so a ghost that is finished leaves
				// without reacting to taps.
				return typeof(Outro);
			}
			if(customerController.hasReceivedMenu && !customerController.hasOrdered)
			{
				// Menu sets hasOrdered when it exits, so this branch fires only once.
				return typeof(Menu);
			}
			// !orderDrink uses Unity's object-to-bool conversion, so it holds only once the drink
			// object no longer exists.
			if(customerController.hasDoneEating && !customerController.orderDrink && customerController.orderAmount == 0)
			{
				return typeof(Outro);
			}
			if(customerController.lastCollidingRamen)
			{
				#region Check if the order is right
				// Serving a bowl before ordering is penalised through WrongAction and
				// OnReduceHalfHealth.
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
						// Both the recipe and the bowl size must match; selected is cleared in
						// every branch so that one tap is judged only once.
						customerController.selected = false;

						int index = customerController.ramen.GetComponent<Bowl>().recipeIndex;
						// The price comes from the revenue table, indexed by the held bowl's
						// recipe index.
						float finalPrice = SingletonMonoBehaviour<RecipeController>.Instance.ramenRevenueArray[index];
						customerController.Pay(finalPrice);

						// A MoveBy of zero distance acts as a 0.5 s delay, after which
						// PayTipsBonus is sent to this ghost with the same price.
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
					// A tap after hasDoneEating is consumed without penalty.
					customerController.selected = false;
				}
				#endregion
			}
			// CheckDrink runs on every tick of Waiting, Eating and Done.
			customerController.CheckDrink();
			
			// Patience expiry is checked last, so a correct serve on the same tick still leads to
			// Eating.
			if(customerController.currPatienceTime <= 0)
			{
				// A zero multiplier is what DestroyThis later passes to the reputation event.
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
			Ghost customerController = obj as Ghost;

			// Counts one more bowl at the seat and stops patience draining while the ghost eats.
			customerController.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			customerController.patienceTimerIsRunning = false;
			customerController.GetComponent<tk2dAnimatedSprite>().Play("eating");
			customerController.eatingOverlay.active = true;

			// Put ramen in bowl
			float bowlScale = SingletonMonoBehaviour<RecipeController>.Instance.bowlScale[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			float bowlOffsetY = SingletonMonoBehaviour<RecipeController>.Instance.bowlOffsetY[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			// Scale and vertical offset come from per-chapter tables; the bowl is placed below the
			// ghost, at the ghost's z minus 1.
			customerController.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
			customerController.ramen.transform.position = new Vector3(customerController.transform.position.x, 
				customerController.transform.position.y - bowlOffsetY, customerController.transform.position.z - 1);
			customerController.ramen.GetComponent<Bowl>().customerSeatNumber = customerController.seatNumber;
			customerController.ramen.GetComponent<Bowl>().customerSecondSeat = customerController.secondSeat;
			customerController.ramen.GetComponent<Bowl>().ramenOwner = customerController.gameObject;
			// orderAmount has not been decremented yet, so a value of 1 marks the third bowl as
			// the last one.
			if(customerController.orderAmount == 1)
			{
				customerController.ramen.GetComponent<Bowl>().isLastBowl = true;
			}

			// Others
			customerController.orderFood.active = false;

			// if done eating
			if(!customerController.orderFood.active && !(customerController.orderDrink.active))
			{
				// orderFood was just hidden, so this runs whenever the drink indicator is also
				// inactive. Removing the balloon and counting the bowl, for example 3 to 2 after
				// the first bowl, lets Waiting show the next order.
				Destroy(customerController.orderBaloon);
				
				// Counts the bowl as served; Waiting shows the next order once it is eaten.
				customerController.orderAmount--;
			}
			
			AudioController.Play("slurp_ramen");

			// EatingTimer drains eatingTime, and Execute polls it to move on to Done.
			CoroutineManager.StartCoroutine(customerController.EatingTimer());
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			customerController.CheckDrink();
			
			if(customerController.eatingTime <= 0)
			{
				return typeof(Done);
			}
			
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			// Clears the eating flags so the next bowl starts from a clean state.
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
			Ghost customerController = obj as Ghost;

			// Patience is frozen while the menu is read: the cleared flag and the paused coroutine
			// both stop the countdown.
			customerController.patienceTimerIsRunning = false;
			customerController.patienceCoroutine.Pause();

			customerController.GetComponent<tk2dAnimatedSprite>().Play("menu");

			AudioController.Play("menu_girl");

			CoroutineManager.StartCoroutine(customerController.MenuTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			// Any tap during the menu is penalised, since nothing has been ordered yet.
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
			Ghost customerController = obj as Ghost;

			// Leaving Menu places the first order: the balloon appears, patience resumes, and
			// hasOrdered stops Waiting from sending the ghost back here.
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
			Ghost customerController = obj as Ghost;

			// Resets the flags before the clip starts so that Execute waits for this clip's
			// completion callback.
			customerController.hasFinishedEatingAnimation = false;
			customerController.eatingOverlay.active = false;
			customerController.eatingTimerIsRunning = false;
			// Reset so that the next bowl's Eating again lasts four seconds of EatingTimer.
			customerController.eatingTime = 4;
			customerController.GetComponent<tk2dAnimatedSprite>().Play("done");
			customerController.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = customerController.DoneCompleteDelegate;
			// Each dirty bowl gets its own depth from the remaining count: after the first bowl
			// orderAmount is 2 and the bowl sits at z minus 102, while the last bowl sits at z
			// minus 100.
			customerController.ramen.transform.position = new Vector3(customerController.transform.position.x, 
				customerController.transform.position.y - 80, customerController.transform.position.z - 100 - customerController.orderAmount);
			// make bowl dirty
			customerController.ramen.GetComponent<Bowl>().isFinished = true;
			customerController.ramen.GetComponent<Bowl>().MakeDirtyBowl();
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			customerController.CheckDrink();

			if(customerController.hasFinishedEatingAnimation)
			{
				// With all bowls eaten and the drink gone the ghost leaves; otherwise patience is
				// re-armed and Waiting shows the next order.
				if(customerController.hasDoneEating && !customerController.orderDrink && customerController.orderAmount == 0)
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

	#region Outro (Disappear) 
	public class Outro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Ghost customerController = obj as Ghost;

			// No more collider, someone else can sit
			customerController.GetComponent<Collider>().enabled = false;

			// A ghost that still had patience switches to idle_normal for the fade instead of
			// keeping a bored or angry pose.
			if(customerController.currPatienceTime > 0)
			{
				customerController.GetComponent<tk2dAnimatedSprite>().Play("idle_normal");
			}

			// DestroyThis is called by name when the 0.5 s fade-out ends; until then Execute
			// returns null and the ghost stays in Outro.
			iTween.ValueTo(customerController.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "Fading",
				"onComplete", "DestroyThis"));
			customerController.isFadingOut = true;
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
