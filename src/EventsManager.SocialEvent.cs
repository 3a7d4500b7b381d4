using UnityEngine;

public partial class EventsManager : MonoBehaviour {

	/// <summary>
	/// The network a post result is reported for; PostNotification carries it as an int, which
	/// every subscriber reads as 0 for Facebook and anything else for Twitter.
	/// </summary>
	public enum SocialEvent
	{
		FACEBOOK_STATUS = 0,
		TWITTER_STATUS = 1
	}
}
