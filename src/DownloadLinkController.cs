/*
 * When this object is tapped or clicked, sets the GameData unlock flag matching the name field,
 * saves, opens that item's store page and reports the download check to analytics.
 */
using UnityEngine;

public class DownloadLinkController : MonoBehaviour
{
    /// <summary>
    /// This field hides the inherited object name, so the checks below compare the Inspector value,
    /// not the GameObject's name. Any value other than the three listed makes a tap do nothing.
    /// </summary>
    public string name = "";

    void OnEnable()
    {
        Gesture.onMouse1DownE += Pressed;
        Gesture.onTouchDownE += Pressed;
    }

    void OnDisable()
    {
        Gesture.onMouse1DownE -= Pressed;
        Gesture.onTouchDownE -= Pressed;
    }


    void Pressed(Vector2 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;

        // Physics.Raycast returns the nearest hit, so a collider in front of this object blocks
        // the tap.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider.gameObject == gameObject)
        {
            if (name == "trainlegend")
            {
                SingletonMonoBehaviour<GameData>.Instance.marioHasUnlocked = true;
                // Saving before OpenURL makes the unlock persist even if the player leaves the
                // app.
                SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.fentaza.trainlegend&hl=en");
                EventsManager.OnAnalyticsCheckDownload("Train Legend");
            }
            if (name == "cutekill")
            {
                SingletonMonoBehaviour<GameData>.Instance.sisHasUnlocked = true;
                SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.fentaza.cutekill&feature=search_result");
                EventsManager.OnAnalyticsCheckDownload("Cute Kill");
            }
            if (name == "infinitesky")
            {
                SingletonMonoBehaviour<GameData>.Instance.johnHasUnlocked = true;
                SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.fentaza.infinitesky&hl=en");
                EventsManager.OnAnalyticsCheckDownload("Infinite Sky");
            }
        }
    }
}
