using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as example/ starts it, on its own saved progress, driven by the player's
/// commands; the log is kept to be read.
/// </summary>
public abstract class Play : IDisposable
{
	protected Player player;
	protected readonly List<string> log = new List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".prefs");

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		Application.logMessageReceived += Keep;
		UnityEngine.Random.InitState(7);
	}

	void Keep(string message, string stack, LogType type) { log.Add(message); }

	/// <summary>Starts the game in the lobby, with this saved progress, as after a restart.</summary>
	protected void Start(params (string key, int value)[] saved)
	{
		foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
		Engine.Reset();
		foreach (FieldInfo f in typeof(GameData).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(int)))
			f.SetValue(null, 0);
		player = new Player();
	}

	protected string Do(params string[] commands)
	{
		return string.Concat(commands.Select(c => player.Do(c)));
	}

	/// <summary>Play, the camera slide, the tutorial's pages, the deal: the cards can be picked.</summary>
	protected void PlayLevel()
	{
		Do("click Play", "wait 3");
		if (LevelData.curLevel == 0) Do("click Page0", "click Page1", "click Page2");
		if (LevelData.curLevel == 1) Do("click PageLevel2");
		Do("wait 4");
		Assert.True(RoundManager.enableClick);
	}

	protected int AdsShown() { return log.Count(l => l == "admob: an interstitial ad shows"); }

	/// <summary>Goes from the lobby into the chosen level and straight back, so many times.</summary>
	protected void BackToLobby(int times)
	{
		for (int i = 0; i < times; i++) Do("click Play", "wait 0.1", "click Pause", "click Quit", "wait 0.1");
	}

	/// <summary>Counts, from now on, the deals of the cards still face down.</summary>
	protected static List<int> Reshuffles()
	{
		var deals = new List<int>();
		LevelData.broad.setup_shufflable_cardIdentitys_Event.AddListener(ids => deals.Add(ids.Count));
		return deals;
	}

	protected static Card Face(CardType type)
	{
		return BroadManager.availableCards.First(c => c.identity.cardType == type && c.identity.state == CardIdentity.State.Prepare);
	}

	protected string Tap(Card card)
	{
		Vector3 p = card.transform.position;
		return Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	/// <summary>Picks goals until the level is won.</summary>
	protected void Win()
	{
		while (GameManager.instance.curPhase == GameManager.Translate.Play)
		{
			Tap(Face(CardType.Goal));
			Do("wait 5.5");
		}
	}

	static IEnumerable<GameObject> All(GameObject go)
	{
		yield return go;
		foreach (Transform t in go.transform)
			foreach (GameObject g in All(t.gameObject)) yield return g;
	}

	/// <summary>The first object of that name in the scene, active or not.</summary>
	protected static GameObject Find(string name)
	{
		return Engine.SceneRoots().SelectMany(All).First(g => g.name == name);
	}

	/// <summary>Loads a scene made of these objects alone, and runs its first frame.</summary>
	protected static void Scene(Action build)
	{
		Engine.Reset();
		Engine.scenes["Parts"] = build;
		Engine.Load("Parts");
		Engine.Frame();
	}

	protected static T Make<T>(string name) where T : Component { return new GameObject(name, typeof(T)).GetComponent<T>(); }

	public void Dispose()
	{
		Application.logMessageReceived -= Keep;
		Engine.Reset();
		File.Delete(prefs);
	}
}
