using UnityEngine;
using Facebook.Unity;

public class FaceBookManager : MonoBehaviour {

	public static FaceBookManager instance;

	void Awake(){

		// Keeps the first instance across scene loads; later copies are destroyed.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(this);
			FB.Init(OnHideUnity);
		}

		else
			Destroy (gameObject);
	}

	public static void ShareLink_Stars(string stars){
		string myContentLink = "Look, I've got "+ stars + " stars!";
		FB.ShareLink(myContentLink);
	}

	public static void ShareLink_Score(string score){
		string myContentLink = "Beat my score : "+ score;
		FB.ShareLink(myContentLink);
	}

	void OnHideUnity (bool isGameShown)
	{
		// A timeScale of 0 freezes time-based play while the game view is hidden.
		if (!isGameShown) 
		{
			// pause the game - we will need to hide
			Time.timeScale = 0;

		} 
		else 
		{
			// resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
}
