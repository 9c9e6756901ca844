/*
 * Drives the game's top-level flow as a state machine over six states. Awake creates one instance
 * of each state and wires the allowed edges, and Start enters Preparing. Each frame the current
 * state gets Mono_Update. Other code switches state through the static Perform, which needs
 * instance to be set by Awake first.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

//  Grobal Game manager controling state transition like intro,start,battle,gameover
public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate>{

	public enum Translate{
		Prepare,
		Tutorial,
		Start,
		Play,
		End,
		Win
	}

	public static void Perform(Translate tran){
		instance.PerformTransition(tran);
	}

	public override void OnPhaseChange(Translate trans){}

	State_Preparing 	st_preparing;
	State_Tutorial		st_tutorial;
	State_Starting 		st_starting;
	State_Playing 		st_playing;
	State_Ending 		st_ending;
	State_Winning		st_winning;

	public AudioSource bgAudio;
	public AudioSource effectAudio;


	public static GameManager instance;

	public override void Awake(){
		
		base.Awake (); 
		instance = this;
		st_preparing = new State_Preparing(this);
		st_tutorial = new State_Tutorial(this);
		st_starting = new State_Starting(this);
		st_playing = new State_Playing(this);
		st_ending = new State_Ending(this);
		st_winning = new State_Winning(this);
			
		st_preparing.AddTransition(Translate.Start,st_starting);
		st_preparing.AddTransition(Translate.Tutorial,st_tutorial);
		st_tutorial.AddTransition(Translate.Start,st_starting);
		st_starting.AddTransition(Translate.Play,st_playing);
		st_playing.AddTransition(Translate.End,st_ending);
		st_playing.AddTransition(Translate.Win,st_winning);
		st_playing.AddTransition(Translate.Start,st_starting);
		st_winning.AddTransition(Translate.Tutorial,st_tutorial);
		st_ending.AddTransition(Translate.Start,st_starting);
		st_ending.AddTransition(Translate.Tutorial,st_tutorial);
	}

	// Use this for initialization
	void Start () {
		SetState(st_preparing,Translate.Prepare);

		bgAudio.volume = GameData.music;
	}
	
	// Update is called once per frame
	void Update () {
		if(curState != null){
			curState.Mono_Update();
		}
	}

	void OnDisable(){
		ClearCurState();
		StopAllCoroutines();
	}


	public static void BackToLobby(){

		// Level 1 and noAds players never get an ad here. Otherwise an interstitial is requested
		// about half the time, and the lobby scene loads either way.
		if(LevelData.curLevel > 1 && !GameData.noAds){

			if(Random.value < 0.5f){
				AdsManager.ShowInterstitial();
			}

		}

		SceneManager.LoadScene ("LobbyScene Android");
	}

	public static void Resurrect(){

		// The current cost is paid before it doubles, so successive resurrections cost for example
		// 10, then 20, then 40. Tutorial then moves on to Starting when the level is above 1.
		GameData.coins -= LevelData.resurrectCost;

		LevelData.resurrectCost *= 2;

		GameData.SaveGameData();

		Perform(Translate.Tutorial);
	}


}
