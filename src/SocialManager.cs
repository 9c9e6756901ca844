/*
 * Keeps one social platform helper across scenes; a later duplicate destroys its own GameObject.
 * On Start it signs the local user in, and on success it loads achievements and logs their count.
 * ReportScore sends a score to a leaderboard and only logs the outcome, and OnClick_GamgCenter
 * opens the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager : MonoBehaviour {

	public static SocialManager instance;

	static System.Action<bool> bc;
	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(this);
		}

		else
			Destroy (gameObject);
	}

	// Use this for initialization
	void Start () {
		// Authentication is asynchronous, and achievements are requested only from its success
		// callback.
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	// Callback that gets called when the player has signed in
	void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");
			Social.LoadAchievements (ProcessLoadedAchievements);
		}
		else
			Debug.Log ("Failed to authenticate");
	}

	void ProcessLoadedAchievements (IAchievement[] achievements)
	{
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");


	}

	public static void ReportScore (long score, string leaderboardID)
	{
		Debug.Log ("Reporting score " + score + " on leaderboard " + leaderboardID);
		Social.ReportScore (score, leaderboardID, success => 
			{	
				Debug.Log (success ? "Reported score successfully" : "Failed to report score");

			}
		);
	}

	public void OnClick_GamgCenter(){
		Social.ShowLeaderboardUI ();
	}
}
