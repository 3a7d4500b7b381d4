/*
 * Gameplay signals are static C# events on the shared EventsManager partial class, and each signal
 * has three parts: a delegate type, a static event that holds every subscriber, and a static raise
 * method. Senders call the raise method, which checks the event for null, so a call with no
 * subscribers does nothing. Otherwise the raise method invokes each handler synchronously in
 * subscription order and passes the arguments on unchanged. Every member is static, so no
 * EventsManager instance is needed to raise or subscribe, and subscriptions persist across scene
 * loads until they are removed with -=.
 */
using UnityEngine;

public partial class EventsManager : MonoBehaviour {

	/// <summary>
	/// Delegates declared inside the class are nested types, so code outside it refers to them as
	/// EventsManager.StartGameHandler, and the same naming holds for every handler type in this
	/// class.
	/// </summary>
	public delegate void StartGameHandler();
	/// <summary>
	/// Outside this class a field-like event only allows += and -=, so other scripts cannot invoke
	/// it directly and must raise it through OnStartGame.
	/// </summary>
	public static event StartGameHandler onStartGameE;
	public static void OnStartGame() {
		// The null check lets the event be raised when nothing has subscribed yet, because
		// invoking a null delegate would throw NullReferenceException; every raise method in this
		// class repeats the pattern.
		if (onStartGameE != null) {
			// Handlers run one after another on the caller's thread, and if one throws, the
			// remaining handlers are skipped and the exception reaches the code that called
			// OnStartGame.
			onStartGameE();
		}
	}

	public delegate void StartSpawnHandler();
	public static event StartSpawnHandler onStartSpawnE;
	public static void OnStartSpawn() {
		if (onStartSpawnE != null) {
			onStartSpawnE();
		}
	}

	public delegate void ClosingTimeHandler();
	public static event ClosingTimeHandler onClosingTimeE;
	public static void OnClosingTime() {
		if (onClosingTimeE != null) {
			onClosingTimeE();
		}
	}

	public delegate void UpdateTrayOrderAmountHandler();
	public static event UpdateTrayOrderAmountHandler onUpdateTrayOrderAmountE;
	/// <summary>
	/// This raise method drops the On prefix that most others use, so search for
	/// UpdateTrayOrderAmount when tracing who sends this signal.
	/// </summary>
	public static void UpdateTrayOrderAmount() {
		if (onUpdateTrayOrderAmountE != null) {
			onUpdateTrayOrderAmountE();
		}
	}

	public delegate void ShowBowlShadowHandler();
	public static event ShowBowlShadowHandler onShowBowlShadowE;
	/// <summary>
	/// ShowBowlShadow and HideBowlShadow are independent events with no shared state, so nothing
	/// here stops two shows or two hides in a row, and senders are responsible for pairing them.
	/// </summary>
	public static void ShowBowlShadow() {
		if (onShowBowlShadowE != null) {
			onShowBowlShadowE();
		}
	}

	public delegate void HideBowlShadowHandler();
	public static event HideBowlShadowHandler onHideBowlShadowE;
	public static void HideBowlShadow() {
		if (onHideBowlShadowE != null) {
			onHideBowlShadowE();
		}
	}

// =========================================================== Sumo ====
	public delegate void OnSumoSmashHandler();
	public static event OnSumoSmashHandler onSumoSmashE;
	public static void OnSumoSmash() {
		if (onSumoSmashE != null) {
			onSumoSmashE();
		}
	}

	/// <summary>
	/// Both seat numbers are forwarded in the order given and without range checks, so handlers
	/// receive whatever values the sender passed, including two equal seats.
	/// </summary>
	public delegate void OnSumoEnterHandler(int firstSeat, int secondSeat);
	public static event OnSumoEnterHandler onSumoEnterE;
	public static void OnSumoEnter(int firstSeat, int secondSeat) {
		if (onSumoEnterE != null) {
			onSumoEnterE(firstSeat, secondSeat);
		}
	}

	public delegate void OnSumoExitHandler(int firstSeat, int secondSeat);
	public static event OnSumoExitHandler onSumoExitE;
	/// <summary>
	/// The exit signal has the same two-seat signature as the enter signal, so both can be handled
	/// by methods with one shape.
	/// </summary>
	public static void OnSumoExit(int firstSeat, int secondSeat) {
		if (onSumoExitE != null) {
			onSumoExitE(firstSeat, secondSeat);
		}
	}

// ========================================================== Yakuza ====
	public delegate void OnYakuzaEnterHandler(int seat);
	public static event OnYakuzaEnterHandler onYakuzaEnterE;
	/// <summary>
	/// The seat is passed through unchecked, so a handler that uses it as an array index has to
	/// validate the range itself.
	/// </summary>
	public static void OnYakuzaEnter(int seat) {
		if (onYakuzaEnterE != null) {
			onYakuzaEnterE(seat);
		}
	}

	public delegate void OnYakuzaExitHandler(int seat);
	public static event OnYakuzaExitHandler onYakuzaExitE;
	public static void OnYakuzaExit(int seat) {
		if (onYakuzaExitE != null) {
			onYakuzaExitE(seat);
		}
	}

// =========================================================== Monk ====
	public delegate void OnMonkEnterHandler(int seat);
	public static event OnMonkEnterHandler onMonkEnterE;
	public static void OnMonkEnter(int seat) {
		if (onMonkEnterE != null) {
			onMonkEnterE(seat);
		}
	}

	public delegate void OnMonkExitHandler(int seat);
	public static event OnMonkExitHandler onMonkExitE;
	public static void OnMonkExit(int seat) {
		if (onMonkExitE != null) {
			onMonkExitE(seat);
		}
	}

// =========================================================== Idol ===

	public delegate void OnIdolEnterHandler();
	/// <summary>
	/// Unlike the Sumo, Yakuza and Monk signals, the Idol signals carry no seat argument, so
	/// handlers learn only that the event happened.
	/// </summary>
	public static event OnIdolEnterHandler onIdolEnterE;
	public static void OnIdolEnter() {
		if (onIdolEnterE != null) {
			onIdolEnterE();
		}
	}

	public delegate void OnIdolExitHandler();
	public static event OnIdolExitHandler onIdolExitE;
	public static void OnIdolExit() {
		if (onIdolExitE != null) {
			onIdolExitE();
		}
	}

// ======================================================================
	
	public delegate void UpdateOchaHandler();
	public static event UpdateOchaHandler onUpdateOchaE;
	public static void UpdateOcha() {
		if (onUpdateOchaE != null) {
			onUpdateOchaE();
		}
	}

	public delegate void RemoveBowlHandler(int seat);
	public static event RemoveBowlHandler onRemoveBowlE;
	/// <summary>
	/// The raise method is named RemoveBowlFromSeat while the event is onRemoveBowlE, so
	/// subscribers attach to the event name and senders call the method name.
	/// </summary>
	public static void RemoveBowlFromSeat(int seatNumber) {
		if (onRemoveBowlE != null) {
			onRemoveBowlE(seatNumber);
		}
	}

	public delegate void RemoveCustomerHandler(int seat);
	public static event RemoveCustomerHandler onRemoveCustomerE;
	/// <summary>
	/// As with the bowl signal, the method name RemoveCustomerFromSeat differs from the event name
	/// onRemoveCustomerE, and the seat number is forwarded unchecked.
	/// </summary>
	public static void RemoveCustomerFromSeat(int seatNumber) {
		if (onRemoveCustomerE != null) {
			onRemoveCustomerE(seatNumber);
		}
	}

	public delegate void ReduceHalfHealthHandler();
	public static event ReduceHalfHealthHandler onReduceHalfHealthE;
	public static void OnReduceHalfHealth() {
		if (onReduceHalfHealthE != null) {
			onReduceHalfHealthE();
		}
	}

	public delegate void ModifyCustomerRepHandler(int val);
	public static event ModifyCustomerRepHandler onModifyCustomerRepE;
	/// <summary>
	/// OnModifyRep raises onModifyCustomerRepE and passes val as given, with no sign or bounds
	/// check, so OnModifyRep(-5) hands exactly -5 to every handler.
	/// </summary>
	public static void OnModifyRep(int val) {
		if (onModifyCustomerRepE != null) {
			onModifyCustomerRepE(val);
		}
	}

// =========================================================== Drags ====
	
	public delegate void FoodDragEndHandler();
	public static event FoodDragEndHandler onFoodDragEndE;
	public static void OnFoodDragEnd() {
		if (onFoodDragEndE != null) {
			onFoodDragEndE();
		}
	}

	public delegate void DrinkDragEndHandler();
	public static event DrinkDragEndHandler onDrinkDragEndE;
	public static void OnDrinkDragEnd() {
		if (onDrinkDragEndE != null) {
			onDrinkDragEndE();
		}
	}
	
	public delegate void DrinkFinishProcessingHandler();
	public static event DrinkFinishProcessingHandler onDrinkFinishProcessingE;
	public static void OnDrinkFinishProcessing() {
		if (onDrinkFinishProcessingE != null) {
			onDrinkFinishProcessingE();
		}
	}
	
	public delegate void IngredientDragEndHandler();
	public static event IngredientDragEndHandler onIngredientDragEndE;
	public static void OnIngredientDragEnd() {
		if (onIngredientDragEndE != null) {
			onIngredientDragEndE();
		}
	}
	
	public delegate void EmptyBowlDragHandler();
	/// <summary>
	/// The delegate is named EmptyBowlDragHandler, but the event and method add End to match the
	/// other drag-end signals.
	/// </summary>
	public static event EmptyBowlDragHandler onEmptyBowlDragEndE;
	public static void OnEmptyBowlDragEnd() {
		if (onEmptyBowlDragEndE != null) {
			onEmptyBowlDragEndE();
		}
	}

	public delegate void BowlDestroyedHandler();
	public static event BowlDestroyedHandler onBowlDestroyedE;
	public static void OnBowlDestroyed() {
		if (onBowlDestroyedE != null) {
			onBowlDestroyedE();
		}
	}

	public delegate void TrashCanPressedHandler();
	public static event TrashCanPressedHandler onTrashCanPressedE;
	public static void OnTrashCanPressed() {
		if (onTrashCanPressedE != null) {
			onTrashCanPressedE();
		}
	}

	
	public delegate void AddCleanBowlHandler(string size);
	public static event AddCleanBowlHandler onAddCleanBowlE;
	/// <summary>
	/// The size string reaches every handler as given, and null or unexpected text is not filtered
	/// here.
	/// </summary>
	public static void OnAddCleanBowl(string size) {
		if (onAddCleanBowlE != null) {
			onAddCleanBowlE(size);
		}
	}

	public delegate void UpdateDirtinessHandler(int change);
	public static event UpdateDirtinessHandler onUpdateDirtinessE;
	/// <summary>
	/// The int is forwarded unchanged, so whether it is treated as an increment or as a new level
	/// is decided by each handler.
	/// </summary>
	public static void OnUpdateDirtiness(int change) {
		if (onUpdateDirtinessE != null) {
			onUpdateDirtinessE(change);
		}
	}

	public delegate void UpdateWealthHandler();
	public static event UpdateWealthHandler onUpdateWealthE;
	public static void OnUpdateWealth() {
		if (onUpdateWealthE != null) {
			onUpdateWealthE();
		}
	}

	public delegate void PremiumShopOpenHandler();
	public static event PremiumShopOpenHandler onPremiumShopOpenE;
	public static void OnPremiumShopOpen() {
		if (onPremiumShopOpenE != null) {
			onPremiumShopOpenE();
		}
	}

	public delegate void PremiumShopCloseHandler();
	public static event PremiumShopCloseHandler onPremiumShopCloseE;
	public static void OnPremiumShopClose() {
		if (onPremiumShopCloseE != null) {
			onPremiumShopCloseE();
		}
	}

	public delegate void PostNotificationHandler(int type, bool isSuccess);
	public static event PostNotificationHandler onPostNotificationE;
	/// <summary>
	/// type is a bare int with no enum in this class, so senders and handlers must agree on its
	/// values, and isSuccess travels alongside it unchanged.
	/// </summary>
	public static void PostNotification(int type, bool isSuccess) {
		if (onPostNotificationE != null) {
			onPostNotificationE(type, isSuccess);
		}
	}
}
