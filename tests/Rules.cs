/*
 * Checks the rules under the jobs one at a time: how the round tree stops on death, how lives
 * refill, which phase moves are allowed, the tutorial per level, LevelData's numbers, the deal and
 * the reshuffle, map sizes, GameData's saving, stars, interstitials, VR gaze picks,
 * SimpleStateMachine moves and WaitForValueGrow. Scene-level rules are played through Start and Do
 * as in the jobs, while LevelData, the state machine and the wait are driven directly on objects
 * made with Scene and Make.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Phase = GameManager.Translate;
using State = CardIdentity.State;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Rules : Play
{
	/// <summary>
	/// Reads the current GameManager each time, as in the game jobs.
	/// </summary>
	static Phase phase { get { return GameManager.instance.curPhase; } }

	[Fact]
	public void RoundTree_DeathStopsTheTree()
	{
		Start();
		PlayLevel();
		List<int> deals = Reshuffles();
		// After 7.5 seconds, 2.5 of the 10-second life remain, so the 3-second cost of a wrong
		// pick ends the game at once.
		Do("wait 7.5");
		Tap(Face(CardType.Wrong));
		Assert.Equal(Phase.End, phase);
		// With no current node the round tree raises no further reshuffle, so none follows the
		// loss.
		Assert.Null(RoundManager.instance.curNode);
		Do("wait 2");
		Assert.Empty(deals);
		Assert.Equal(Phase.End, phase);
	}

	[Fact]
	public void RoundTree_GoalRefillsItsColourAndDropsTheOtherBars()
	{
		Start(("highestLevel", 2));
		PlayLevel();
		// Level 2 deals three lives.
		Assert.Equal(3, Life.count);
		Card goal = Face(CardType.Goal);
		// The goal's colour tag picks which life bar it refills.
		int bar = (int)goal.identity.rewardAsset.colorTag;
		float[] before = Life.dic.Values.Select(l => l.life).ToArray();
		Tap(goal);
		Do("wait 4.5");
		// After the pick the goal's bar is full, while every other bar ends exactly 3 below where
		// it stood at the tap.
		for (int i = 0; i < 3; i++)
			Assert.Equal(i == bar ? Life.dic[i].lifeMax : before[i] - 3, Life.dic[i].life, 3);
	}

	[Fact]
	public void GameManager_MovesOnlyAlongItsTable()
	{
		Start();
		Do("click Play", "wait 3");
		Assert.Equal(Phase.Tutorial, phase);
		// From Tutorial neither Play nor Win is a legal move, so both calls are ignored.
		GameManager.Perform(Phase.Play);
		GameManager.Perform(Phase.Win);
		Assert.Equal(Phase.Tutorial, phase);
		Do("click Page0", "click Page1", "click Page2", "wait 4");
		Assert.Equal(Phase.Play, phase);
		// From Play, moves to Tutorial and Prepare are refused as well.
		GameManager.Perform(Phase.Tutorial);
		GameManager.Perform(Phase.Prepare);
		Assert.Equal(Phase.Play, phase);
		Do("wait 1");
		// A second into play, card clicks are enabled.
		Assert.True(RoundManager.enableClick);
	}

	[Fact]
	public void Tutorial_OnePageOnTheSecondLevelNoneLater()
	{
		Start(("highestLevel", 1));
		Do("click Play", "wait 3");
		var tutorial = Find("Panel_Tutorial").GetComponent<Panel_Tutorial>();
		// Level 1 shows its single page instead of level 0's pages.
		Assert.True(tutorial.page_level1.activeSelf);
		Assert.False(tutorial.pages_level0[0].activeSelf);
		Do("click PageLevel2");
		Assert.Equal(Phase.Start, phase);

		Start(("highestLevel", 2));
		Do("click Play", "wait 3");
		// From level 2 on there is no tutorial: three seconds after Play the game is already in
		// Start.
		Assert.Equal(Phase.Start, phase);
		Assert.False(tutorial.image_base.activeSelf);
	}

	[Fact]
	public void LevelData_GoalRewardsStarsLivesAndReviveCost()
	{
		Scene(() => Make<LevelData>("LevelData"));
		// curLevel is clamped to 0..11.
		LevelData.curLevel = 20;
		Assert.Equal(11, LevelData.curLevel);
		LevelData.curLevel = -1;
		Assert.Equal(0, LevelData.curLevel);

		// Lives per level and seconds per life for levels 0 to 3.
		int[] lives = { 1, 2, 3, 3 };
		float[] seconds = { 10, 15, 20, 30 };
		for (int level = 0; level < 4; level++)
		{
			LevelData.curLevel = level;
			LevelData.instance.SetupLevelLifeGoal(level);
			Assert.Equal(lives[level], Life.count);
			Assert.All(Life.dic.Values, l => Assert.Equal(seconds[level], l.life));
		}
		Assert.Equal(187, LevelData.score);
		// At level 3 the revive cost is (3 + 1) * 15 = 60, and a reset gives the same value.
		Assert.Equal(60, LevelData.resurrectCost = (LevelData.curLevel + 1) * 15);
		LevelData.ResetResurrectCost();
		Assert.Equal(60, LevelData.resurrectCost);

		// The same level again, as on a revive: full lives, the score kept.
		LevelData.score = 7;
		Life.dic[1].life = 0;
		Assert.True(Life.isDead);
		// Setting up the same level again refills the lives but keeps the score.
		LevelData.instance.SetupLevelLifeGoal(3);
		Assert.Equal(7, LevelData.score);
		Assert.False(Life.isDead);

		LevelData.curLevel = 0;
		LevelData.instance.SetupLevelLifeGoal(0);
		// Level 0's goal is 30, and its score reward shrinks as the argument grows, down to
		// nothing at 10.
		Assert.Equal(30, LevelData.score);
		Assert.Equal(20, LevelData.Get_ScoreReward(0));
		Assert.Equal(0, LevelData.Get_ScoreReward(10));
		float[] times = { 3, 5, 15, 25 };
		for (int stars = 3; stars >= 0; stars--)
		{
			// The level timer picks the stars: 3 seconds gives 3 stars, 5 gives 2, 15 gives 1 and
			// 25 gives none.
			LevelData.levelTimer = times[3 - stars];
			Assert.Equal(stars, LevelData.Get_LevelStar());
		}
		LevelData.curLevel = 2;
		LevelData.curLevelStars = 3;
		Assert.Equal(40, LevelData.Get_ScoreReward(0));
		// gainCoins is (level + 1) * stars: (2 + 1) * 3 = 9.
		Assert.Equal(9, LevelData.gainCoins);
		LevelData.curLevel = 11;
		LevelData.instance.SetupLevelLifeGoal(11);
		// The endless level 11 starts its score at 0.
		Assert.Equal(0, LevelData.score);
	}

	/// <summary>
	/// Captures one deal's identities by listening to the setup event, then removes the listener so
	/// later deals leave the result alone.
	/// </summary>
	static List<CardIdentity> Deal(int level, int total)
	{
		List<CardIdentity> dealt = null;
		LevelData.curLevel = level;
		UnityEngine.Events.UnityAction<List<CardIdentity>> keep = ids => dealt = ids.ToList();
		LevelData.broad.setup_available_cardIdentitys_Event.AddListener(keep);
		LevelData.broad.Setup_available_cardIdentitys(total);
		LevelData.broad.setup_available_cardIdentitys_Event.RemoveListener(keep);
		return dealt;
	}

	static int[] Count(List<CardIdentity> ids)
	{
		// Returns the number of goal, wrong and spin cards, in that order.
		return new[] { CardType.Goal, CardType.Wrong, CardType.Spin }.Select(t => ids.Count(id => id.cardType == t)).ToArray();
	}

	[Fact]
	public void Deal_CountsPerLevelAndReshuffleOfFaceDownCardsOnly()
	{
		Start();
		Do("click Play", "wait 0.1");
		Assert.Equal(new[] { 1, 3, 0 }, Count(Deal(0, 4)));
		Assert.Equal(new[] { 1, 2, 1 }, Count(Deal(1, 4)));
		List<CardIdentity> ids = Deal(2, 6);
		Assert.Equal(new[] { 2, 3, 1 }, Count(ids));
		// A goal card's third sprite is its second with _x_ changed to _y_; wrong cards show the
		// same sprite twice.
		Assert.All(ids.Where(id => id.cardType == CardType.Goal), id => Assert.Equal(id.sprites[1].name.Replace("_x_", "_y_"), id.sprites[2].name));
		Assert.All(ids.Where(id => id.cardType == CardType.Wrong), id => Assert.Equal(id.sprites[1], id.sprites[2]));

		ids[0].Perform(State.Miss);
		ids[3].Perform(State.Achieve);
		List<CardIdentity> reshuffled = null;
		LevelData.broad.setup_shufflable_cardIdentitys_Event.AddListener(list => reshuffled = list.ToList());
		// A reshuffle keeps picked and missed cards in place as the same objects and redeals only
		// the face-down ones.
		LevelData.broad.Setup_shufflable_cardIdentitys();
		Assert.Same(ids[0], reshuffled[0]);
		Assert.Same(ids[3], reshuffled[3]);
		Assert.Equal(State.Miss, ids[0].state);
		Assert.Equal(4, reshuffled.Count(id => id.state == State.Prepare));
		Assert.Single(reshuffled, id => id.state == State.Prepare && id.cardType == CardType.Spin);
	}

	[Fact]
	public void Map_SizesAndLocks()
	{
		Start();
		Do("click Play", "wait 0.1");
		int[] cells = { 4, 4, 6, 8, 10, 12, 14, 16, 16 }, locks = { 4, 4, 2, 0, 0, 0, 0, 0, 0 };
		for (int size = 0; size < cells.Length; size++)
		{
			// Cell and lock counts for map sizes 0 to 8.
			MapManager.size = size;
			Assert.Equal(cells[size], MapManager.curCoords.Count);
			Assert.Equal(locks[size], MapManager.lockCoords.Count);
		}
		List<Int2> largest = MapManager.curCoords;
		MapManager.size = 11;
		// Sizes past 8 reuse the largest layout's list.
		Assert.Same(largest, MapManager.curCoords);
		MapManager.size = 2;
		Assert.Equal(2, Do("show").Split("Lock: lock").Length - 1);
	}

	[Fact]
	public void GameData_HighestLevelOnlyRisesAndTheBestEndlessScoreIsKept()
	{
		Start(("highestLevel", 4), ("endlessScore", 50), ("levelStar2", 2));
		// The selected level starts at the highest reached, and totalStars sums the saved stars.
		Assert.Equal(4, GameData.selectedLevel);
		Assert.Equal(2, GameData.totalStars);
		GameData.highestLevel = 2;
		// highestLevel only rises: 2 is ignored, while 6 is kept.
		Assert.Equal(4, GameData.highestLevel);
		GameData.highestLevel = 6;
		GameData.endlessScore = 30;
		// endlessScore keeps the best: 30 does not replace 50, but 80 does.
		Assert.Equal(50, GameData.endlessScore);
		GameData.endlessScore = 80;
		GameData.SavePlayerProgress();
		Assert.Equal(6, PlayerPrefs.GetInt("highestLevel"));
		Assert.Equal(80, PlayerPrefs.GetInt("endlessScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelStar2"));
	}

	[Fact]
	public void Stars_ByTimeAndTheBestKept()
	{
		Start(("levelStar0", 3));
		PlayLevel();
		Do("wait 3.4");
		Win();
		Do("wait 1.6");
		// With 3.4 seconds gone this win earns 2 stars; the saved best of 3 stays, and coins rise
		// by (0 + 1) * 2 = 2.
		Assert.Equal(2, LevelData.curLevelStars);
		Assert.Equal(3, GameData.levelStars[0]);
		Assert.Equal(2, GameData.coins);
	}

	[Fact]
	public void Interstitial_OnlyPastTheSecondLevelAndWithAds()
	{
		Start(("highestLevel", 1));
		// Level 1 is not past the second level, and noAds blocks ads at level 2, so neither run
		// shows an ad.
		BackToLobby(6);
		Start(("highestLevel", 2), ("noAds", 1));
		BackToLobby(6);
		Assert.Equal(0, AdsShown());
	}

	[Fact]
	public void VR_CardsAreChosenByGazeNotByTap()
	{
		Start();
		Do("toggle VR on", "click Play", "wait 3.5", "tilt -0.1 0", "wait 2", "tilt 0 0", "wait 6");
		Assert.Equal(Phase.Start, phase);
		Do("wait 4");
		Card goal = Face(CardType.Goal);
		// In VR mode a tap does not pick a card.
		Tap(goal);
		Assert.Equal(State.Prepare, goal.identity.state);

		Vector3 p = goal.transform.position;
		// Yaw and pitch aim from a viewpoint 10 units from the card plane: a card at x 10, y 0
		// gives a yaw of 45 degrees and a pitch of 0.
		float yaw = Mathf.Atan2(p.x, 10) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(p.y, (float)Math.Sqrt(100 + p.x * p.x)) * Mathf.Rad2Deg;
		// The angles are negated and divided by 60 to make the tilt values, and the invariant
		// culture keeps a dot as the decimal mark in the step text.
		Do(string.Format(CultureInfo.InvariantCulture, "tilt {0} {1}", -pitch / 60, -yaw / 60), "wait 1", "tilt 0 0", "wait 1.5");
		// Holding the gaze on the goal for a second picks it.
		Assert.Equal(State.Achieve, goal.identity.state);
	}

	/// <summary>
	/// The map lists the allowed next states: a goes only to b, b to c or a, and c only to a. A and
	/// C finish after a frame, while B takes a second.
	/// </summary>
	class Machine : SimpleStateMachine
	{
		public List<string> ran = new List<string>();
		public StateEventHandler a, b, c;

		void Awake()
		{
			a = A;
			b = B;
			c = C;
			map.Add(a, new List<StateEventHandler> { b });
			map.Add(b, new List<StateEventHandler> { c, a });
			map.Add(c, new List<StateEventHandler> { a });
		}

		/// <summary>
		/// Go exposes Perform so the test can request moves.
		/// </summary>
		public void Go(StateEventHandler state) { Perform(state); }
		IEnumerator A() { ran.Add("A"); yield return null; }
		IEnumerator B() { ran.Add("B"); yield return new WaitForSeconds(1); }
		IEnumerator C() { ran.Add("C"); yield return null; }
	}

	[Fact]
	public void SimpleStateMachine_AllowedMovesAndOnePendingJob()
	{
		Machine m = null;
		Scene(() => m = Make<Machine>("Machine"));
		m.Go(m.a);
		Engine.Run(0.1f);
		// c is refused from a; b is accepted, and while B runs c is kept as the pending job and
		// the later a does not run.
		m.Go(m.c);
		m.Go(m.b);
		m.Go(m.c);
		m.Go(m.a);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "A", "B" }, m.ran);
		Engine.Run(1);
		// C runs once B's second is up.
		Assert.Equal(new[] { "A", "B", "C" }, m.ran);
	}

	class Grower : MonoBehaviour
	{
		public List<float> shares = new List<float>();
		public int passed;
		WaitForValueGrow wait;
		/// <summary>
		/// The wait runs for 0.5 seconds and reports each share through shares.Add.
		/// </summary>
		void Awake() { wait = new WaitForValueGrow(0.5f, shares.Add); }
		public IEnumerator Twice()
		{
			yield return wait;
			passed++;
			yield return wait;
			passed++;
		}
	}

	[Fact]
	public void WaitForValueGrow_SharesGrowToOneEachTimeItIsYielded()
	{
		Grower g = null;
		Scene(() => g = Make<Grower>("Grower"));
		g.StartCoroutine(g.Twice());
		Engine.Run(0.6f);
		Assert.Equal(1, g.passed);
		// The first wait's shares climb from 0 to exactly 1, about 30 of them in half a second.
		List<float> first = g.shares.Take(g.shares.IndexOf(1f) + 1).ToList();
		Assert.Equal(0f, first[0]);
		Assert.Equal(first.OrderBy(s => s), first);
		Assert.InRange(first.Count, 30, 32);
		Engine.Run(0.6f);
		Assert.Equal(2, g.passed);
		// Yielding the same wait again restarts it from 0, so both 0 and 1 appear twice.
		Assert.Equal(2, g.shares.Count(s => s == 0));
		Assert.Equal(2, g.shares.Count(s => s == 1));
	}
}
