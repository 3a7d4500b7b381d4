/*
 * Shows the end-of-round results for the dishes minigame. Start reads the score and clean-bowl
 * count from DishesController, rates the round at 0 to 3 stars against goalScore, credits any
 * stars above the chapter's stored best, adds the score as money and saves. A coroutine fills the
 * score bar step by step, and stars pop through chained iTween callbacks (grow, then
 * DecreaseStarSize, then ShowStarLight); the headline slides in once the bar stops. The button
 * handlers do nothing while a popup is open. Social post results arrive as EventsManager events,
 * which open a popup, may pay a one-time bonus per network, and are closed by the "closePopup"
 * action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DishesSummaryScreen : MonoBehaviour
{
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject bright1;
    public GameObject bright2;
    public GameObject bright3;
    public GameObject score1;
    public GameObject score2;
    public GameObject totalMoney;
    public GameObject scoreBar;
    public GameObject starBar;
    public GameObject topText;

    /// <summary>
    /// Public, but Start overwrites it from the final score; ShowTopText reads it to pick the
    /// headline.
    /// </summary>
    public int totalStars;
    /// <summary>
    /// Score that fills the bar and earns all three stars; the other stars sit at one third and two
    /// thirds of it.
    /// </summary>
    public int goalScore;

    /// <summary>
    /// Each flag makes its star pop only once while the bar climbs past its threshold.
    /// </summary>
    private bool star1HasReached;
    private bool star2HasReached;
    private bool star3HasReached;

    /// <summary>
    /// Blocks every button handler while a post-result popup is up; set in
    /// OnReceivePostNotification and cleared by the "closePopup" action.
    /// </summary>
    private bool isShowingPopup = false;
    private GameObject popupScreen;
    /// <summary>
    /// Private and never assigned in this class, so every iTween delay that uses it is 0.
    /// </summary>
    private float delay;

    /// <summary>
    /// These flags limit the sharing bonus to one payment per network for each instance of this
    /// screen.
    /// </summary>
    private bool hasReceivedFBBonus = false;
    private bool hasReceivedTwitterBonus = false;

    void OnEnable()
    {
        // Removed again in OnDisable, so the static events do not call into a disabled or
        // destroyed screen.
        EventsManager.onPostNotificationE += OnReceivePostNotification;
        EventsManager.onNotificationActionE += OnNotificationAction;
    }

    void OnDisable()
    {
        EventsManager.onPostNotificationE -= OnReceivePostNotification;
        EventsManager.onNotificationActionE -= OnNotificationAction;
    }


    void Start()
    {
        // iTween animations run on scaled time, so a timeScale left at 0 would freeze the stars
        // and headline.
        Time.timeScale = 1;
        // Stars start at zero size so they can grow in as the bar reaches them.
        star1.transform.localScale = new Vector3(0, 0, 1);
        star2.transform.localScale = new Vector3(0, 0, 1);
        star3.transform.localScale = new Vector3(0, 0, 1);

        bright1.active = false;
        bright2.active = false;
        bright3.active = false;

        // The bar decides its star pops from the score itself, not from totalStars, which is set
        // further down.
        CoroutineManager.StartCoroutine(StartScoreBar());
		
		// score1 shows the round score and score2 the number of clean bowls.
		score1.GetComponent<tk2dTextMesh>().text = SingletonMonoBehaviour<DishesController>.Instance.score.ToString();
		score1.GetComponent<tk2dTextMesh>().Commit();
		
		score2.GetComponent<tk2dTextMesh>().text = SingletonMonoBehaviour<DishesController>.Instance.cleanBowlNum.ToString();
		score2.GetComponent<tk2dTextMesh>().Commit();

        // The goal itself earns 3 stars, as the bar shows; the lower thresholds are strict. With
        // goalScore 3000, a score of 3000 gives 3 stars, 2001 gives 2, 2000 gives 1 and 1000 gives 0.
        if (SingletonMonoBehaviour<DishesController>.Instance.score >= goalScore)
        {
            totalStars = 3;
        }
        else if (SingletonMonoBehaviour<DishesController>.Instance.score > (goalScore / 3f * 2f))
        {
            totalStars = 2;
        }
        else if (SingletonMonoBehaviour<DishesController>.Instance.score > (goalScore / 3f))
        {
            totalStars = 1;
        }
        else
        {
            totalStars = 0;
        }

        // Only an improvement on the chapter's stored best is credited: with a best of 1 and 3
        // stars now, star rises by 2 and the best becomes 3; an equal or lower result changes
        // nothing.
        if (totalStars > SingletonMonoBehaviour<GameData>.Instance.minigameStarCollected[SingletonMonoBehaviour<LevelData>.Instance.chapter])
        {
            SingletonMonoBehaviour<GameData>.Instance.star += (totalStars - SingletonMonoBehaviour<GameData>.Instance.minigameStarCollected[SingletonMonoBehaviour<LevelData>.Instance.chapter]);
            SingletonMonoBehaviour<GameData>.Instance.minigameStarCollected[SingletonMonoBehaviour<LevelData>.Instance.chapter] = totalStars;
        }
        // The whole score becomes money on every visit, whatever the star result.
        SingletonMonoBehaviour<GameData>.Instance.AddMoney(SingletonMonoBehaviour<DishesController>.Instance.score);//tambah uangnya di sini
        // Saving after both the star and money updates persists them together.
        SingletonMonoBehaviour<GameData>.Instance.SaveProgress();

        // Shows the full balance after the credit, not only this round's earnings.
        totalMoney.GetComponent<tk2dTextMesh>().text = "¥" + SingletonMonoBehaviour<GameData>.Instance.money;
        totalMoney.GetComponent<tk2dTextMesh>().Commit();
    }

    /// <summary>
    /// iTween oncomplete target after a star grows to full size: plays the sound, shrinks the star
    /// to 0.7 over 0.1 s, then chains to ShowStarLight with the same number. A number outside 1 to
    /// 3 only plays the sound.
    /// </summary>
    void DecreaseStarSize(int num)
    {
        AudioController.Play("get_star");
        switch (num)
        {
            case 1:
                iTween.ScaleTo(star1, iTween.Hash("x", .7f, "y", .7f, "time", 0.1f, "easetype", "linear", "oncomplete", "ShowStarLight", "oncompletetarget", gameObject, "oncompleteparams", 1));
                break;

            case 2:
                iTween.ScaleTo(star2, iTween.Hash("x", .7f, "y", .7f, "time", 0.1f, "easetype", "linear", "oncomplete", "ShowStarLight", "oncompletetarget", gameObject, "oncompleteparams", 2));
                break;

            case 3:
                iTween.ScaleTo(star3, iTween.Hash("x", .7f, "y", .7f, "time", 0.1f, "easetype", "linear", "oncomplete", "ShowStarLight", "oncompletetarget", gameObject, "oncompleteparams", 3));
                break;
        }
    }

    /// <summary>
    /// Turns on the glow behind the given star and spins it 30 degrees every 150 seconds in an
    /// endless loop.
    /// </summary>
    void ShowStarLight(int num)
    {
        switch (num)
        {
            case 1:
                bright1.active = true;
                iTween.RotateBy(bright1, iTween.Hash("z", 30f, "time", 150f, "easetype", "linear", "looptype", "loop"));
                break;

            case 2:
                bright2.active = true;
                iTween.RotateBy(bright2, iTween.Hash("z", 30f, "time", 150f, "easetype", "linear", "looptype", "loop"));
                break;

            case 3:
                bright3.active = true;
                iTween.RotateBy(bright3, iTween.Hash("z", 30f, "time", 150f, "easetype", "linear", "looptype", "loop"));
                break;
        }
    }

    /// <summary>
    /// Counts up from 0 in steps of 100 every 0.05 s and stops at the smaller of the score and
    /// goalScore. With score 2450 and goal 3000, it runs 100, 200 … 2400, then 2450, and the bar
    /// ends at about 0.82.
    /// </summary>
    IEnumerator StartScoreBar()
    {
        int currentScore = 0;
        while (currentScore < SingletonMonoBehaviour<DishesController>.Instance.score && currentScore < goalScore)
        {
            currentScore += 100;
            // The last step is clamped to whichever limit it overshot, score first: with score
            // 2450, the step after 2400 lands on 2450, not 2500.
            if (currentScore > SingletonMonoBehaviour<DishesController>.Instance.score)
            {
                currentScore = SingletonMonoBehaviour<DishesController>.Instance.score;
            }
            else if (currentScore > goalScore)
            {
                currentScore = goalScore;
            }

            // Only one star can pop per step, and the highest is checked first. With goal 3000,
            // the strict thresholds are 1000 and 2000, so star 1 pops at 1100, star 2 at 2100 and
            // star 3 at exactly 3000. Each pop also swaps the bar sprite.
            if (currentScore == goalScore && !star3HasReached)
            {
                starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bar3");
                iTween.ScaleTo(star3, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "delay", delay, "easetype", "linear", "oncomplete", "DecreaseStarSize", "oncompletetarget", gameObject, "oncompleteparams", 3));
                star3HasReached = true;
            }
            else if (currentScore > (goalScore / 3f * 2f) && !star2HasReached)
            {
                starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bar4");
                iTween.ScaleTo(star2, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "delay", delay, "easetype", "linear", "oncomplete", "DecreaseStarSize", "oncompletetarget", gameObject, "oncompleteparams", 2));
                star2HasReached = true;
            }
            else if (currentScore > (goalScore / 3f) && !star1HasReached)
            {
                starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bar5");
                iTween.ScaleTo(star1, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "delay", delay, "easetype", "linear", "oncomplete", "DecreaseStarSize", "oncompletetarget", gameObject, "oncompleteparams", 1));
                star1HasReached = true;
            }

            // Bar width is the fraction of the goal reached, kept within 0 to 1; 1500 of 3000
            // gives 0.5.
            float barScale = (float)currentScore / goalScore;
            barScale = Mathf.Clamp01(barScale);

            scoreBar.transform.localScale = new Vector3(barScale, 1f, 1f);


            yield return new CoroutineManager.WaitForSeconds(.05f);
        }

        // A score of 0 skips the loop, so the bar is set to a near-zero width here instead of
        // keeping the scale it had in the scene.
        if (SingletonMonoBehaviour<DishesController>.Instance.score == 0)
        {
            scoreBar.transform.localScale = new Vector3(0.0000000001f, 1f, 1f);
        }

        // The headline appears only after the bar has stopped.
        ShowTopText();
    }

    void ShowTopText()
    {
        Debug.Log("masuk sini");
        tk2dSprite topTextSprites = topText.GetComponent<tk2dSprite>();
        // 0 and 1 stars share a headline; any other value leaves the sprite unchanged.
        switch (totalStars)
        {
            case 0:
                topTextSprites.spriteId = topTextSprites.GetSpriteIdByName("not_bad");
                break;

            case 1:
                topTextSprites.spriteId = topTextSprites.GetSpriteIdByName("not_bad");
                break;

            case 2:
                topTextSprites.spriteId = topTextSprites.GetSpriteIdByName("good_job");
                break;

            case 3:
                topTextSprites.spriteId = topTextSprites.GetSpriteIdByName("perfect");
                break;
        }

        // Drops the headline to y 575 over 0.1 s.
        iTween.MoveTo(topText, iTween.Hash("y", 575f, "time", .1f, "delay", delay, "easetype", "linear"));
    }

    /// <summary>
    /// timeScale is global and carries over into the next scene, so it is reset before loading.
    /// </summary>
    void OnReturnMenu()
    {
        if (isShowingPopup == false)
        {
            Time.timeScale = 1;
            Application.LoadLevel("RCWorldMap");
        }

    }

    void OnRetry()
    {
        if (isShowingPopup == false)
        {
            Time.timeScale = 1;
            Application.LoadLevel("RCDishes");
        }
    }

    void OnNextLevel()
    {
        if (isShowingPopup == false)
        {
            // The level is fixed at 6, and levelIndex is chapter × 10 + (level − 1); chapter 2
            // gives 25.
            SingletonMonoBehaviour<LevelData>.Instance.level = 6;
            SingletonMonoBehaviour<LevelData>.Instance.levelIndex = SingletonMonoBehaviour<LevelData>.Instance.chapter * 10 + (SingletonMonoBehaviour<LevelData>.Instance.level - 1);
            Application.LoadLevel("RCGame");
            Time.timeScale = 1;
        }
    }

    void OnPostFacebook()
    {
        if (isShowingPopup == false)
        {
            Debug.Log("posting to facebook");

            // Random.Range with integers excludes the upper bound, so one of three message keys
            // (1, 2 or 3) is picked. [xxx] becomes the score, and the literal escaped text, which
            // is verbatim and not a C# escape, becomes the currency sign.
            string fbMsg = Localization.instance.Get("fbMessage" + Random.Range(1, 4));
            fbMsg = fbMsg.Replace("[xxx]", SingletonMonoBehaviour<DishesController>.Instance.score.ToString());
            fbMsg = fbMsg.Replace(@"\u00A5", "¥");
            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(fbMsg);
        }
    }

    void OnPostTwitter()
    {
        if (isShowingPopup == false)
        {
            Debug.Log("posting to twitter");

            string twmsg = Localization.instance.Get("twitterMessage" + Random.Range(1, 4));
            twmsg = twmsg.Replace("[xxx]", SingletonMonoBehaviour<DishesController>.Instance.score.ToString());
            twmsg = twmsg.Replace(@"\u00A5", "¥");

            // Only the Twitter message gets this fixed handle appended.
            twmsg += " @GooglePlay";
            SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter(twmsg);
        }

    }

    /// <summary>
    /// Runs for every post result. It loads the popup prefab from Resources at a fixed position and
    /// gives it a single Close button whose action is "closePopup", which OnNotificationAction
    /// handles.
    /// </summary>
    void OnReceivePostNotification(int type, bool isSuccess)
    {
        Vector3 popupPos = new Vector3(2402, 320, 55);
        GameObject popupScreenPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
        popupScreen = Instantiate(popupScreenPrefab, popupPos, gameObject.transform.rotation) as GameObject;

        Dictionary<string, string> buttonInfo = new Dictionary<string, string>();
        buttonInfo.Add("Close", "closePopup");

        // Any type other than the Facebook status is handled as a Twitter result.
        if (type == (int)EventsManager.SocialEvent.FACEBOOK_STATUS)
        {
            if (isSuccess == true)
            {
                isShowingPopup = true;

                if (hasReceivedFBBonus == false)
                {
                    // Localized strings hold a literal backslash-n, which is turned into a real
                    // line break here.
                    EventsManager.OnNotification(Localization.instance.Get("popupPostSuccessWithBonus").Replace(@"\n", "\n"), buttonInfo);
                    // The bonus is a tenth of the score by integer division: 2455 gives 245.
                    // OnUpdateWealth notifies other listeners, and the total label on this screen
                    // is refreshed by hand.
                    SingletonMonoBehaviour<GameData>.Instance.AddMoney(SingletonMonoBehaviour<DishesController>.Instance.score / 10);
                    EventsManager.OnUpdateWealth();
                    totalMoney.GetComponent<tk2dTextMesh>().text = "¥" + SingletonMonoBehaviour<GameData>.Instance.money;
                    totalMoney.GetComponent<tk2dTextMesh>().Commit();
                    hasReceivedFBBonus = true;
                }
                else
                {
                    EventsManager.OnNotification(Localization.instance.Get("popupPostSuccess").Replace(@"\n", "\n"), buttonInfo);
                }
            }
            else
            {
                isShowingPopup = true;
                EventsManager.OnNotification("Post Failed", buttonInfo);
            }
        }
        else//twitter
        {
            if (isSuccess == true)
            {
                isShowingPopup = true;

                if (hasReceivedTwitterBonus == false)
                {
                    EventsManager.OnNotification(Localization.instance.Get("popupPostSuccessWithBonus").Replace(@"\n", "\n"), buttonInfo);
                    SingletonMonoBehaviour<GameData>.Instance.AddMoney(SingletonMonoBehaviour<DishesController>.Instance.score / 10);
                    EventsManager.OnUpdateWealth();
                    totalMoney.GetComponent<tk2dTextMesh>().text = "¥" + SingletonMonoBehaviour<GameData>.Instance.money;
                    totalMoney.GetComponent<tk2dTextMesh>().Commit();
                    hasReceivedTwitterBonus = true;
                }
                else
                {
                    EventsManager.OnNotification(Localization.instance.Get("popupPostSuccess").Replace(@"\n", "\n"), buttonInfo);
                }
            }
            else
            {
                isShowingPopup = true;
                EventsManager.OnNotification("Post Failed", buttonInfo);
            }
        }
    }

    /// <summary>
    /// Only "closePopup" is handled; it lets the buttons work again and removes the stored popup.
    /// </summary>
    void OnNotificationAction(string actionName)
    {
        switch (actionName)
        {
            case "closePopup":
                isShowingPopup = false;
                GameObject.Destroy(popupScreen);
                break;
        }
    }
}
