using UnityEngine;
using GooglePlayGames;
using SIS;
using SimpleJSON;

public class socialScript : MonoBehaviour {
	
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	private const string TWEET_LANGUAGE = "en";

	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	public globalValues GlobalValues;

	/// <summary>
	/// Activate makes Play Games the Social platform, so it must run before Start touches
	/// Social.localUser.
	/// </summary>
	void Awake (){
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	void Start () {
		//If this is the first time that the player has visited, authenticate/sign them in to Google Play Games //
		if(DBManager.GetPlayerData("firstPlay").AsInt==0){
				Social.localUser.Authenticate((bool success) => {
				DBManager.SetPlayerData("firstPlay", new JSONData(1));
			});
			
			// GlobalValues is looked up only on the first launch. On later launches the share
			// methods rely on it being assigned in the Inspector.
			GameObject globalObj = GameObject.FindWithTag("global"); //Search the scene for the global value object
			if (globalObj != null){
				GlobalValues = globalObj.GetComponent<globalValues>();
			}	
		}
		DBManager.SetPlayerData("firstPlay", new JSONData(1));
	}
	
	public void achievementButton(){
		// When signed out, a tap only starts sign-in, and the panel needs a second tap after that
		// succeeds.
		if(Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}else{
			Social.localUser.Authenticate((bool success) => { });
		}
	}
	
	public void leaderboardButton(){
		if(Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}else{
			Social.localUser.Authenticate((bool success) => { });
		}
	}
	
	public void shareToTwitter(){
		// daysTravelled counts from 0, so day 0 is shared as "day 1".
		Application.OpenURL(TWITTER_ADDRESS +
		                    "?text=" + WWW.EscapeURL("I collected " + GlobalValues.score + " Crystals and made it to day " + (GlobalValues.daysTravelled+1) + " in #Sagasu by @RenvaTro. How far can you fly? http://game.example") +
		                    "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}

	public void ShareToFacebook ()
	{
		string link = "http://www.renvatro.example"; //The URL to share
		string name = "Sagasu: I collected " + GlobalValues.score + " Crystals and made it to day " + (GlobalValues.daysTravelled+1) + " in #Sagasu by RenvaTro!"; //The text that appears in the posts name (under the article headline)
		string caption = "Download Sagasu from Google Play today!"; //The caption under the post (that typically shows the website URL
		string description = "How far can you fly?"; //The description text
		string picture = ""; //The picture at the point of the post
		string redirectURI = "http://www.facebook.com"; //Where the app will go when tapped
		
		//Open Facebook index//
		Application.OpenURL(FACEBOOK_URL + "?app_id=" + FACEBOOK_APP_ID +
		                    "&link=" + WWW.EscapeURL(link) +
		                    "&name=" + WWW.EscapeURL(name) +
		                    "&caption=" + WWW.EscapeURL(caption) +
		                    "&description=" + WWW.EscapeURL(description) +
		                    "&picture=" + WWW.EscapeURL(picture) +
		                    "&redirect_uri=" + WWW.EscapeURL(redirectURI));
	}

	void Update () {
	}
}
