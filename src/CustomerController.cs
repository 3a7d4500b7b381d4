/*
 * Holds the state shared by all customers, plus the helpers that subclasses' state machines call.
 * OnEnable subscribes to gesture and drag events whose handlers only raise flags (selected,
 * receivedDrink, hasReceivedMenu); the subclasses read and clear those flags each tick.
 * CreateOrderIndicator picks a random recipe, drink and bowl size for the chapter and builds the
 * order balloon. Pay and its bonus methods pay out in steps that are chained by iTween delays.
 * CheckDrink judges a delivered drink, and WrongAction shows the failure cross.
 */
using UnityEngine;

public class CustomerController : MonoBehaviour 
{
	public GameObject crossSign;

	public float timeDeprecationRate = 1f;

	public int customerCode;

	public int orderAmount;

	public int eatingTime = 5;

	public int readingMenuTime = 5;

	public string customerGender = string.Empty;

	public float patienceTime;

	public string customerOrder;
	public string orderBowlSize;

	public int seatNumber;
	public GameObject theSeat;

	public int secondSeat = 100;
	public int thirdSeat = 100;

	public GameObject extraSumoSeat;

	protected bool fsmIsRunning;

	protected bool patienceTimerIsRunning;
	protected bool eatingTimerIsRunning;
	protected bool menuTimerIsRunning;

	public GameObject ramen;

	/// <summary>
	/// 3 means full patience. Pay picks the gold, silver or copper indicator from it, PayTipsBonus
	/// picks the tip rate, and a subclass may set it to 0 when patience runs out.
	/// </summary>
	public int earningMultiplier = 3;

	public bool highlighted;
	public bool selected;

	public bool drinkHighlight;
	public bool receivedDrink;

	public bool isTutorial;

	public string bowlOrder;
	public string drinkReceivedName;
	public int drinkReceivedCode;
	public string drinkOrderName;

	public int orderIndex;
	public int drinkIndex;

	protected bool isSmashedBySumo;

	/// <summary>
	/// Created by CreateOrderIndicator with its Food and Drink children. A hidden child means that
	/// part was delivered or never ordered.
	/// </summary>
	protected GameObject orderBaloon;

	protected GameObject orderFood;

	protected GameObject orderDrink;

	protected tk2dSprite customerSprite;

    public float currPatienceTime;

    public GameObject lastCollidingRamen;

    public GameObject eatingOverlay;
    public bool hasFinishedEatingAnimation;

    public bool isFadingIn;

    public bool isFadingOut;

    public bool hasReceivedMenu;

    public bool hasOrdered;

    public bool hasDoneEating;

    public bool hasPressed;

    public bool isNearYakuza;
	public bool isNearMonk;
	public bool isNearSumo;
	public bool isNearIdol;

	void OnEnable()
    {
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(Pressed);
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(Pressed);

		EventsManager.onFoodDragEndE += OnFoodDragEnd;
		EventsManager.onDrinkDragEndE += OnDrinkDragEnd;

        EventsManager.onSumoSmashE += OnSumoSmash;
    }
    
    /// <summary>
    /// Removing freshly created delegates works because delegate equality compares target and
    /// method. Clearing the run flags ends the FSM and timer loops at their next check.
    /// </summary>
    void OnDisable()
    {
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(Pressed);
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(Pressed);

		EventsManager.onFoodDragEndE -= OnFoodDragEnd;
		EventsManager.onDrinkDragEndE -= OnDrinkDragEnd;

        EventsManager.onSumoSmashE -= OnSumoSmash;

        this.fsmIsRunning = false;
		this.patienceTimerIsRunning = false;
		this.menuTimerIsRunning = false;
		this.eatingTimerIsRunning = false;
    }

    void OnSumoSmash()
	{
		if(isNearSumo)
		{
			this.isSmashedBySumo = true;
		}
	}

	/// <summary>
	/// highlighted is set outside this class. It turns a food drop over this customer into a
	/// pending selection for the state machine to judge.
	/// </summary>
	void OnFoodDragEnd()
	{
		if(highlighted)
		{
			selected = true;
		}
	}

	void OnDrinkDragEnd()
	{
		Debug.Log("masuk sini cuks");
		if(drinkHighlight)
		{
			receivedDrink = true;
			drinkHighlight = false;
		}
	}

	/// <summary>
	/// Only the first collider hit through the main camera counts, so any object in front blocks
	/// the tap.
	/// </summary>
	void Pressed (Vector2 pos) 
	{
		Ray i_ray = Camera.main.ScreenPointToRay(pos);

		RaycastHit i_hit;
   
		if (Physics.Raycast(i_ray, out i_hit, Mathf.Infinity))
		{
		 	if(i_hit.collider.gameObject == this.gameObject) 
			{
		  		hasReceivedMenu = true;
		 	}
		}
	}

	protected void CreateOrderIndicator()
	{		
        hasDoneEating = false;

		// For code 10, food index 0 hides the food. Random.Range(int, int) excludes its maximum,
		// so the drink index is 1–3 in chapter 0, 1–4 in chapter 1, 1–5 in chapter 2 and 1–6 after
		// that; a drink is always ordered.
		if(this.customerCode == 10)
		{
			orderIndex = 0;

			if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0)
			{
				drinkIndex = Random.Range(1, 4);
			}
			else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1)
			{
				drinkIndex = Random.Range(1, 5);
			}
			else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2)
			{
				drinkIndex = Random.Range(1, 6);
			}
			else
			{
				drinkIndex = Random.Range(1, 7);
			}
		}
		else if(customerCode == 14)
        {
           orderIndex = 18;
           drinkIndex = 1;
        }
		else
		{
			// A recipe is drawn from the chapter's available list. Drink 0 means no drink, so
			// chapter 0 yields 0–3.
			orderIndex = SingletonMonoBehaviour<RecipeController>.Instance.availableRamenArray[SingletonMonoBehaviour<LevelData>.Instance.chapter][Random.Range(0, SingletonMonoBehaviour<RecipeController>.Instance.availableRamenArray[SingletonMonoBehaviour<LevelData>.Instance.chapter].Length)];

			if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0)
			{
				drinkIndex = Random.Range(0, 4);
			}
			else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1)
			{
				drinkIndex = Random.Range(0, 5);
			}
			else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2)
			{
				drinkIndex = Random.Range(0, 6);
			}
			else
			{
				drinkIndex = Random.Range(0, 7);
			}
		}
		

		// The tutorial replaces the random picks, and below it the bowl size too, with fixed
		// indexes.
		if(isTutorial)
		{
			orderIndex = 1;
			drinkIndex = 3;
		}

    	drinkOrderName = SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[drinkIndex];

    	customerOrder = SingletonMonoBehaviour<RecipeController>.Instance.recipeArray[orderIndex];
        
        orderBowlSize = SingletonMonoBehaviour<RecipeController>.Instance.bowlSizeArray[Random.Range(0, SingletonMonoBehaviour<RecipeController>.Instance.bowlSizeArray.Length)];

        if(isTutorial)
		{
	    	orderBowlSize = SingletonMonoBehaviour<RecipeController>.Instance.bowlSizeArray[0];
	    }

        // The balloon sits 85 units above the customer and 10 toward the camera.
        Vector3 orderPos = new Vector3(transform.position.x, transform.position.y + 85f, transform.position.z - 10);

        GameObject temporaryOrderPrefab = Resources.Load("Thumb/OrderThumb") as GameObject;
        
        this.orderBaloon = Instantiate(temporaryOrderPrefab, orderPos, this.transform.rotation) as GameObject;
        
        this.orderFood = this.orderBaloon.transform.FindChild("Food").gameObject;

		this.orderDrink = this.orderBaloon.transform.FindChild("Drink").gameObject;

        tk2dSprite baloonSprite = this.orderBaloon.GetComponent<tk2dSprite>();
        // Uses the same thresholds as the subclass's mood logic, so a new balloon matches the
        // current mood.
        if(this.currPatienceTime > (patienceTime / 3) * 2)
        {
			baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon1");
		}
		else if(this.currPatienceTime > (patienceTime / 3) * 1)
    	{
    		baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon2");
    	}
    	else
    	{
			baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon3");
		}

        if(this.orderIndex == 0)
        {
        	this.orderFood.active = false;
       	}
       	else
       	{
       		// The sprite name is "ramen_" + recipe name + "_" + bowl size, and it must exist in
       		// the balloon's sprite collection.
       		string overlayOrderName = "ramen_";
        	overlayOrderName += SingletonMonoBehaviour<RecipeController>.Instance.recipeNameArray[this.orderIndex];
	       	overlayOrderName += ("_" + this.orderBowlSize);
       		this.orderFood.GetComponent<tk2dSprite>().spriteId = this.orderFood.GetComponent<tk2dSprite>().GetSpriteIdByName(overlayOrderName);
       	}

       	if(this.drinkIndex == 0)
       	{
       		this.orderDrink.active = false;
       	}
       	else
       	{
       		string overlayDrinkName = "drink_";
       		overlayDrinkName += SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[this.drinkIndex];
       		this.orderDrink.GetComponent<tk2dSprite>().spriteId = this.orderDrink.GetComponent<tk2dSprite>().GetSpriteIdByName(overlayDrinkName);
       	}
        
    }

    protected void Fading(float newAlpha)
    {
    	// Called by iTween's onupdate. The alpha is clamped to 0..1 while the tint stays white.
    	this.customerSprite.color= new Color(1f, 1f, 1f, Mathf.Clamp01(newAlpha));
    }

    /// <summary>
    /// Each call pays, doubles under coin boost, and spawns its own indicator. For example, a price
    /// of 10 with the boost adds 20 to moneyEarned and displays 20.
    /// </summary>
    protected void Pay(float price)
	{
		AudioController.Play ("money");

		if(SingletonMonoBehaviour<LevelController>.Instance.coinBoostEnabled)
		{
			price *= 2;
		}

		SingletonMonoBehaviour<LevelController>.Instance.moneyEarned += price;

	    string moneyObject;
	    // Any multiplier other than 3 or 2, including 1 and 0, gets the copper indicator.
	    if(this.earningMultiplier == 3)
	    {
	        moneyObject = "GoldGain";
	    }
	    else if(this.earningMultiplier == 2)
	    {
	        moneyObject = "SilverGain";
	    }
	    else
	    {
	        moneyObject = "CopperGain";
	    }

	    GameObject gainIndicatorPrefab = Resources.Load("UI/" + moneyObject) as GameObject;

	    Vector3 customerPos = this.gameObject.transform.position;

	    Vector3 gainIndicatorPos = new Vector3(customerPos.x, customerPos.y + 15f, customerPos.z - 20);

	    GameObject gainIndicator = Instantiate(gainIndicatorPrefab, gainIndicatorPos, this.gameObject.transform.rotation) as GameObject;

	    tk2dTextMesh amount = gainIndicator.transform.FindChild("Amount").gameObject.GetComponent<tk2dTextMesh>();
	    amount.text = price.ToString();
	    amount.Commit();
	}

	/// <summary>
	/// The tip is 50% of the base price at multiplier 3, 20% at 2 and nothing otherwise. The later
	/// bonuses use the same base price, not the tip.
	/// </summary>
	protected void PayTipsBonus(float money)
    {
		Debug.Log("paying tips");

    	if(this.earningMultiplier == 3)
    	{
    		this.Pay(money * 0.5f);
    	}
    	else if(this.earningMultiplier == 2)
    	{
    		this.Pay(money * 0.2f);
    	}

    	// The powerup bonus comes 0.3 s later. A code-15 customer's half-price bonus follows it,
    	// or follows directly when there is no powerup.
    	if(SingletonMonoBehaviour<LevelController>.Instance.powerupProfit > 0)
    	{
    		iTween.MoveBy
    		(
    			this.gameObject, 
    			iTween.Hash
    			(
    				"x", 0f,
    				"time", 0.3f,
    				"oncompletetarget",  this.gameObject,
    				"oncomplete", "PayPowerupBonus",
    				"oncompleteparams", money
    			)
    		);
    	}
    	else if(customerCode == 15)
    	{
    		iTween.MoveBy
    		(
    			this.gameObject, 
    			iTween.Hash
    			(
    				"x", 0f,
    				"time", 0.3f,
    				"oncompletetarget",  this.gameObject,
    				"oncomplete", "PayTouristBonus",
    				"oncompleteparams", money
    			)
    		);
    	}
    }

    protected void PayPowerupBonus(float money)
    {
    	this.Pay(money * SingletonMonoBehaviour<LevelController>.Instance.powerupProfit);

    	if(customerCode == 15)
    	{
    		iTween.MoveBy
    		(
    			this.gameObject, 
    			iTween.Hash
    			(
    				"x", 0f,
    				"time", 0.3f,
    				"oncompletetarget",  this.gameObject,
    				"oncomplete", "PayTouristBonus",
    				"oncompleteparams", money
    			)
    		);
    	}
    }

    protected void PayTouristBonus(float money)
    {
    	this.Pay(money / 2);
    }

	protected void CheckDrink()
	{

		// The ocha drink is checked first, so it is accepted whether or not an order exists or a
		// drink was asked for. It restores patience and the top multiplier.
		if(this.receivedDrink && this.drinkReceivedName == "ocha")
		{
			AudioController.Play("slurp_drinks");

			if(customerCode == 14)
            { 
                // Code 14 needs a Bodyguard component with a live idol on this object, and
                // restores the idol's patience instead of its own.
                GetComponent<Bodyguard>().idol.GetComponent<Idol>().currPatienceTime = GetComponent<Bodyguard>().idol.GetComponent<Idol>().patienceTime;
                GetComponent<Bodyguard>().idol.GetComponent<Idol>().earningMultiplier = 3;
                receivedDrink = false;

			    drinkHighlight = false;
                
            }
			else
			{
				this.currPatienceTime = patienceTime;
				this.earningMultiplier = 3;
                receivedDrink = false;

			    drinkHighlight = false;
			}

		}
		else if(this.receivedDrink && !this.hasOrdered)
		{
			this.WrongAction();

	    	EventsManager.OnReduceHalfHealth();
	    	
	    	receivedDrink = false;
	    	drinkHighlight = false;
		}
		else if(this.receivedDrink && (this.orderDrink == null || !this.orderDrink.active))
		{
			this.WrongAction();
			
			EventsManager.OnReduceHalfHealth();

			this.receivedDrink = false;
		}
		else if(this.receivedDrink && this.orderDrink.active && this.hasOrdered)
		{
			if(this.drinkReceivedName == this.drinkOrderName)
			{
				if(this.isTutorial)
				{
					SingletonMonoBehaviour<TutorialController>.Instance.drinkHasServed = true;
				}

				this.orderDrink.active = false;

				// Food already gone (eaten, or index 0) plus this drink means the whole order is
				// done.
				if(!this.orderFood.active && !this.orderDrink.active)
				{
					Destroy(this.orderBaloon);

					// Codes 11 and 12 order orderAmount times; their Waiting state shows the next
					// balloon once the bowl is eaten.
					if(customerCode == 11 || customerCode == 12)
					{
						orderAmount--;
					}

				}			

				AudioController.Play("slurp_drinks");

				// The drink is paid by its own index, and its tip follows after a 0.5 s MoveBy
				// delay.
				float price = SingletonMonoBehaviour<RecipeController>.Instance.drinkRevenueArray[drinkIndex];

				this.Pay(price);

	            this.receivedDrink = false;

	            iTween.MoveBy
	    		(
	    			this.gameObject, 
	    			iTween.Hash
	    			(
	    				"x", 0f,
	    				"time", 0.5f,
	    				"oncompletetarget", this.gameObject,
	    				"oncomplete", "PayTipsBonus",
	    				"oncompleteparams", price
	    			)
	    		);
			}
			else
            {
                receivedDrink = false;
				this.WrongAction();
	    		EventsManager.OnReduceHalfHealth();
			}

			receivedDrink = false;
			drinkHighlight = false;			
		}
	}

	/// <summary>
	/// Gives only the visible and audible feedback; each caller applies the health penalty itself.
	/// </summary>
	protected void WrongAction()
	{
	    GameObject crossIndicatorPrefab = Resources.Load("UI/Cross") as GameObject;
	    
	    Vector3 crossSignPos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z - 1);
	    
	    GameObject crossSign = Instantiate(crossIndicatorPrefab, crossSignPos, this.gameObject.transform.rotation) as GameObject;

		AudioController.Play("wrong_sound");
	}
}
