/*
 * Holds the running level's state in statics: score, timers, lives, target score and star rating.
 * Nested Broad fills a fixed pool of CardIdentity objects with goal, wrong and spin cards drawn
 * from the nested Deck. Deck limits draws to heroes unlocked by curLevel. Deck.Init and Broad.Init
 * must run before the Setup methods, and Awake must set instance before score, deck or broad is
 * used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class LevelData : MonoBehaviour
{
    public UnityEvent update_score_Event;
    public UnityEvent update_totalScore_Event;
    public UnityEvent update_speed_Event;

    public static int curLevel
    {
        get { return _curLevel; }
        // Clamped to 0..11, the indices of the level time tables.
        set { _curLevel = Mathf.Clamp(value, 0, startLevelTimes.Length - 1); }
    }
    /// <summary>
    /// E.g. curLevel 2 with 3 stars earns 9 coins.
    /// </summary>
    public static int gainCoins { get { return (curLevel + 1) * curLevelStars; } }
    public static Deck deck { get { return instance._deck; } }
    public static Broad broad { get { return instance._broad; } set { instance._broad = value; } }
    public static int lastLevel;
    public static int curLevelStars;
    public static int achieveNum;
    public static int resurrectCost;
    public static int earnedScore;
    public static int score
    {
        get { return _score; }
        set
        {
            // Negative values become 0, and every assignment raises update_score_Event.
            _score = value > 0 ? value : 0;
            instance.update_score_Event.Invoke();
        }
    }
    private static int goal;
    private static int _score;
    private Deck _deck = new Deck();
    private Broad _broad = new Broad();
    public static float gameTimer;
    public static float levelTimer;
    public static float rewardTimer;
    private static int _curLevel = 0;

    private static readonly float[] startLevelTimes = new float[] { 10f, 15f, 20f, 30f, 31f, 32f, 33f, 34f, 36f, 38f, 40f, 40f };
    private static readonly float[] predictLevelTimes = new float[] { 20f, 25f, 40f, 60f, 100f, 120f, 140f, 160f, 180f, 190f, 200f, 0f };
    private const float balanceInterval = 3.6f;
    public static LevelData instance;

    public void SetupLevelLifeGoal(int level)
    {
        int lifeNum = 3;
        // Levels 0 and 1 get 1 and 2 lives; later levels get 3.
        for (int i = level; i < 2; i++) { lifeNum--; }
        InstancesDic<Life>.dic.Clear();
        for (int i = 0; i < lifeNum; i++)
        {
            InstancesDic<Life>.CreateInstance(i);
            // Each life starts full at the level's start time, e.g. 10 at level 0.
            InstancesDic<Life>.dic[i].Setup(startLevelTimes[level]);
        }

        // Replaying the same level keeps its goal, score and levelTimer; only rewardTimer resets.
        if (level != lastLevel)
        {
            // 计算本关目标分数
            int timeReward = Get_ScoreReward(balanceInterval);
            // The reward uses curLevel, not level: with curLevel 1, Get_ScoreReward(3.6) is 5 and
            // ceil(25/3.6) is 7, so goal and starting score are 35. Level 11 predicts 0, giving
            // goal 0.
            goal = Mathf.CeilToInt(predictLevelTimes[level] / balanceInterval) * timeReward;
            score = goal;
            levelTimer = 0f;

            lastLevel = level;
        }

        rewardTimer = 0f;
    }

    public static void DamageLifes(float damage)
    {
        for (int i = 0; i < InstancesDic<Life>.count; i++)
        {
            // Life's setter stops each value at 0.
            InstancesDic<Life>.dic[i].life -= damage;
        }
    }

    public static float Get_LifeReward()
    {
        // Larger the sooner it is claimed: at rewardTimer 3.6 it is 10.8, at 0 about 39.
        return balanceInterval * Mathf.Pow(0.7f, rewardTimer - balanceInterval) * 3f;
    }

    public static int Get_ScoreReward(float time)
    {
        // Decays by a factor of 0.7 per second and truncates; e.g. curLevel 0 gives 20 at time 0
        // and 5 at 3.6.
        return (int)(Mathf.Pow(0.7f, time) * 20f * (curLevel / 2 + 1));
    }

    public static int Get_LevelStar()
    {
        // goal / Get_ScoreReward is integer division before scaling; with goal 35 on curLevel 1
        // the thresholds are 4.8, 13 and 25.2 seconds for 3, 2 and 1 stars.
        if (levelTimer < goal / Get_ScoreReward(1.6f) * 1.6f)
        {
            return 3;
        }
        else if (levelTimer < goal / Get_ScoreReward(2.6f) * 2.6f)
        {
            return 2;
        }
        else if (levelTimer < goal / Get_ScoreReward(3.6f) * 3.6f)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static void ResetResurrectCost()
    {
        // E.g. curLevel 2 costs 45.
        resurrectCost = (LevelData.curLevel + 1) * 15;
    }

    void Awake()
    {
        // The most recent LevelData to wake becomes the instance.
        instance = this;
    }

    public class Broad
    {
        public CardIdentityListEvent setup_available_cardIdentitys_Event = new CardIdentityListEvent();
        public CardIdentityListEvent setup_shufflable_cardIdentitys_Event = new CardIdentityListEvent();
        public CardIdentityListEvent setup_reward_cardIdentitys_Event = new CardIdentityListEvent();
        /// <summary>
        /// A fixed pool reused every round; Init's poolSize must be at least the totalNum passed to
        /// the setup.
        /// </summary>
        private CardIdentity[] cardIdPool;
        private List<CardIdentity> availableCardIds;
        public List<CardIdentity> achievedCardIds;
        public int totalCardsNum;
        private int wrongNum;
        private int goalNum = 1;
        private ResCfg cfgSpin;

        public void Init(int poolSize)
        {
            cardIdPool = new CardIdentity[poolSize];
            for (int i = 0; i < cardIdPool.Length; i++)
            {
                cardIdPool[i] = new CardIdentity();
            }
            availableCardIds = new List<CardIdentity>();
            achievedCardIds = new List<CardIdentity>();
            cfgSpin = new ResCfg();
            cfgSpin.cardType = CardType.Spin;
            // A negative heroId makes CardIdentity.Setup leave the spin card without sprites.
            cfgSpin.baseCfg.heroId = -1;
        }

        public void SetDefault()
        {
            availableCardIds.Clear();
            achievedCardIds.Clear();
        }

        public void Setup_available_cardIdentitys(int totalNum)
        {
            SetDefault();
            BroadManager.HideHint();

            if (LevelData.curLevel > 1)
            {
                // From curLevel 2 onward, two goal cards appear.
                goalNum = 2;
            }
            else
            {
                goalNum = 1;
            }

            totalCardsNum = totalNum;
            LevelData.achieveNum = 0;

            var goalList = LevelData.deck.Draw_GoalResCfgs(goalNum);
            for (int i = 0; i < goalList.Count; i++)
            {
                cardIdPool[i].Setup(goalList[i]);
                availableCardIds.Add(cardIdPool[i]);
            }
            var wrongList = LevelData.deck.Draw_WrongResCfgs(totalNum - goalNum);
            // Slots goalNum to totalNum-2 get wrong cards, and the last slot is handled below.
            // E.g. totalNum 6 on curLevel 2: slots 0-1 goal, slots 2-4 wrongList[0..2], slot 5
            // spin, and wrongList[3] goes unused.
            for (int i = goalNum; i < totalNum - 1; i++)
            {
                cardIdPool[i].Setup(wrongList[i - goalNum]);
                availableCardIds.Add(cardIdPool[i]);
            }
            if (LevelData.curLevel < 1)
            {
                // Level 0 has no spin card, so its last slot takes the last drawn wrong config.
                cardIdPool[totalNum - 1].Setup(wrongList[wrongList.Count - 1]);
            }
            else
            {
                cardIdPool[totalNum - 1].Setup(cfgSpin);
            }
            availableCardIds.Add(cardIdPool[totalNum - 1]);

            availableCardIds.Shuffle();
            setup_available_cardIdentitys_Event.Invoke(availableCardIds);
        }

        public void Setup_shufflable_cardIdentitys()
        {
            BroadManager.HideHint();

            bool hasSetupSpin = false;
            // Level 0 starts as if the spin card were already placed, so no spin is dealt.
            if (LevelData.curLevel < 1)
            {
                hasSetupSpin = true;
            }
            int goalIndex = 0;
            for (int i = 0; i < availableCardIds.Count; i++)
            {
                // Only cards still in Prepare are redealt: the first gets the spin config, the
                // next goalNum get goal configs, the rest wrong ones.
                if (availableCardIds[i].IsShufflable())
                {
                    if (!hasSetupSpin)
                    {
                        availableCardIds[i].Setup(cfgSpin);
                        hasSetupSpin = true;
                    }
                    else if (goalIndex < goalNum)
                    {
                        availableCardIds[i].Setup(LevelData.deck.Draw_GoalResCfg());
                        goalIndex++;
                    }
                    else
                    {
                        availableCardIds[i].Setup(LevelData.deck.Draw_WrongResCfg());
                    }
                }
            }
            availableCardIds.Shuffle_Shufflable();

            setup_shufflable_cardIdentitys_Event.Invoke(availableCardIds);
        }
    }

    public class Deck
    {
        private List<ResCfg> allGoalCfgs;
        private List<ResCfg> allWrongCfgs;

        public void Init()
        {
            allGoalCfgs = GameRes.GetRightConfigs();
            allWrongCfgs = GameRes.GetWrongConfigs();
        }

        public ResCfg Draw_GoalResCfg()
        {
            // upCount*3 equals the number of goal configs for heroes 0 to curLevel, e.g. 9 at
            // curLevel 2.
            int upCount = Mathf.Clamp(LevelData.curLevel, 0, GameData.levelCount) + 1;
            return allGoalCfgs.GetRandomItem(upCount * 3);
        }

        public List<ResCfg> Draw_GoalResCfgs(int num)
        {
            int upCount = Mathf.Clamp(LevelData.curLevel, 0, GameData.levelCount) + 1;
            return allGoalCfgs.GetRandomList(num, upCount * 3);
        }

        public ResCfg Draw_WrongResCfg()
        {
            int upCount = Mathf.Clamp(LevelData.curLevel, 0, GameData.levelCount) + 1;
            // upCount*12 matches the 12 wrong configs per hero, e.g. 36 at curLevel 2.
            return allWrongCfgs.GetRandomItem(upCount * 12);
        }

        public List<ResCfg> Draw_WrongResCfgs(int num)
        {
            int upCount = Mathf.Clamp(LevelData.curLevel, 0, GameData.levelCount) + 1;
            return allWrongCfgs.GetRandomList(num, upCount * 12);
        }
    }
}
