/*
 * Builds a row of seat objects when the level loads, keeps a shuffled list of free seat indices,
 * and on a timer seats customers taken from the current level's arrival list. EventsManager drives
 * it: start-spawn launches the timer coroutine, closing-time pauses it, and bowl and customer
 * removal events count down each seat's occupancy until FreeSeat returns the seat to the free
 * list, which can resume a paused timer. In a level's list, code 0 means a random ordinary
 * customer with a chance of an unlocked special one, and codes 11 and 13 need two and three
 * adjacent free seats. Seat indices in emptySeatList and customerSeats are 0-based, while the seat
 * numbers given to seats and controllers are 1-based.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomerSpawner : MonoBehaviour {
	//DATA FOR CUSTOMERS
	public const int NUMCHAPTERS = 7;
	/// <summary>
	/// Sizes customerList, so levelIndex must be below 70.
	/// </summary>
	public const int NUMLEVELS = 70;
	/// <summary>
	/// Indexed by LevelData chapter; gives the number of seats built and the size of a fully empty
	/// free list.
	/// </summary>
	public int[] maxCustomersOnScreen;
	/// <summary>
	/// Indexed by chapter; applied to x and y of every spawned customer, so crowded chapters show
	/// smaller figures.
	/// </summary>
	public float[] customerScale;
	/// <summary>
	/// One arrival sequence per level, indexed by levelIndex; each entry is a code into
	/// customerNames, read in order through customerOrder.
	/// </summary>
	public int[][] customerList;
	public GameObject[] customerSeats;
	public float minSpawnRate = 1f;
	public float maxSpawnRate = 2f;
	/// <summary>
	/// Holds 0-based indices of free seats in random order; a normal spawn takes element 0, so the
	/// shuffle makes the seat choice random.
	/// </summary>
	public List<int> emptySeatList;
	/// <summary>
	/// Time of the last spawn attempt; the timer spawns once more than spawnRate seconds have
	/// passed since it.
	/// </summary>
	private float lastCustomerSpawn;
	private float spawnRate;
	private bool spawnTimerIsRunning;
	/// <summary>
	/// Each of these three flags is set once its special customer is picked and is never cleared
	/// here, so each can arrive at most once per spawner lifetime.
	/// </summary>
	private bool sisHasArrived;
	private bool johnHasArrived;
	private bool marioHasArrived;
	/// <summary>
	/// Position of the next entry to read in the level's arrival list.
	/// </summary>
	private int customerOrder;
	private int levelIndex;
	/// <summary>
	/// Assigned only in OnStartSpawn; FreeSeat, onSpawnCustomer and OnClosingTime pause or resume
	/// through this handle.
	/// </summary>
	private CoroutineBase spawnCoroutine;
	
	/// <summary>
	/// Indexed by customer code; each name is also a prefab name under Resources/Customers.
	/// </summary>
	public string[] customerNames;
	
	/// <summary>
	/// Subscribes to the five game events; OnDisable removes the same five so no handler runs on a
	/// disabled spawner.
	/// </summary>
	void OnEnable() {
		Debug.Log("Enabling..");
		EventsManager.onStartSpawnE += OnStartSpawn;
		EventsManager.onClosingTimeE += OnClosingTime;
		EventsManager.onTutorialStartE += OnSpawnTutorialCustomer;
		EventsManager.onRemoveBowlE += OnRemoveBowl;
		EventsManager.onRemoveCustomerE += OnRemoveCustomer;
	}
	
	void OnDisable() {
		// The coroutine tests this flag at the top of its loop, so clearing it ends the loop after
		// the current wait without another spawn.
		spawnTimerIsRunning = false;
		EventsManager.onStartSpawnE -= OnStartSpawn;
		EventsManager.onClosingTimeE -= OnClosingTime;
		EventsManager.onTutorialStartE -= OnSpawnTutorialCustomer;
		EventsManager.onRemoveBowlE -= OnRemoveBowl;
		EventsManager.onRemoveCustomerE -= OnRemoveCustomer;
		Debug.Log("Disabling..");
	}
	
	/// <summary>
	/// InitArrays must run before SetupCustomerSeats and the free-list loop, since both read
	/// maxCustomersOnScreen.
	/// </summary>
	void Start() {
		InitArrays();
		SetupCustomerSeats();
		levelIndex = LevelData.Instance.levelIndex;
		emptySeatList = new List<int>();
		// Fills the free list with every seat index, e.g. 0, 1, 2 for the three seats of chapter
		// 0.
		for (int i = 0; i < maxCustomersOnScreen[LevelData.Instance.chapter]; i ++) {
			emptySeatList.Add (i);
		}
		emptySeatList.Shuffle<int>();
		// Backdates the last spawn so an early timer check can spawn; OnStartSpawn sets this again
		// before the timer begins.
		lastCustomerSpawn = Time.time - spawnRate - 1;
		spawnRate = GetSpawnRate();
	}
	
	// List of levels
	void InitArrays() {
		// Seats per chapter; chapter 0 gets 3, chapters 3 to 6 get 6.
		maxCustomersOnScreen = new int[] {
			3,
			4,
			5,
			6,
			6,
			6,
			6
		};
		
		// Scale falls as the seat count rises, from 1 at three seats to 0.8 at six.
		customerScale = new float[] {
			1f,
			0.95f,
			0.90f,
			0.85f,
			0.80f,
			0.80f,
			0.80f
		};
		
		
		// 1 DAY 
		customerList = new int[NUMLEVELS][];
		// Levels 1 to 7 hold two zero entries, so every arrival there goes through the random
		// pick.
		customerList[0] = new int[2];
		// 2
		customerList[1] = new int[2];
		// 3
		customerList[2] = new int[2];
		// 4
		customerList[3] = new int[2];
		// 5
		customerList[4] = new int[2];
		// 6
		customerList[5] = new int[2];
		// 7
		customerList[6] = new int[2];
		
		//8
		customerList[7] = new int[] {
			0, 0, 0, 10, 0, 0, 0, 
			10		
		};
		//9
		customerList[8] = new int[] {
			0, 0, 0, 0, 0, 0, 10, 
			0, 0, 10, 0, 0, 10
		};
		//10
		customerList[9] = new int[] {
			0, 0, 10, 0, 0, 0, 10, 0, 0, 10, 0, 0, 0, 0, 10, 
			0
		};
		//11
		customerList[10] = new int[] {
			0, 0, 0, 0, 0, 10, 0, 0, 0, 0, 
			10
		};
		//12
		customerList[11] = new int[] {
			0, 0, 10, 0, 0, 0, 10, 0, 0, 0, 10
		};
		//13
		customerList[12] = new int[] {
			10, 0, 0, 0, 10, 0, 0, 0, 10, 0, 0, 0, 
			10
		};
		//14
		customerList[13] = new int[] {
			0, 0, 0, 10, 15, 0, 0, 15, 10,
			0, 0, 10, 0
		};
		//15
		customerList[14] = new int[] {
			0, 0, 0, 15, 0, 0, 15, 0, 15, 
			0, 0, 10, 0, 0
		};
		//16
		customerList[15] = new int[] {
			0, 0, 0, 10, 15, 0, 0, 0, 0,
			15, 0, 0, 10
		};
		//17
		customerList[16] = new int[] {
			0, 0, 0, 0, 0, 15, 0, 0, 10,
			0, 15, 10, 0 
		};
		//18
		customerList[17] = new int[] {
			15, 10, 0, 0, 0, 15, 0, 0, 15, 
			0, 10, 0, 0, 15, 0, 0
		};
		//19
		customerList[18] = new int[] {
			0, 0, 10, 0, 0, 15, 0, 0, 15, 
			0, 10, 0, 0, 0, 15, 0, 0, 15, 10
		};
		//20
		customerList[19] = new int[] {
			0, 0, 0, 0, 15, 0, 15, 0, 15, 
			10, 0, 0, 15, 0, 0, 0, 15
		};
		//21
		customerList[20] = new int[] {
			0, 0, 0, 0, 15, 0, 10, 0, 0, 
			0, 0, 10, 0
		};
		//22
		customerList[21] = new int[] {
			0, 0, 15, 0, 10, 15, 9, 0, 15, 
			10, 0, 0, 9, 10
		};
		//23
		customerList[22] = new int[] {
			10, 10, 10, 10, 0, 0, 10, 0, 0,
			0, 15, 0, 0, 15, 0, 0, 0
		};
		//24
		customerList[23] = new int[] {
			9, 0, 9, 0, 0, 0, 15, 9, 0,
			0, 0, 10, 0, 0
		};
		//25
		customerList[24] = new int[] {
			0, 0, 0, 15, 0, 10, 0, 9, 0, 
			0, 9, 0, 0, 9
		};
		//26
		customerList[25] = new int[] {
			0, 0, 10, 0, 0, 15, 0, 0, 9, 
			0, 9, 0, 0, 9
		};
		//27
		customerList[26] = new int[] {
			0, 0, 0, 9, 0, 0, 10, 15, 0, 
			0, 0, 9, 9, 0, 15
		};
		//28
		customerList[27] = new int[] {
			9, 0, 0, 9, 0, 0, 15, 10, 9, 
			0, 0, 9, 0, 0, 10, 0
		};
		//29
		customerList[28] = new int[] {
			0, 0, 0, 0, 9, 10, 15, 9, 0, 
			0, 9, 0, 0, 10, 0, 15, 9
		};
		//30
		customerList[29] = new int[] {
			9, 0, 0, 9, 0, 0, 9, 0, 0,
			9, 8, 0, 0, 10, 0, 15, 10
		};
		//31
		customerList[30] = new int[] {
			0, 0, 0, 0, 0, 0, 10, 0, 0, 
			0, 9, 0, 0, 0, 15
		};
		//32
		customerList[31] = new int[] {
			0, 0, 0, 9, 0, 0, 15, 0, 0, 
			10, 0, 0, 10, 0, 9
		};
		//33
		customerList[32] = new int[] {
			0, 0, 0, 15, 0, 0, 0, 15, 9, 
			0, 0, 0, 10, 0, 0
		};
		//34
		customerList[33] = new int[] {
			0, 0, 0, 11, 0, 0, 10, 0, 0, 
			15, 0, 0, 10, 0
		};
		//35
		customerList[34] = new int[] {
			0, 11, 0, 0, 11, 0, 0, 0, 0, 
			15, 9, 0, 0, 10, 0
		};
		//36
		customerList[35] = new int[] {
			0, 0, 0, 11, 10, 0, 0, 0, 9, 
			0, 0, 9, 0, 0, 10
		};
		//37
		customerList[36] = new int[] {
			0, 11, 0, 0, 0, 11, 0, 10, 0, 
			0, 15, 0, 0, 0, 9
		};
		//38
		customerList[37] = new int[] {
			0, 0, 11, 0, 0, 11, 0, 0, 9,
			15, 11, 0, 0, 0, 11
		};
		//39
		customerList[38] = new int[] {
			0, 11, 0, 0, 10, 11, 0, 0, 0,
			0, 11, 0, 15, 0, 11
		};
		//40
		customerList[39] = new int[] {
			11, 0, 11, 0, 11, 0, 10, 11, 0, 
			11, 0, 0
		};
		//41
		customerList[40] = new int[] {
			13, 0, 15, 0, 0, 13, 0, 0, 0,
			10, 0, 0, 0, 15, 0, 0
		};
		//42
		customerList[41] = new int[] {
			0, 0, 13, 10, 0, 0, 15, 9, 0,
			13, 9, 0, 0, 0
		};
		//43
		customerList[42] = new int[] {
			0, 0, 10, 0, 0, 13, 15, 0, 0,
			13, 0, 0, 0
		};
		//44
		customerList[43] = new int[] {
			13, 0, 0, 10, 0, 15, 0, 13, 9, 
			0, 11, 0, 0, 0
		};
		//45
		customerList[44] = new int[] {
			0, 0, 13, 15, 0, 11, 0, 10, 13,
			0, 15, 0, 0
		};
		//46
		customerList[45] = new int[] {
			9, 0, 11, 0, 13, 9, 0, 15, 0, 
			13, 0, 0, 9, 0
		};
		//47
		customerList[46] = new int[] {
			11, 0, 0, 13, 0, 11, 15, 0, 13, 
			0, 0, 0, 0, 0, 13
		};
		//48
		customerList[47] = new int[] {
			0, 0, 13, 0, 0, 0, 13, 0, 15, 
			0, 9, 10, 13, 0, 0
		};
		//49
		customerList[48] = new int[] {
			0, 13, 0, 0, 0, 13, 0, 15, 0, 
			13, 11, 0, 0, 13, 10
		};
		//50
		customerList[49] = new int[] {
			13, 0, 15, 0, 13, 11, 13, 0, 0, 13, 10, 15, 9, 13
		};
		//51
		customerList[50] = new int[] {
			11, 0, 0, 0, 11, 10, 0, 0, 0, 0, 0, 15, 0, 0
		};
		//52
		customerList[51] = new int[] {
			0, 0, 11, 10, 0, 0, 9, 0, 11, 9, 0, 0, 0
		};
		//53
		customerList[52] = new int[] {
			0, 0, 10, 0, 0, 11, 15, 0, 0, 11, 0, 0, 0
		};
		//54
		customerList[53] = new int[] {
			11, 0, 0, 10, 0, 0, 11, 9, 0, 0, 0, 0, 0
		};
		//55
		customerList[54] = new int[] {
			0, 0, 11, 15, 0, 0, 0, 10, 0, 15, 0, 0
		};
		//56
		customerList[55] = new int[] {
			9, 0, 0, 0, 11, 9, 0, 0, 11, 0, 0, 9, 0
		};
		//57
		customerList[56] = new int[] {
			0, 0, 0, 11, 0, 15, 0, 11, 0, 0, 10, 0, 0, 11
		};
		//58
		customerList[57] = new int[] {
			0, 0, 11, 0, 0, 0, 11, 0, 15, 0, 9, 10, 11, 0, 0
		};
		//59
		customerList[58] = new int[] {
			0, 11, 0, 0, 0, 11, 0, 15, 0, 11, 0, 0, 0, 11, 10
		};
		//60
		customerList[59] = new int[] {
			11, 0, 0, 11, 0, 0, 11, 0, 0, 
			11, 10, 15, 9, 11
		};
		//61
		customerList[60] = new int[] {
			0, 0, 0, 15, 0, 0, 0, 0, 15, 0, 15, 0, 0
		};
		//62
		customerList[61] = new int[] {
			0, 0, 15, 0, 0, 0, 9, 0, 15, 9, 0, 0, 0
		};
		//63
		customerList[62] = new int[] {
			0, 0, 0, 0, 15, 15, 0, 0, 15, 0, 0, 0
		};
		//64
		customerList[63] = new int[] {
			15, 0, 0, 0, 0, 15, 9, 0, 0, 0, 9, 0, 0
		};
		//65
		customerList[64] = new int[] {
			11, 0, 15, 15, 0, 0, 9, 0, 0, 0, 15, 0, 15, 0, 0
		};
		//66
		customerList[65] = new int[] {
			9, 0, 0, 0, 15, 0, 0, 9, 15, 0, 0, 9, 0, 0
		};
		//67
		customerList[66] = new int[] {
			0, 0, 0, 15, 0, 0, 0, 15, 0, 0, 0, 0, 15
		};
		//68
		customerList[67] = new int[] {
			0, 0, 15, 0, 0, 9, 0, 15, 0, 15, 0, 9, 0, 15, 0, 0
		};
		//69
		customerList[68] = new int[] {
			0, 15, 0, 0, 0, 9, 15, 0, 15, 0, 15, 0, 10, 0, 15, 0
		};
		//70
		customerList[69] = new int[] {
			15, 0, 0, 0, 9, 0, 15, 0, 0, 15, 0, 15, 9, 9, 15, 0, 15
		};
		
		// Codes 0 to 5 are the random ordinary pick, 6 to 8 the one-time specials, 11 takes two
		// seats, 13 brings two code-14 companions, and 12 replaces arrivals near closing.
		customerNames = new string[16];
		customerNames[0] = "Woman";
		customerNames[1] = "Girl";
		customerNames[2] = "Boy";
		customerNames[3] = "Grampa";
		customerNames[4] = "Granma";
		customerNames[5] = "Man";
		customerNames[6] = "Mario";
		customerNames[7] = "John";
		customerNames[8] = "Sis";
		customerNames[9] = "Yakuza";
		customerNames[10] = "Monk";
		customerNames[11] = "Sumo";
		customerNames[12] = "Ghost";
		customerNames[13] = "Idol";
		customerNames[14] = "Bodyguard";
		customerNames[15] = "Tourist";
	}
	
	/// <summary>
	/// Spaces the chapter's seats evenly between x = -400 and x = 400, leaving one gap at each end.
	/// </summary>
	void SetupCustomerSeats() {
		int numSeats = maxCustomersOnScreen[LevelData.Instance.chapter];
		customerSeats = new GameObject[numSeats];
		
		float startX = -400;
		float endX = 400;
		float yPos = 135f;
		float zPos = 65;
		// Example: 3 seats give 800 / 4 = 200, placing seats at x = -200, 0 and 200.
		float incrementX = (endX - startX) / (numSeats+1);
		
		Debug.Log(incrementX);
		
		GameObject seat;
		GameObject prefab = Resources.Load("Customers/Customer") as GameObject;
		for (int i = 0; i < numSeats; i ++) {
			Vector3 pos = new Vector3(startX + incrementX * (i+1), yPos, zPos);
			seat = Instantiate(prefab, pos, base.gameObject.transform.rotation) as GameObject;
			seat.transform.parent = this.gameObject.transform;
			// Seat numbers are 1-based; the removal events pass this number back, and handlers
			// subtract 1 to index customerSeats.
			seat.GetComponent<CustomerSeat>().seatNumber = i+1;
			
			customerSeats[i] = seat;
		}
	}
	
	/// <summary>
	/// seatNumber is 1-based. A seat is freed only when both its bowl count and customer count
	/// reach zero, so either removal event may come last.
	/// </summary>
	void OnRemoveBowl(int seatNumber) {
		customerSeats[seatNumber-1].GetComponent<CustomerSeat>().bowlInSeat --;
		
		Debug.Log("BOWL REMOVED");
		if (customerSeats[seatNumber-1].GetComponent<CustomerSeat>().bowlInSeat == 0 
			&& customerSeats[seatNumber-1].GetComponent<CustomerSeat>().customerInSeat == 0){
			FreeSeat(seatNumber);
		}
	}
	
	/// <summary>
	/// Mirrors OnRemoveBowl for the customer count; whichever event brings both counts to zero
	/// frees the seat.
	/// </summary>
	void OnRemoveCustomer(int seatNumber) {
		customerSeats[seatNumber-1].GetComponent<CustomerSeat>().customerInSeat --;
		if (customerSeats[seatNumber-1].GetComponent<CustomerSeat>().bowlInSeat == 0 
			&& customerSeats[seatNumber-1].GetComponent<CustomerSeat>().customerInSeat == 0){
			FreeSeat(seatNumber);
		}
	}
	
	/// <summary>
	/// Takes a 1-based seat number. In a tutorial nothing returns to the free list, and the
	/// Contains check stops a seat from being listed twice.
	/// </summary>
	void FreeSeat(int freeSeat) {
		if (!LevelController.Instance.isTutorial && !emptySeatList.Contains(freeSeat - 1) ) {
			Debug.Log ("Freeing seat " + freeSeat);
			emptySeatList.Add (freeSeat - 1);
			// Reshuffling keeps element 0, the next seat taken, random after the new index is
			// appended.
			emptySeatList.Shuffle<int > ();
			// A timer paused for lack of room restarts here unless closing; resetting
			// lastCustomerSpawn makes the next arrival wait a full spawnRate.
			if (spawnCoroutine.isPaused && !LevelController.Instance.isClosing) {
				lastCustomerSpawn = Time.time;
				spawnCoroutine.Resume();
			}
			
			// The restaurant counts as empty only when every seat index is back in the list, e.g.
			// all 3 in chapter 0.
			if (emptySeatList.Count == maxCustomersOnScreen[LevelData.Instance.chapter]) {
				LevelController.Instance.restaurantIsEmpty = true;
			} else {
				LevelController.Instance.restaurantIsEmpty = false;
			}
		}
		
	}
	
	/// <summary>
	/// Backdates the last spawn by the old rate plus one second before drawing a new rate; with
	/// default bounds of 1 to 2 that gap is at least 2 seconds, so the first spawn comes at or near
	/// the first check.
	/// </summary>
	void OnStartSpawn() {
		lastCustomerSpawn = Time.time - spawnRate - 1;
		spawnRate = GetSpawnRate();
		spawnCoroutine = CoroutineManager.StartCoroutine(StartCustomerSpawnTimer());
	}
	
	/// <summary>
	/// Places a fixed code-1 customer at seat index 1, shown as seat number 2, without touching the
	/// free list or occupancy counts.
	/// </summary>
	void OnSpawnTutorialCustomer () {
		AudioController.Play ("customer_in");
		float scale = customerScale[LevelData.Instance.chapter];
		int customerNum = 1;
		string customerName = customerNames[customerNum];
		GameObject prefab = Resources.Load ("Customers/" + customerName) as GameObject;
		string gender = "F";
		int seatNum = 1;
		Vector3 pos = new Vector3(customerSeats[seatNum].transform.position.x, customerSeats[seatNum].transform.position.y, 400);
		GameObject customer = Instantiate(prefab, pos, customerSeats[seatNum].transform.rotation) as GameObject;
			customer.transform.localScale = new Vector3(scale, scale, 1);

			customer.GetComponent<CustomerController>().customerCode = customerNum;
			customer.GetComponent<CustomerController>().customerGender = gender;
			customer.GetComponent<CustomerController>().theSeat = customerSeats[seatNum];

			// The sprite starts with alpha 0, fully transparent.
			customer.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
		customer.GetComponent<CustomerController>().seatNumber = seatNum+1;
		customer.GetComponent<CustomerController>().isTutorial = true;
	}
	//SPAWNS A CUSTOMER
	void onSpawnCustomer() {
		// Runs once per timer tick that finds spawnRate elapsed, and from OnClosingTime. It may
		// spawn nothing if the needed seats are missing, leaving customerOrder unchanged so the
		// same entry is tried again.
		float scale = customerScale[LevelData.Instance.chapter];
		int customerNum;
		int firstSeat = 100;
		int secondSeat =100;
		// customerOrder stays below the list length because it is reset at the last entry before
		// being advanced.
		customerNum = customerList[levelIndex][customerOrder];
		if (customerNum == 0) {
			// The integer overload of Random.Range excludes its maximum, giving an ordinary code
			// from 0 to 5.
			customerNum = Random.Range(0, 6);
			
			//20% of normal customer being VIP
			int vipRoll = Random.Range(0, 5);
			if (vipRoll == 1) {
				// Collects specials that are unlocked in GameData and have not yet come; if none
				// qualify, the ordinary pick stands.
				List<int> hasNotArrived = new List<int>();
				if (GameData.Instance.marioHasUnlocked && !marioHasArrived) hasNotArrived.Add(6);
				if (GameData.Instance.johnHasUnlocked && !johnHasArrived) hasNotArrived.Add(7);
				if (GameData.Instance.sisHasUnlocked && !sisHasArrived) hasNotArrived.Add(8);
					
				if (hasNotArrived.Count != 0) {
					hasNotArrived.Shuffle();
					customerNum = hasNotArrived[0];
					switch (customerNum) {
					case 6: marioHasArrived = true; break;
					case 7: johnHasArrived = true; break;
					case 8: sisHasArrived = true; break;
					}
				}
			}
		}	
			// When the last entry is read, customerOrder resets to 0 and the seating step then
			// raises it to 1. Example: with 8 entries, reading entry 7 makes the next arrival read
			// entry 1.
			if (customerOrder + 1 == customerList[levelIndex].Length) {
				customerOrder = 0;
			}
			
			//CUSTOMERS BEFORE CLOSING
			if (LevelController.Instance.isClosing && LevelData.Instance.chapter > 1 && !LevelData.Instance.isCompetition) {
				customerNum = 12;
			}
			
			string customerName = customerNames[customerNum];
			// Chapter 5 swaps in different prefabs for codes 1, 2 and 11, and chapter 6 does so
			// for code 9; the code itself stays the same.
			if (LevelData.Instance.chapter == 5) {
				if (customerNum == 1 || customerNum == 2) {
					customerName += "SG";
				} else if (customerNum == 11) {
					customerName = "Chong";
				}
			}
			
			if (LevelData.Instance.chapter == 6) {
				if (customerNum == 9) {
					customerName = "Hobo";
				}
			}
			GameObject prefab = Resources.Load ("Customers/" + customerName) as GameObject;
			
			// Gender per code; it is stored on the customer controller with the code.
			string gender = string.Empty;
			switch (customerNum) {
			case 0: gender = "F"; break;
			case 1: gender = "F"; break;
			case 2: gender = "M"; break;
			case 3: gender = "M"; break;
			case 4: gender = "F"; break;
			case 5: gender = "M"; break;
			case 6: gender = "M"; break;
			case 7: gender = "M"; break;
			case 8: gender = "F"; break;
			case 9: gender = "M"; break;
			case 10: gender = "M"; break;
			case 11: gender = "F"; break;
			case 12: gender = "F"; break;
			case 13: gender = "F"; break;
			case 14: gender = "M"; break;
			case 15: gender = "M"; break;
			}
			
			// With no free seat nothing spawns and spawnRate is not redrawn.
			if (emptySeatList.Count != 0) {
				// First element of the shuffled list, so a random free seat.
				int seatNum = emptySeatList[0];
				if (customerNum == 11) {
					// seatNum does not change inside this loop until a match is found, so every
					// pass tests the same two neighbours and only the first pass can set
					// firstSeat.
					for (int i = 0; i < emptySeatList.Count; i ++) {
						if (firstSeat == 100 && emptySeatList.Contains(seatNum +1)) {
							firstSeat = seatNum + 1;
						}
						else if (firstSeat == 100 && emptySeatList.Contains(seatNum -1)) {
							// Postfix decrement: firstSeat takes the old seatNum and seatNum moves
							// left. Example: seatNum 3 with seat 4 taken and seat 2 free gives
							// seats 2 and 3.
							firstSeat = seatNum--; // the left one becomes his first seat
						}
					}
					// Without a free neighbour no code-11 customer is seated and customerOrder
					// stays put, so the next tick retries the same entry.
					if (firstSeat < 100) {
						AudioController.Play ("customer_in");
						LevelController.Instance.restaurantIsEmpty = false;
						Debug.Log ("seat number " + seatNum);
						Debug.Log ("second seat" + firstSeat);
						// Placed midway between the two seats; seatNumber and secondSeat hold both
						// seats as 1-based numbers.
						Vector3 pos = new Vector3((customerSeats[seatNum].transform.position.x + customerSeats[firstSeat].transform.position.x)/2, customerSeats[seatNum].transform.position.y, 400);
						GameObject sumo = Instantiate(prefab, pos, customerSeats[seatNum].transform.rotation) as GameObject;
							sumo.transform.localScale = new Vector3(scale, scale, 1);

							sumo.GetComponent<CustomerController>().customerCode = customerNum;
							sumo.GetComponent<CustomerController>().customerGender = gender;
							sumo.GetComponent<CustomerController>().theSeat = customerSeats[seatNum];
							sumo.GetComponent<CustomerController>().extraSumoSeat = customerSeats[firstSeat];

							sumo.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
						sumo.GetComponent<CustomerController>().seatNumber = seatNum+1;
						sumo.GetComponent<CustomerController>().secondSeat = firstSeat+1;
						// Both seats are marked occupied and leave the free list, so each must
						// later be freed through its own removal events.
						customerSeats[seatNum].GetComponent<CustomerSeat>().customerInSeat = 1;
						customerSeats[firstSeat].GetComponent<CustomerSeat>().customerInSeat = 1;
						emptySeatList.Remove(seatNum);
						emptySeatList.Remove(firstSeat);
						customerOrder++;
					}	
				} else if (customerNum == 13) {				
					// Looks for three free seats in a row centred on i. Index 6 is never in the
					// free list, which has at most six seats, 0 to 5, so reaching i == 6 means no
					// block was found and the timer pauses until FreeSeat resumes it.
					for (int i = 0; i < 7; i ++) {
						// The centre found here replaces the shuffled pick, so the lowest usable
						// block wins. Example: free seats 0 to 4 put the idol at 1 and companions
						// at 2 and 0.
						if (emptySeatList.Contains(i) && emptySeatList.Contains (i + 1) && emptySeatList.Contains (i-1) && firstSeat == 100 && secondSeat == 100) {
							seatNum = i;
							firstSeat = seatNum + 1;
							secondSeat = seatNum - 1;
							break;
						} else {
							if (i == 6) spawnCoroutine.Pause();
						}
					}
					if (firstSeat < 100 && secondSeat < 100) {
						AudioController.Play ("customer_in");
						LevelController.Instance.restaurantIsEmpty = false;
						Vector3 pos = new Vector3(customerSeats[seatNum].transform.position.x, customerSeats[seatNum].transform.position.y, 400);
						GameObject idol = Instantiate(prefab, pos, customerSeats[seatNum].transform.rotation) as GameObject;
						idol.transform.localScale = new Vector3(scale, scale, 1);

						idol.GetComponent<CustomerController>().customerCode = customerNum;
						idol.GetComponent<CustomerController>().customerGender = gender;
						idol.GetComponent<CustomerController>().theSeat = customerSeats[seatNum];

						idol.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
						idol.GetComponent<CustomerController>().seatNumber = seatNum+1;
						customerSeats[seatNum].GetComponent<CustomerSeat>().customerInSeat = 1;
						emptySeatList.Remove(seatNum);
						// The whole group advances customerOrder once, since the companions are
						// not list entries.
						customerOrder++;
						
						// Both bodyguards are given code 14's gender, not the idol's.
						customerNum = 14;
						gender = "M";
						prefab = Resources.Load ("Customers/Bodyguard") as GameObject;
						pos = new Vector3(customerSeats[firstSeat].transform.position.x, customerSeats[firstSeat].transform.position.y, 400);
						GameObject bodyguard1 = Instantiate(prefab, pos, customerSeats[firstSeat].transform.rotation) as GameObject;
						bodyguard1.transform.localScale = new Vector3(scale, scale, 1);

						bodyguard1.GetComponent<CustomerController>().customerCode = customerNum;
						bodyguard1.GetComponent<CustomerController>().customerGender = gender;
						bodyguard1.GetComponent<CustomerController>().theSeat = customerSeats[firstSeat];

						bodyguard1.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
						bodyguard1.GetComponent<CustomerController>().seatNumber = firstSeat+1;

						pos = new Vector3(customerSeats[secondSeat].transform.position.x, customerSeats[secondSeat].transform.position.y, 400);
						GameObject bodyguard2 = Instantiate(prefab, pos, customerSeats[secondSeat].transform.rotation) as GameObject;
						bodyguard2.transform.localScale = new Vector3(scale, scale, 1);

						bodyguard2.GetComponent<CustomerController>().customerCode = customerNum;
						bodyguard2.GetComponent<CustomerController>().customerGender = gender;
						bodyguard2.GetComponent<CustomerController>().theSeat = customerSeats[secondSeat];

						bodyguard2.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
						bodyguard2.GetComponent<CustomerController>().seatNumber = secondSeat+1;

						// The companion seats are marked occupied and removed here, after the
						// idol's own seat.
						customerSeats[firstSeat].GetComponent<CustomerSeat>().customerInSeat = 1;
						customerSeats[secondSeat].GetComponent<CustomerSeat>().customerInSeat = 1;
						emptySeatList.Remove(firstSeat);
						emptySeatList.Remove(secondSeat);

						// Idol and companions hold references to each other.
						idol.GetComponent<Idol>().bodyguard1 = bodyguard1;
						idol.GetComponent<Idol>().bodyguard2 = bodyguard2;

						bodyguard1.GetComponent<Bodyguard>().idol = idol;
						bodyguard2.GetComponent<Bodyguard>().idol = idol;
					}	
				} else {
					// Single-seat path for every other code, using the random seat from element 0.
					AudioController.Play ("customer_in");
					LevelController.Instance.restaurantIsEmpty = false;
					Vector3 pos = new Vector3(customerSeats[seatNum].transform.position.x, customerSeats[seatNum].transform.position.y, 400);
					GameObject customer = Instantiate(prefab, pos, customerSeats[seatNum].transform.rotation) as GameObject;
					customer.transform.localScale = new Vector3(scale, scale, 1);

					customer.GetComponent<CustomerController>().customerCode = customerNum;
					customer.GetComponent<CustomerController>().customerGender = gender;
					customer.GetComponent<CustomerController>().theSeat = customerSeats[seatNum];

					customer.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
					customer.GetComponent<CustomerController>().seatNumber = seatNum+1;
					// All three branches set customerInSeat to 1, so every single-seat code
					// occupies its seat the same way.
					if (customerNum == 12) {
						customerSeats[seatNum].GetComponent<CustomerSeat>().customerInSeat = 1;
					}
					else if (customerNum == 10) {
						customerSeats[seatNum].GetComponent<CustomerSeat>().customerInSeat = 1;
					} else {
						customerSeats[seatNum].GetComponent<CustomerSeat>().customerInSeat = 1;
					}
					emptySeatList.Remove(seatNum);
					customerOrder++;
				}
				// A new interval is drawn after every attempt made while the free list was
				// non-empty, seated or not.
				spawnRate = GetSpawnRate();
				Debug.Log ("Customer seat list " + emptySeatList.Count);
			}
		
		Debug.Log(LevelData.Instance.levelIndex + " " +  customerOrder);
		// Pauses when no seat is free, when one seat is free and the next entry is code 11, or
		// when fewer than three are free and the next is code 13. Example: two free seats with a
		// 13 next pauses the timer until FreeSeat resumes it.
		if (emptySeatList.Count == 0 || (emptySeatList.Count == 1 &&  customerList[LevelData.Instance.levelIndex][customerOrder] == 11) || (emptySeatList.Count < 3 && customerList[LevelData.Instance.levelIndex][customerOrder] == 13)) {
			spawnCoroutine.Pause();
		}
		
	}
	
	//CUSTOMERS SPAWNING
	IEnumerator StartCustomerSpawnTimer() {
			// Polls every half second, so spawns land on the first check past spawnRate. Example:
			// after a spawn, a 1.3 s rate is met at the 1.5 s check.
			spawnTimerIsRunning = true;

			while (spawnTimerIsRunning) {
				if ((Time.time - lastCustomerSpawn) > spawnRate) {
					Debug.Log ("Coroutine : Spawncustomer");
					onSpawnCustomer();
					// Set after every attempt, even one that seated nobody, so a retry waits
					// another full interval.
					lastCustomerSpawn = Time.time;
				}

				
				
				// Stops the timer for good once the level clock reaches 1 second or less.
				if (LevelController.Instance.gameTimeInSecond <= 1f) {
					spawnTimerIsRunning = false;
				}
				
				yield return new CoroutineManager.WaitForSeconds(0.5f);
			}
	}
	
	/// <summary>
	/// A respawn power-up takes its value off the roll. Example: a roll of 1.8 with powerupRespawn
	/// 0.5 gives 1.3; a result at or below zero lets every half-second check spawn.
	/// </summary>
	float GetSpawnRate () {
		if (LevelController.Instance.powerupRespawn > 0) {
			return Random.Range(minSpawnRate, maxSpawnRate) - LevelController.Instance.powerupRespawn;
		} else {
			return Random.Range(minSpawnRate, maxSpawnRate);
		}
	}

	/// <summary>
	/// Pauses the timer, then if exactly one customer is seated in a chapter above 1, spawns one
	/// more right away. Example: chapter 2 has 5 seats, and with 4 free totalSeated is 1. That
	/// arrival becomes code 12 if LevelController reports closing.
	/// </summary>
	void OnClosingTime () {
		spawnCoroutine.Pause();
		int totalSeated = maxCustomersOnScreen[LevelData.Instance.chapter] - emptySeatList.Count;
		if (totalSeated == 1 && LevelData.Instance.chapter > 1) {
			onSpawnCustomer();
		}
	}
}
