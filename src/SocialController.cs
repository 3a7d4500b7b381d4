/*
 * Shares messages on Facebook and Twitter on Android through the Prime31 plugins and reports
 * results as EventsManager notifications. PostToFacebook opens a share dialog. PostToTwitter posts
 * at once when logged in; otherwise it opens the login dialog and keeps the tweet in
 * pendingMessage with pendingTweet set. When the login succeeds, OnTwitterLoggedIn calls
 * PostToTwitter again, which then posts and clears that state. Success and failure callbacks post
 * FACEBOOK_STATUS or TWITTER_STATUS with true or false.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class SocialController : SingletonMonoBehaviour<SocialController> {

    #region Fields
    private bool pendingFacebookPost;
    private bool pendingTweet;

    /// <summary>
    /// One slot for both networks, so a second request made before a login completes replaces the
    /// earlier message.
    /// </summary>
    private string pendingMessage;
    private string twitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    private string twitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
    #endregion
    
    #region Unity Methods
    void Start()
    {
        //Twitter
        TwitterAndroid.init (twitterConsumerKey, twitterConsumerSecret);

        // Both flags start cleared, so a login event before any post request posts nothing.
        pendingFacebookPost = false;
        pendingTweet = false;
    }
    
    void OnEnable()
    {
        //subscribing event from facebook
        FacebookManager.sessionOpenedEvent += OnFacebookLoggedIn;
        // These subscriptions are mirrored in OnDisable; dialog failure and reauthorization
        // failure share one handler.
        FacebookManager.dialogCompletedWithUrlEvent += OnFacebookPostSuccess;
        FacebookManager.dialogFailedEvent += OnFacebookPostFailed;
        FacebookManager.reauthorizationFailedEvent += OnFacebookPostFailed;
        FacebookManager.reauthorizationSucceededEvent += OnFacebookReauthorized;
        
        //subscribing event from twitter
        TwitterManager.loginSucceededEvent += OnTwitterLoggedIn;
        // A failed login reports TWITTER_STATUS false but leaves pendingTweet set, so a later
        // successful login still posts the stored message.
        TwitterManager.loginFailedEvent += OnTwitterPostFailed;
        TwitterManager.requestDidFailEvent += OnTwitterPostFailed;
        // Any finished Twitter request is reported as a successful post.
        TwitterManager.requestDidFinishEvent += OnRequestFinish;
    }
    
    void OnDisable()
    {
        //unsubscribing event from facebook
        FacebookManager.sessionOpenedEvent -= OnFacebookLoggedIn;
        FacebookManager.dialogCompletedWithUrlEvent -= OnFacebookPostSuccess;
        FacebookManager.dialogFailedEvent -= OnFacebookPostFailed;
        FacebookManager.reauthorizationFailedEvent -= OnFacebookPostFailed;
        FacebookManager.reauthorizationSucceededEvent -= OnFacebookReauthorized;
        
        //unsubscribing event from twitter
        TwitterManager.loginSucceededEvent -= OnTwitterLoggedIn;
        TwitterManager.loginFailedEvent -= OnTwitterPostFailed;
        TwitterManager.requestDidFailEvent -= OnTwitterPostFailed;
        TwitterManager.requestDidFinishEvent -= OnRequestFinish;
    }
    #endregion
    #region Init

    public void PostToFacebook(string thePost)
    {
        Debug.Log("Posting to Facebook..");
        
        // The share dialog's fields come from this dictionary; only the description comes from the
        // caller.
        Dictionary<string, object> dict = new Dictionary<string, object>(){
            {"link", "https://play.google.com/store/apps/details?id=com.Fentaza.RamenChain"},
            {"name", "Ramen Chain" },
            {"picture", "http://images.example/ramenchain/share.png" },
            {"caption", "Fentaza Games"},
            {"description", thePost}
        };

        FacebookAndroid.showFacebookShareDialog(dict);
    }
    
    public void PostToTwitter(string tweet)
    {
        if(TwitterAndroid.isLoggedIn())
        {
            TwitterAndroid.postStatusUpdate(tweet);
            // Clearing the pending state after posting stops a later login event from posting the
            // same tweet again.
            pendingTweet = false;
            pendingMessage = string.Empty;
        }
        else
        {
            TwitterAndroid.showLoginDialog();
            pendingTweet = true;
            pendingMessage = tweet;
        }
    }
    #endregion

    #region Private Methods

    /** FACEBOOK CONTROLS **/
    void OnFacebookPostSuccess(string url = "")
    {
        EventsManager.PostNotification((int)EventsManager.SocialEvent.FACEBOOK_STATUS, true);
        Debug.Log("Facebook post success: " + url);
    }
    /// <summary>
    /// With no error object, the failure is logged as a timeout.
    /// </summary>
    void OnFacebookPostFailed(P31Error message = null)
    {
        EventsManager.PostNotification((int)EventsManager.SocialEvent.FACEBOOK_STATUS, false);
        if(message == null)
        {
            Debug.Log("Facebook post timed out");
        }
        else
        {
            Debug.Log("Facebook post error: " + message);
        }
    }
    void OnFacebookLoggedIn()
    {
        Debug.Log("Facebook login success");
        
        // Posts the stored message only when pendingFacebookPost is set.
        if (this.pendingFacebookPost)
        {
            PostToFacebook(this.pendingMessage);
        }
    }
    void OnFacebookReauthorized()
    {
        Debug.Log("Facebook reauthorization success");
        
        if (this.pendingFacebookPost)
        {
            PostToFacebook(this.pendingMessage);
        }
    }

    /** TWITTER CONTROLS **/
    void OnTwitterLoggedIn(string empty = "")
    {
        Debug.Log("Twitter login success");
        if(this.pendingTweet)
        {
            // Calls back into PostToTwitter, which is now logged in and so posts instead of
            // showing the login dialog again.
            PostToTwitter(this.pendingMessage);
        }

    }
    void OnTwitterPostSucceeded(object obj)
    {
        EventsManager.PostNotification((int)EventsManager.SocialEvent.TWITTER_STATUS, true);
        Debug.Log("Twitter post success");
    }

    void OnRequestFinish(object obj)
    {
        EventsManager.PostNotification((int)EventsManager.SocialEvent.TWITTER_STATUS, true);
        Debug.Log("Twitter post success");
    }
    /// <summary>
    /// Receives both login failures and request failures, so the message may describe either one.
    /// </summary>
    void OnTwitterPostFailed(string message)
    {
        EventsManager.PostNotification((int)EventsManager.SocialEvent.TWITTER_STATUS, false);
        Debug.Log("Twitter post failed: " + message);
    }
    #endregion
    #region Overrides
    #endregion
}
