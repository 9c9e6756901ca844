/*
 * Plays the game scene through the Play base's helpers and checks what each step leaves in the
 * singletons, the board widgets and the saved prefs. Each test begins with Start, sometimes
 * seeding saved keys such as highestLevel or coins, and most then call PlayLevel before acting on
 * the cards. Do runs scripted steps in order, and its waits advance time, so the second counts
 * line up with the scene's own animations and clocks. Level 0 gives one life of 10 seconds, and
 * several waits here are sized against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Phase = GameManager.Translate;

/// <summary>The game scene's jobs, played through example/ as a player plays them.</summary>
public class GameJobs : Play
{
	/// <summary>
	/// Read through GameManager.instance on every access, so after a new Start it reflects the
	/// freshly built scene.
	/// </summary>
	static Phase phase { get { return GameManager.instance.curPhase; } }
	/// <summary>
	/// Looked up by name on each access rather than kept, so it never holds a panel from an earlier
	/// scene.
	/// </summary>
	static Panel_Board board { get { return Find("Panel_Board").GetComponent<Panel_Board>(); } }

	[Fact]
	public void G1_IntroSlidesTheCamerasApartThenTheTutorial()
	{
		Start();
		Do("click Play", "wait 1");
		// One second after Play the left camera still covers the whole width; by three seconds the
		// two views sit side by side, each half wide.
		Assert.Equal(1f, UIManager.instance.cameraL.rect.width);
		Do("wait 2");
		Assert.Equal(0.5f, UIManager.instance.cameraL.rect.width);
		Assert.Equal(0.5f, UIManager.instance.cameraR.rect.x);
		var tutorial = Find("Panel_Tutorial").GetComponent<Panel_Tutorial>();
		Assert.Equal(Phase.Tutorial, phase);
		Assert.True(tutorial.pages_level0[0].activeSelf);
		// Each page click shows the next page and hides the current one; the third click ends the
		// tutorial in the Start phase.
		Do("click Page0");
		Assert.True(tutorial.pages_level0[1].activeSelf && !tutorial.pages_level0[0].activeSelf);
		Do("click Page1", "click Page2");
		Assert.Equal(Phase.Start, phase);
		Assert.False(tutorial.image_base.activeSelf);
	}

	[Fact]
	public void G2_DealFillsTheLevelsMap()
	{
		Start();
		// Three seconds covers the camera slide, then the three page clicks pass the level 0
		// tutorial.
		Do("click Play", "wait 3", "click Page0", "click Page1", "click Page2", "wait 0.5");
		Assert.Contains("Level: \"第 1 关\"", Do("show"));
		// Four seconds after the tutorial the first deal is done: map size 0, four locked cells,
		// one goal among four cards, one life and a goal of 30.
		Do("wait 3.5");
		Assert.Equal(0, MapManager.size);
		Assert.Equal(4, MapManager.lockCoords.Count);
		// Splitting on a marker that occurs n times gives n + 1 pieces, hence the minus one.
		Assert.Equal(4, Do("show").Split("Lock: lock").Length - 1);
		Assert.Equal(4, BroadManager.availableCards.Count);
		Assert.Single(BroadManager.availableCards, c => c.identity.cardType == CardType.Goal);
		Assert.Equal(3, BroadManager.availableCards.Count(c => c.identity.cardType == CardType.Wrong));
		// Vector3 == compares within Unity's small tolerance, so slight float drift in placement
		// still passes.
		Assert.All(BroadManager.availableCards, c => Assert.True(c.transform.position == MapManager.GetPosition(c.coord)));
		Assert.Single(Life.dic);
		Assert.Equal("30", board.text_goal.text);
	}

	[Fact]
	public void G3_ClockDrainsTheLives()
	{
		Start();
		PlayLevel();
		float life = Life.dic[0].life;
		Do("wait 2");
		// Life counts seconds, so two seconds of waiting take about 2 from it; the window allows
		// for frame steps.
		Assert.InRange(life - Life.dic[0].life, 1.95f, 2.05f);
		Assert.Equal(LevelData.levelTimer.ToSecond(), Find("Panel_HUD").GetComponent<Panel_HUD>().text_time.text);
		// The board bars mirror Life's fill to two decimals.
		Assert.Equal(Life.dic[0].fillAmount, board.bars[0].fillAmount, 2);
		Assert.False(board.warningSigns[0].activeSelf);
		Do("wait 5");
		// Seven seconds into a 10-second life leaves a fill near 0.3, below the 0.4 at which the
		// warning sign shows.
		Assert.True(board.bars[0].fillAmount < 0.4f);
		Assert.True(board.warningSigns[0].activeSelf);
		// The claw maps fill 0..1 onto y -200..200: at fill 0.3 it sits at 0.3 * 400 - 200 = -80.
		Assert.Equal(board.bars[0].fillAmount * 400 - 200, board.clawTrans[0].localPosition.y, 3);
	}

	[Fact]
	public void G4_GoalPickScoresAndDealsAnew()
	{
		Start();
		PlayLevel();
		Card goal = Face(CardType.Goal);
		int score = LevelData.score;
		Tap(goal);
		// Picking the goal marks it Achieve and sends every other card to Cleanup; the earned
		// amount is positive and shown on the goal card.
		Assert.Equal(CardIdentity.State.Achieve, goal.identity.state);
		Assert.All(BroadManager.availableCards.Where(c => c != goal), c => Assert.Equal(CardIdentity.State.Cleanup, c.identity.state));
		int earned = LevelData.earnedScore;
		Assert.True(earned > 0);
		Assert.Equal(earned.ToString(), goal.text_power.text);

		// A second tap on the card already picked changes nothing.
		Tap(goal);
		Assert.Equal(earned, LevelData.earnedScore);

		Do("wait 5.5");
		// The score is what remains of the goal, so once the round ends it falls by exactly what
		// was earned.
		Assert.Equal(score - earned, LevelData.score);
		Assert.Equal(LevelData.score.ToString(), board.text_goal.text);
		// The goal pick refills the life, and the next deal puts every card back in Prepare with
		// exactly one goal.
		Assert.True(Life.dic[0].fillAmount > 0.95f);
		Assert.All(BroadManager.availableCards, c => Assert.Equal(CardIdentity.State.Prepare, c.identity.state));
		Assert.Single(BroadManager.availableCards, c => c.identity.cardType == CardType.Goal);
	}

	[Fact]
	public void G5_WrongPickCostsLifeAndDealsTheRestAgain()
	{
		Start();
		PlayLevel();
		// The check after the pick expects exactly one reshuffle in this list.
		List<int> deals = Reshuffles();
		Card wrong = Face(CardType.Wrong);
		float life = Life.dic[0].life;
		Tap(wrong);
		Assert.Equal(CardIdentity.State.Miss, wrong.identity.state);
		Assert.True(wrong.iconMiss.activeSelf);
		// A wrong pick takes 3 seconds of life at once; the extra 0.05 covers the clock's own
		// drain around the tap.
		Assert.InRange(life - Life.dic[0].life, 3f, 3.05f);
		Assert.True(board.obj_speedUp.activeSelf);
		Do("wait 1.5");
		Assert.Single(deals);
		Assert.Equal(CardIdentity.State.Miss, wrong.identity.state);
		// The missed card stays Miss and out of the redeal, while the three others come back in
		// Prepare.
		Assert.Equal(3, BroadManager.availableCards.Count(c => c.identity.state == CardIdentity.State.Prepare));
		Assert.Single(BroadManager.availableCards, c => c.identity.cardType == CardType.Goal);
	}

	[Fact]
	public void G6_SpinPickDealsTheFaceDownCardsAgain()
	{
		// Level 1 deals one spin card alongside one goal and two wrong cards.
		Start(("highestLevel", 1));
		PlayLevel();
		List<int> deals = Reshuffles();
		int score = LevelData.score;
		Tap(Face(CardType.Spin));
		Do("wait 1.5");
		Assert.Single(deals);
		// A spin pick neither earns nor costs score, and unlike a wrong pick the spin card itself
		// also returns to Prepare.
		Assert.Equal(score, LevelData.score);
		Assert.All(BroadManager.availableCards, c => Assert.Equal(CardIdentity.State.Prepare, c.identity.state));
		Assert.Single(BroadManager.availableCards, c => c.identity.cardType == CardType.Spin);
	}

	[Fact]
	public void G7_WinSavesStarsCoinsAndMovesOn()
	{
		Start();
		PlayLevel();
		Win();
		Assert.Equal(Phase.Win, phase);
		Do("wait 1.6");
		Panel_Settle settle = UIManager.instance.panel_settle;
		Assert.True(settle.gameObject.activeSelf);
		int stars = GameData.levelStars[0];
		// A quick win at level 0 earns three stars, and coins rise by (level + 1) * stars: 1 * 3 =
		// 3.
		Assert.Equal(3, stars);
		Assert.Equal("第 1 关", settle.text_level.text);
		Assert.Equal("+ 3", settle.text_gainCoins.text);
		Assert.Equal("star_earned", settle.image_stars[2].sprite.name);
		Assert.Equal(3, GameData.coins);
		// Winning level 0 raises the saved highestLevel to 1 and stores the stars under
		// levelStar0.
		Assert.Equal(1, PlayerPrefs.GetInt("highestLevel"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelStar0"));
		Do("wait 5.1");
		Assert.False(settle.gameObject.activeSelf);
		// Once the settle panel closes the game moves to level 1, whose tutorial comes next.
		Assert.Equal(1, LevelData.curLevel);
		Assert.Equal(Phase.Tutorial, phase);
	}

	[Fact]
	public void G8_LossShowsTheGameOverPanel()
	{
		Start();
		PlayLevel();
		// Ten seconds drains the 10-second level 0 life entirely.
		Do("wait 10");
		Assert.Equal(Phase.End, phase);
		Assert.True(board.fire.activeSelf);
		Assert.Equal(Color.gray, Find("Background").GetComponent<Image>().color);
		Do("wait 2.6");
		Panel_GameOver over = UIManager.instance.panel_gameOver;
		Assert.True(over.gameObject.activeSelf);
		// The revive cost is (level + 1) * 15, so 15 at level 0.
		Assert.Equal("15", over.text_resurrectCost.text);
		Assert.Equal(LevelData.levelTimer.ToSecond(), over.text_time.text);
		Assert.True(over.btn_resurrect.gameObject.activeSelf);
		Do("wait 8.4");
		// The revive button is offered for a limited time and is gone 8.4 seconds after the panel
		// appeared.
		Assert.False(over.btn_resurrect.gameObject.activeSelf);
	}

	[Fact]
	public void G9_ReviveSpendsCoinsAndGoesOn()
	{
		// Forty coins pay for one revive at 15 but not for a second at 30.
		Start(("coins", 40));
		PlayLevel();
		Tap(Face(CardType.Goal));
		Do("wait 5.5");
		int score = LevelData.score;
		// Thirteen seconds outlasts the refilled 10-second life and the delay before the game over
		// panel.
		Do("wait 13", "click Revive");
		Assert.Equal(25, GameData.coins);
		Assert.Equal(25, PlayerPrefs.GetInt("coins"));
		// Each revive raises the next cost, here from 15 to 30.
		Assert.Equal(30, LevelData.resurrectCost);
		// A revive replays the tutorial and the deal, keeping the score and refilling the life.
		Do("click Page0", "click Page1", "click Page2", "wait 4");
		Assert.Equal(Phase.Play, phase);
		Assert.Equal(score, LevelData.score);
		Assert.True(Life.dic[0].fillAmount > 0.95f);

		// Without enough coins a revive goes back to the lobby.
		Do("wait 13", "click Revive", "wait 0.1");
		Assert.Equal(Scenes.Lobby, Engine.activeScene);
		Assert.Equal(25, GameData.coins);
	}

	[Fact]
	public void G10_PauseStopsTheClockAndDimsTheCards()
	{
		Start();
		PlayLevel();
		Do("click Pause");
		Assert.True(GameData.isPause);
		Card goal = Face(CardType.Goal);
		SpriteRenderer left = goal.icon_displays[1].GetComponent<SpriteRenderer>();
		// Pausing dims the card icons to 0.6 grey; taps are then ignored and the clock stands
		// still.
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f), left.color);
		float life = Life.dic[0].life;
		Tap(goal);
		Do("wait 1");
		Assert.Equal(life, Life.dic[0].life);
		Assert.Equal(CardIdentity.State.Prepare, goal.identity.state);

		Do("click Panel_Pause/Continue", "wait 1");
		Assert.False(GameData.isPause);
		Assert.Equal(Color.white, left.color);
		// Continue restores the icons and the clock runs again.
		Assert.True(Life.dic[0].life < life);
		Do("click Pause", "click Quit", "wait 0.1");
		Assert.Equal(Scenes.Lobby, Engine.activeScene);
	}

	[Fact]
	public void G11_BackToTheLobbyWithAnAdAboutHalfTheTime()
	{
		// Level 2 is the first level past the second, where interstitials can appear.
		Start(("highestLevel", 2));
		Do("click Play", "wait 0.1");
		// Taken in a separate non-inlined method so no strong reference to these components
		// lingers in this frame's locals.
		WeakReference[] left = Watch();
		Do("click Pause", "click Quit", "wait 0.1");
		BackToLobby(9);
		Assert.Equal(Scenes.Lobby, Engine.activeScene);
		// Whether an ad shows is random, so any count from two to eight is accepted.
		Assert.InRange(AdsShown(), 2, 8);
		// The game scene's objects are let go by the events that outlive the scene.
		GC.Collect();
		// The middle wait runs finalizers, and the second collection reclaims objects those
		// finalizers had held back.
		GC.WaitForPendingFinalizers();
		GC.Collect();
		Assert.All(left, w => Assert.False(w.IsAlive));
	}

	/// <summary>Watches, weakly, game-scene objects that listen to events outliving the scene.</summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static WeakReference[] Watch()
	{
		// Each of these components listens to an event that lives beyond the game scene.
		Component[] listeners = { Find("Background").GetComponent<ChangeColor>(), Find("Card(Clone)").GetComponent<Card>(), board };
		// Weak references let the garbage collector reclaim the targets once nothing else holds
		// them.
		return listeners.Select(o => new WeakReference(o)).ToArray();
	}

	[Fact]
	public void G12_ShareHandsTheTextToFacebook()
	{
		Start();
		PlayLevel();
		Win();
		// The settle panel's share button sends text with the stars earned, and the panel stays
		// open afterwards.
		Do("wait 1.6", "click Panel_Settle/Share", "wait 5");
		Assert.Contains("Facebook share: Look, I've got 3 stars!", log);
		Assert.True(UIManager.instance.panel_settle.gameObject.activeSelf);

		// Next leads to level 1 and its one-page tutorial; 23 seconds is long enough to lose and
		// reach the game over panel, whose share text carries the score.
		Do("click Next", "click PageLevel2", "wait 23");
		Do("click Panel_GameOver/Share");
		Assert.Contains("Facebook share: Beat my score : 0", log);
	}

	[Fact]
	public void G13_SignInChecksAchievementsAndSavesReportTheScore()
	{
		Start(("endlessScore", 77));
		// Start signs in and logs the achievement check; the very next log line must be its error.
		int signedIn = log.IndexOf("Authenticated, checking achievements");
		Assert.True(signedIn >= 0);
		Assert.Equal("Error: no achievements found", log[signedIn + 1]);
		// Saving reports the stored endless score to the endlessScore leaderboard.
		GameData.SavePlayerProgress();
		Assert.Contains("Reporting score 77 on leaderboard endlessScore", log);
		Assert.Contains("Reported score successfully", log);
	}

	[Fact]
	public void G14_EndlessScoreClimbsAndIsKept()
	{
		// Level 11 is the endless level: sixteen cards and a score that starts at 0 and climbs.
		Start(("highestLevel", 11));
		PlayLevel();
		Assert.Equal(11, LevelData.curLevel);
		Assert.Equal(16, BroadManager.availableCards.Count);
		Assert.Equal(0, LevelData.score);
		Tap(Face(CardType.Goal));
		Do("wait 5.5");
		int score = LevelData.score;
		Assert.True(score > 0);
		Assert.Equal(Phase.Play, phase);
		Do("wait 45");
		// Forty-five seconds outlasts the life; the score at that point is saved as the best
		// endless score and shown on the game over panel.
		Assert.Equal(Phase.End, phase);
		Assert.Equal(score, GameData.endlessScore);
		Assert.Equal(score, PlayerPrefs.GetInt("endlessScore"));
		Assert.Equal(score.ToString(), UIManager.instance.panel_gameOver.score.text);
	}

	[Fact]
	public void G15_VRModeChoosesByGaze()
	{
		Start();
		// In VR mode the pointer and the gyro panel are active, and the views are already split
		// one second after Play.
		Do("toggle VR on", "click Play", "wait 1");
		Assert.True(Find("Pointer").activeSelf);
		Assert.True(Find("Panel_GyroCtrl").activeSelf);
		Assert.Equal(0.5f, UIManager.instance.cameraR.rect.x);
		Assert.False(UIManager.instance.panel_prepareVR.gaze_btn.activeSelf);
		Do("wait 2.5");
		Assert.True(UIManager.instance.panel_prepareVR.gaze_btn.activeSelf);
		// A small tilt held for two seconds and then released works the gaze button and leads to
		// the tutorial.
		Do("tilt -0.1 0", "wait 2", "tilt 0 0", "wait 1.5");
		Assert.Equal(Phase.Tutorial, phase);
		var pointer = Find("Pointer").GetComponent<GyroMover>();
		Do("wait 0.5");
		// With the device level the pointer settles at no rotation, and a tilt turns it.
		Assert.True(pointer.transform.rotation == Quaternion.identity);
		Do("tilt 0 -0.5", "wait 0.2");
		Assert.False(pointer.transform.rotation == Quaternion.identity);
	}

	[Fact]
	public void G16_ProgressIsKeptAcrossRestarts()
	{
		Start();
		// Music is turned off here so the restart can show that the setting survived.
		Do("click Settings", "toggle Music off", "click Panel_Setting/Close");
		PlayLevel();
		Win();
		Do("wait 1.6");

		// The restart reads a copy of the saved file.
		string copy = Path.GetTempFileName();
		File.Copy(System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"), copy, true);
		// Pointing PLAYERPREFS_PATH at the copy makes the following Start load from it.
		System.Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", copy);
		Start();
		// The restart shows the three stars and coins won, selects level 1, opens its lobby card
		// and keeps the music off.
		Assert.Contains("TotalStars: \"3\"", Do("show"));
		Assert.Equal(3, GameData.coins);
		Assert.Equal(1, GameData.selectedLevel);
		Assert.True(Panel_Base.GyroCtrl.dic[0].lobbyCards[1].toggle.interactable);
		Assert.False(UILobbyManager.instance.bgAudio.isPlaying);
		// The temporary copy is removed once checked.
		File.Delete(copy);
	}
}
