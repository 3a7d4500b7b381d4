/*
 * Builds the end-of-level summary. Start pays out the level's money plus a capped ingredient
 * bonus, awards one to three stars and animates them, records stars, high score and unlocks in the
 * shared GameData, then saves. Each star animation is a chain of iTween oncomplete callbacks:
 * ScaleTo grows the star, DecreaseStarSize shrinks it and plays a sound, and ShowStarLight turns
 * on its spinning glow. The button handlers load another scene, but do nothing while
 * isShowingPopup is set. OnReceivePostNotification sets that flag when a social post result opens
 * a popup, and OnNotificationAction clears it and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummaryScreenController : MonoBehaviour {
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject bright1;
	public GameObject bright2;
	public GameObject bright3;
	/// <summary>
	/// Text meshes are filled in Start by index: 0 gross takings, 1 expenses, 2 ingredient bonus, 3
	/// total earned, 4 stored high score, 5 wallet balance. Index 5 is rewritten again when a post
	/// bonus is paid.
	/// </summary>
	public GameObject[] scores;
	public GameObject topText;
	
	/// <summary>
	/// Counts the stars awarded in Start. star2 is always awarded, so the count ends between 1 and
	/// 3.
	/// </summary>
	private int totalStars;
	/// <summary>
	/// Start delay in seconds for the next star tween. It grows by one for each awarded star, so
	/// the stars appear one after another; the top text tween uses the final value.
	/// </summary>
	private float delay;

	// popup
	GameObject popupScreen;
	/// <summary>
	/// While true, every button handler returns without acting, so the popup has to be closed
	/// first.
	/// </summary>
	private bool isShowingPopup = false;
	/// <summary>
	/// Each bonus flag limits the post bonus to one payment per platform for this screen instance.
	/// </summary>
	private bool hasReceivedFBBonus = false;
	private bool hasReceivedTwitterBonus = false;

	/// <summary>
	/// Subscribed only while enabled and paired with OnDisable, so events raised after the object
	/// is disabled do not reach it.
	/// </summary>
	void OnEnable ()
	{
		// notification
		EventsManager.onPostNotificationE += OnReceivePostNotification;
		
		// notification
		EventsManager.onNotificationActionE += OnNotificationAction;
	}
	
	void OnDisable ()
	{
		// notification
		EventsManager.onPostNotificationE -= OnReceivePostNotification;
		
		// notification
		EventsManager.onNotificationActionE -= OnNotificationAction;
	}

	// Use this for initialization
	void Start () {
		// Set before the tweens below start; iTween advances by game time, which a zero time scale
		// would stop.
		Time.timeScale = 1.0F;

		// money
		GameObject oCha = GameObject.FindGameObjectWithTag("Ocha");
		// Needs an object tagged Ocha that carries an Ocha component in the scene, or this line
		// throws.
		int numIngredients = oCha.GetComponent<Ocha>().ingredientQuantity;
		// Ingredients count toward the bonus only up to 5, at 100 each: 3 ingredients give 300,
		// and 8 give 500.
		if (numIngredients > 5)
			numIngredients = 5;
		int moneyBonus = numIngredients * 100;
		// The cast drops the fractional part of moneyEarned before the bonus is added, so 845.7
		// earned plus a 300 bonus gives 1145. This total is what gets paid, compared with the
		// profit requirement and stored as the high score.
		int totalMoneyEarned = (int)SingletonMonoBehaviour<LevelController>.Instance.moneyEarned + moneyBonus;
		SingletonMonoBehaviour<GameData>.Instance.AddMoney(totalMoneyEarned);
		
		// star
		star1.transform.localScale = new Vector3(0, 0, 1);
		star2.transform.localScale = new Vector3(0, 0, 1);
		star3.transform.localScale = new Vector3(0, 0, 1);
		
		// Glows stay hidden until ShowStarLight turns on the glow of a star whose animation has
		// finished.
		bright1.active = false;
		bright2.active = false;
		bright3.active = false;
		
		// If this flag is not set, star2 animates with delay 0 and every later delay shifts down
		// by one second.
		if (SingletonMonoBehaviour<LevelController>.Instance.repStarAcquired)
		{
			// oncompleteparams passes the star number on to DecreaseStarSize, which uses it to
			// pick the star to shrink.
			iTween.ScaleTo(star1, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.3f, "delay", delay, "easetype", "linear", "oncomplete", "DecreaseStarSize", "oncompletetarget", gameObject, "oncompleteparams", 1));
	
			totalStars++;
			delay++;
		}

		// The second star has no condition, so it is always awarded.
		iTween.ScaleTo(star2, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.3f, "delay", delay, "easetype", "linear", "oncomplete", "DecreaseStarSize", "oncompletetarget", gameObject, "oncompleteparams", 2));
		
		totalStars++;
		delay++;
		
		// The third star needs strictly more than the level's profit requirement; earning exactly
		// the requirement does not count.
		if (totalMoneyEarned > SingletonMonoBehaviour<LevelData>.Instance.levelProfitRequirement[SingletonMonoBehaviour<LevelData>.Instance.levelIndex])
		{
			iTween.ScaleTo(star3, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.3f, "delay", delay, "easetype", "linear", "oncomplete", "DecreaseStarSize", "oncompletetarget", gameObject, "oncompleteparams", 3));
			
			totalStars++;
			delay++;
		}
		
		tk2dSprite topTextSprite = topText.GetComponent<tk2dSprite>();
		// totalStars is between 1 and 3 here, so one of the three named sprites is always chosen.
		switch (totalStars)
		{
			case 1:
				topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("not_bad");
			break;
		
			case 2:
				topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("good_job");
				break;
			
			case 3:
				topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("perfect");
			break;
			
			default:
				break;
		}
		// With three stars, the stars start at 0, 1 and 2 seconds and the text slides in at 3, one
		// second after the last star.
		iTween.MoveTo(topText, iTween.Hash ("y", 590.0, "time", 0.1f, "delay", delay, "easetype", "linear"));

		// save score
		if (totalStars > SingletonMonoBehaviour<GameData>.Instance.levelStarCollected[SingletonMonoBehaviour<LevelData>.Instance.levelIndex])
		{
			SingletonMonoBehaviour<GameData>.Instance.star += (totalStars - SingletonMonoBehaviour<GameData>.Instance.levelStarCollected[SingletonMonoBehaviour<LevelData>.Instance.levelIndex]);
			SingletonMonoBehaviour<GameData>.Instance.levelStarCollected[SingletonMonoBehaviour<LevelData>.Instance.levelIndex] = totalStars;
		}
		
		// The high score is replaced only when strictly beaten, and scores[4] below shows the
		// updated value.
		if (totalMoneyEarned > SingletonMonoBehaviour<GameData>.Instance.levelHighScore[SingletonMonoBehaviour<LevelData>.Instance.levelIndex])
		{
			SingletonMonoBehaviour<GameData>.Instance.levelHighScore[SingletonMonoBehaviour<LevelData>.Instance.levelIndex] = totalMoneyEarned;
		}

		// show text
		int totalMoney = Mathf.CeilToInt(SingletonMonoBehaviour<LevelController>.Instance.moneyEarned) + Mathf.CeilToInt(SingletonMonoBehaviour<LevelController>.Instance.expenses);
		scores[0].GetComponent<tk2dTextMesh>().text = totalMoney.ToString();
		scores[0].GetComponent<tk2dTextMesh>().Commit();
		
		scores[1].GetComponent<tk2dTextMesh>().text = "-" + SingletonMonoBehaviour<LevelController>.Instance.expenses.ToString();
		scores[1].GetComponent<tk2dTextMesh>().Commit();

		scores[2].GetComponent<tk2dTextMesh>().text = "+" + moneyBonus;
		scores[2].GetComponent<tk2dTextMesh>().Commit();
		
		scores[3].GetComponent<tk2dTextMesh>().text = totalMoneyEarned.ToString();
		scores[3].GetComponent<tk2dTextMesh>().Commit();
		
		scores[4].GetComponent<tk2dTextMesh>().text = SingletonMonoBehaviour<GameData>.Instance.levelHighScore[SingletonMonoBehaviour<LevelData>.Instance.levelIndex].ToString();
		scores[4].GetComponent<tk2dTextMesh>().Commit();
		
		// Read after AddMoney above, so the balance shown already includes this level's payout.
		scores[5].GetComponent<tk2dTextMesh>().text = "¥" + SingletonMonoBehaviour<GameData>.Instance.money.ToString();
		scores[5].GetComponent<tk2dTextMesh>().Commit();

		// analytics
		EventsManager.OnAnalyticsCheckProfit(SingletonMonoBehaviour<LevelData>.Instance.chapter+1, SingletonMonoBehaviour<LevelData>.Instance.level, totalMoneyEarned);
		EventsManager.OnAnalyticsCheckStar(SingletonMonoBehaviour<LevelData>.Instance.chapter+1, SingletonMonoBehaviour<LevelData>.Instance.level, totalStars);
		
		// unlock level
		if (SingletonMonoBehaviour<LevelData>.Instance.level != 10)
		{
			SingletonMonoBehaviour<GameData>.Instance.unlockedLevels[SingletonMonoBehaviour<LevelData>.Instance.levelIndex+1] = true;
		}
		
		// Finishing level 5 unlocks the chapter's mini game, matching OnNextLevel's route from
		// level 5 to the dishes scene.
		if (SingletonMonoBehaviour<LevelData>.Instance.level == 5)
		{
			SingletonMonoBehaviour<GameData>.Instance.unlockedMiniGames[SingletonMonoBehaviour<LevelData>.Instance.chapter] = true;
		}
		
		// Saves after every GameData change above, so money, stars, high score and unlocks are
		// written together.
		SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
	}
	
	/// <summary>
	/// Called by iTween when a star reaches full size, with the star number from oncompleteparams.
	/// It shrinks that star to 0.7 over 0.1 s and chains on to ShowStarLight. The sound plays for
	/// any number, but numbers other than 1 to 3 start no tween.
	/// </summary>
	private void DecreaseStarSize (int num)
	{
		AudioController.Play("get_star");
		
		switch (num)
		{
			case 1:
				iTween.ScaleTo(star1, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.1f, "easetype", "linear", "oncomplete", "ShowStarLight", "oncompletetarget", gameObject, "oncompleteparams", 1));
				break;	
			
			case 2:
				iTween.ScaleTo(star2, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", 0.1f, "easetype", "linear", "oncomplete", "ShowStarLight", "oncompletetarget", gameObject, "oncompleteparams", 2));
				break;	
			
			case 3:
				iTween.ScaleTo(star3, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", 0.1f, "easetype", "linear", "oncomplete", "ShowStarLight", "oncompletetarget", gameObject, "oncompleteparams", 3));
				break;						
				
			default:
				break;
		}
	}
	
	/// <summary>
	/// Last step of the chain: shows the star's glow and starts an endless linear z-axis RotateBy
	/// of 30 over 150 seconds.
	/// </summary>
	private void ShowStarLight (int num)
	{
		switch (num)
		{
			case 1:
				bright1.active = true;
				iTween.RotateBy(bright1, iTween.Hash ("z", 30.0f, "time", 150.0f, "easetype", "linear", "looptype", "loop"));
			break;	
			
			case 2:
				bright2.active = true;
				iTween.RotateBy(bright2, iTween.Hash ("z", 30.0f, "time", 150.0f, "easetype", "linear", "looptype", "loop"));
				break;
			
			case 3:
				bright3.active = true;
				iTween.RotateBy(bright3, iTween.Hash ("z", 30.0f, "time", 150.0f, "easetype", "linear", "looptype", "loop"));
				break;
			
			default:
				break;
		}
	}
	
	/// <summary>
	/// Reports the game-over count for this level and resets it to zero before leaving, so the next
	/// level counts from zero. Competition play returns to the main menu; otherwise the world map
	/// loads.
	/// </summary>
	private void OnReturnMenu ()
	{	
		// if not showing popup
		if (!isShowingPopup)
		{

			Time.timeScale = 1.0F;
			
			// analytics
			EventsManager.OnAnalyticsCheckGameover(SingletonMonoBehaviour<LevelData>.Instance.chapter+1, SingletonMonoBehaviour<LevelData>.Instance.level, SingletonMonoBehaviour<LevelData>.Instance.numGameover);
			SingletonMonoBehaviour<LevelData>.Instance.numGameover = 0;

			
			if (SingletonMonoBehaviour<LevelData>.Instance.isCompetition)
			{
				Application.LoadLevel("RCMainMenu");
			}
			else
			{
				Application.LoadLevel("RCWorldMap");
			}
		
		}
	}
	
	/// <summary>
	/// Nothing in LevelData is changed here, so the level index stays the same when the game scene
	/// reloads.
	/// </summary>
	private void OnRetry ()
	{
		// if not showing popup
		if (!isShowingPopup)
		{
		
			Time.timeScale = 1.0F;
			
			Application.LoadLevel("RCGame");
		}
	}
	
	private void OnNextLevel ()
	{
		// if not showing popup
		if (!isShowingPopup)
		{
			// levelIndex advances on every route below, but level advances only in the last
			// branch.
			SingletonMonoBehaviour<LevelData>.Instance.levelIndex++;
			
			// analytics
			EventsManager.OnAnalyticsCheckGameover(SingletonMonoBehaviour<LevelData>.Instance.chapter+1, SingletonMonoBehaviour<LevelData>.Instance.level, SingletonMonoBehaviour<LevelData>.Instance.numGameover);
			SingletonMonoBehaviour<LevelData>.Instance.numGameover = 0;
			
			// to ending, world map
			if (SingletonMonoBehaviour<LevelData>.Instance.chapter == 4 && SingletonMonoBehaviour<LevelData>.Instance.level == 10)
			{
				Application.LoadLevel("RCEnding");
				Time.timeScale = 1.0F;
			}
			else if (SingletonMonoBehaviour<LevelData>.Instance.level == 10)
			{
				Application.LoadLevel("RCWorldMap");
		
				Time.timeScale = 1.0F;
			}
			else if (SingletonMonoBehaviour<LevelData>.Instance.level == 5)
			{
				// mini game
				Application.LoadLevel("RCDishes");
			
				Time.timeScale = 1.0F;
			}
			else
			{	

				
				SingletonMonoBehaviour<LevelData>.Instance.level++;
				
				Application.LoadLevel("RCGame");
				Time.timeScale = 1.0F;	
				
			}
		}
	}
	
	private void OnPostFacebook ()
	{
		if (!isShowingPopup)
		{
			Debug.Log("posting to facebook");
			
			string message = Localization.instance.Get("fbMessage" + Random.Range(1, 4));
			message = message.Replace("[xxx]", SingletonMonoBehaviour<LevelController>.Instance.moneyEarned.ToString());
			message = message.Replace("\\u00A5", "¥");
			
			SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(message);
		}
	}
	
	private void OnPostTwitter ()
	{
		if (!isShowingPopup)
		{
			Debug.Log("posting to twitter");
			
			// Builds the message the same way as OnPostFacebook but with the Twitter keys, and
			// appends a fixed mention at the end.
			string message = Localization.instance.Get("twitterMessage" + Random.Range(1, 4));
			message = message.Replace("[xxx]", SingletonMonoBehaviour<LevelController>.Instance.moneyEarned.ToString());
			message = message.Replace("\\u00A5", "¥");
			message += " @GooglePlay";

			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter(message);
		}
	}
	
	private void OnShopPress ()
	{
		if (!isShowingPopup)
		{
			// Sets a LevelData flag that outlives this scene, then loads the world map.
			SingletonMonoBehaviour<LevelData>.Instance.goToLevelShop = true;
			
			Time.timeScale = 1.0F;
			Application.LoadLevel("RCWorldMap");
		}
	}
	
	// notification
	private void OnReceivePostNotification(int type, bool isSuccess)
	{		
		// A new popup is spawned from Resources/UI/PopUpScreen at this fixed position on every
		// result, success or failure. It is kept in popupScreen so OnNotificationAction can
		// destroy it.
		Vector3 popupLocation = new Vector3 (2415, 320, 5);
		
		GameObject popupScreenPrefab = Resources.Load("UI/PopUpScreen") as GameObject;	
		popupScreen = Instantiate(popupScreenPrefab, popupLocation, gameObject.transform.rotation) as GameObject;

		// One button labelled Close, whose action name closePopup comes back through
		// OnNotificationAction.
		Dictionary<string, string> buttonInfo = new Dictionary<string, string>();
		buttonInfo.Add("Close", "closePopup");
		
		// Any type other than FACEBOOK_STATUS is handled as a Twitter result.
		if (type == (int)EventsManager.SocialEvent.FACEBOOK_STATUS)
		{
			if (isSuccess)
			{
				isShowingPopup = true;
				
				// The bonus is a tenth of the level's earnings, truncated and then
				// integer-divided: 857.6 earned gives 85. It is paid once per platform; a later
				// success shows only the plain message.
				if (!hasReceivedFBBonus)
				{
					EventsManager.OnNotification(Localization.instance.Get("popupPostSuccessWithBonus").Replace("\\n", "\n"), buttonInfo);
					
					// give bonus money
					SingletonMonoBehaviour<GameData>.Instance.AddMoney((int)SingletonMonoBehaviour<LevelController>.Instance.moneyEarned/10);
					// Raises the wealth update event, then rewrites scores[5] so the balance shown
					// includes the bonus.
					EventsManager.OnUpdateWealth();
		
					// change money text
					scores[5].GetComponent<tk2dTextMesh>().text = "¥" + SingletonMonoBehaviour<GameData>.Instance.money;	
					scores[5].GetComponent<tk2dTextMesh>().Commit();
					
					hasReceivedFBBonus = true;
				}
				else
				{
					EventsManager.OnNotification(Localization.instance.Get("popupPostSuccess").Replace("\\n", "\n"), buttonInfo);
				}
			}
			else
			{
				isShowingPopup = true;
				// A failed post also sets the popup flag, and shows fixed English text.
				EventsManager.OnNotification("Post Failed", buttonInfo);
			}
		}
		// twitter
		else
		{
			if (isSuccess)
			{
				isShowingPopup = true;
				
				// Twitter uses its own flag, so each platform can pay its bonus once.
				if (!hasReceivedTwitterBonus)
				{
					EventsManager.OnNotification(Localization.instance.Get("popupPostSuccessWithBonus").Replace("\\n", "\n"), buttonInfo);
					
					// give bonus money
					SingletonMonoBehaviour<GameData>.Instance.AddMoney((int)SingletonMonoBehaviour<LevelController>.Instance.moneyEarned/10);
					EventsManager.OnUpdateWealth();
		
					// change money text
					scores[5].GetComponent<tk2dTextMesh>().text = "¥" + SingletonMonoBehaviour<GameData>.Instance.money;	
					scores[5].GetComponent<tk2dTextMesh>().Commit();
					
					hasReceivedTwitterBonus = true;
				}
				else
				{
					EventsManager.OnNotification(Localization.instance.Get("popupPostSuccess").Replace("\\n", "\n"), buttonInfo);
				}
			}
			else
			{
				isShowingPopup = true;
				EventsManager.OnNotification("Post Failed", buttonInfo);
			}
		}
		

	}
	
	// notification
	private void OnNotificationAction (string actionName)
	{
		// Only closePopup is handled: it re-enables the buttons and destroys the popup. Other
		// action names are ignored.
		switch (actionName)
		{
			case "closePopup":
				isShowingPopup = false;
				
				Destroy(popupScreen);
				break;
			
			default:
				break;
		}
	}
}
