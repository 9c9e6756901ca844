/*
 * Runs the in-game board display: a fill bar, claw marker and warning sign per Life entry, plus
 * goal text, a speed-up notice and win effects. Init subscribes to the game phase, score, speed
 * and card-state events and caches bar geometry; Update copies each Life's fillAmount into its bar
 * every frame; OnStateChange and the coroutines switch clouds, fire, enemy parts and the explosion
 * on and off for each phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class Panel_Board : Panel
{
    [Header("组件")]
    public Transform[] clawTrans; //抓手图片的Transform
    public Transform[] fly_targets; //飞行数字目标物体（Slot下含有图片）
    public GameObject[] enemyParts; //未爆炸的敌机部件
    public GameObject[] warningSigns; //低血量警告标志
    public GameObject cloudsRoot;
    public GameObject fire;
    public GameObject obj_infinity;
    public GameObject obj_speedUp;
    public GameObject effect_explode; //胜利爆破
    public Image[] bars; //收集条
    public Sprite[] sp_enemys; //敌机爆破后剩余部分
    public Color[] goalColors;

    public Text text_goal;
    public Outline outline;
    /// <summary>
    /// Image of the first enemy part, whose sprite is swapped for each level at Tutorial.
    /// </summary>
    Image imageEnemy;
    float sizeDeltaY;   //Bar图片的高
    float offsetMinY;   //爪子的最低位置

    public override void Init()
    {
        // Remove-then-add on each subscription keeps repeated Init calls from stacking duplicate
        // handlers.
        GameManager.instance.perform_state_Event -= OnStateChange;
        GameManager.instance.perform_state_Event += OnStateChange;

        LevelData.instance.update_score_Event.RemoveListener(On_update_score);
        LevelData.instance.update_score_Event.AddListener(On_update_score);

        LevelData.instance.update_speed_Event.RemoveListener(On_update_speed);
        LevelData.instance.update_speed_Event.AddListener(On_update_speed);

        CardIdentity.perform_card_state_Event.RemoveListener(On_perform_card_state);
        CardIdentity.perform_card_state_Event.AddListener(On_perform_card_state);

        imageEnemy = enemyParts[0].GetComponent<Image>();

        // Height and bottom offset are read from bars[0] alone and then used to place every claw.
        sizeDeltaY = bars[0].rectTransform.sizeDelta.y;
        offsetMinY = bars[0].rectTransform.offsetMin.y;

        for (int i = 0; i < enemyParts.Length; i++)
        {
            enemyParts[i].SetActive(false);
        }

        SetDefault();
    }

    public override void SetDefault()
    {
        text_goal.text = string.Empty;
        text_goal.color = goalColors[0];

        effect_explode.SetActive(false);
        obj_infinity.SetActive(false);
        obj_speedUp.SetActive(false);
        cloudsRoot.SetActive(false);

        fire.SetActive(false);
        

        // bars, clawTrans and warningSigns are indexed together, so each needs at least
        // bars.Length entries.
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].fillAmount = 0;
            SetClawPos(i);
            warningSigns[i].SetActive(false);
        }
    }

    void Update()
    {
        // Life.count drives the loop, so it must not exceed bars.Length.
        for (int i = 0; i < Life.count; i++)
        {
            bars[i].fillAmount = Life.dic[i].fillAmount;
            SetClawPos(i);

            if(GameManager.instance.curPhase == GameManager.Translate.Play)
            {
                // Signs change only during Play; a fill of exactly 0.4 meets neither test and
                // keeps the current sign state.
                if(bars[i].fillAmount < 0.4f && !warningSigns[i].activeInHierarchy)
                {
                    warningSigns[i].SetActive(true);
                }
                if(bars[i].fillAmount > 0.4f && warningSigns[i].activeInHierarchy)
                {
                    warningSigns[i].SetActive(false);
                }
            }
        }
    }

    void SetClawPos(int id)
    {
        if (clawTrans[id] == null) return;

        // Claw height follows the fill linearly: fill 0.5, height 300 and offsetMinY -150 give
        // newY 0.
        float newY = bars[id].fillAmount * sizeDeltaY + offsetMinY;
        clawTrans[id].localPosition = new Vector2(clawTrans[id].localPosition.x, newY);
    }

    void OnStateChange(GameManager.Translate tran)
    {
        switch (tran)
        {
            case GameManager.Translate.Win:
                StartCoroutine(WinRoutine());
                break;

            case GameManager.Translate.End:
                fire.SetActive(true);

                // Fire moves to the x of a bar whose life reached zero; if several have, the last
                // one checked wins.
                for (int i = 0; i < Life.count; i++)
                {
                    if(Life.dic[i].life <= 0)
                    {
                        fire.transform.position = new Vector2(bars[i].transform.position.x, fire.transform.position.y);
                    }
                }

                for (int i = 0; i < bars.Length; i++)
                {
                    warningSigns[i].SetActive(false);
                }
                break;

            case GameManager.Translate.Start:
                // Levels 0-10 use the first goal color with outline; curLevel 11 and above switch
                // to the infinity mark and the second color.
                if (LevelData.curLevel < 11)
                {
                    obj_infinity.SetActive(false);
                    text_goal.color = goalColors[0];
                    outline.enabled = true;
                }
                else
                {
                    obj_infinity.SetActive(true);
                    outline.enabled = false;
                    text_goal.color = goalColors[1];
                }

                break;

            case GameManager.Translate.Tutorial:
                effect_explode.SetActive(false);
                cloudsRoot.SetActive(false);
                fire.SetActive(false);
                obj_infinity.SetActive(false);

                // sp_enemys is indexed by level, so it needs an entry for every level played.
                imageEnemy.sprite = sp_enemys[LevelData.curLevel];

                for (int i = 0; i < clawTrans.Length; i++)
                {
                    if (clawTrans[i] == null) continue;
                    // Claws drop to the bar bottom here; Update moves them back to match Life fill
                    // on the following frames.
                    clawTrans[i].localPosition = new Vector2(clawTrans[i].localPosition.x, offsetMinY);
                }

                for (int i = 0; i < enemyParts.Length; i++)
                {
                    enemyParts[i].SetActive(true);
                }
                break;

            case GameManager.Translate.Play:
                break;

            default:
                break;
        }
    }

    private void On_update_score()
    {
        text_goal.text = LevelData.score.ToString();
    }

    private void On_update_speed()
    {
        StartCoroutine(UpdateSpeedRoutine());
    }

    IEnumerator UpdateSpeedRoutine()
    {
        obj_speedUp.SetActive(true);
        // The speed-up notice stays up for about one second after each update_speed event.
        yield return Yielders.Get(1f);
        obj_speedUp.SetActive(false);
    }

    IEnumerator WinRoutine()
    {
        // Clouds appear first and the enemy parts vanish 0.7 seconds later; the explosion is
        // driven separately by SettleRoutine.
        cloudsRoot.SetActive(true);
        yield return Yielders.Get(0.7f);

        for (int i = 0; i < enemyParts.Length; i++)
        {
            enemyParts[i].SetActive(false);
        }
    }

    private void On_perform_card_state(CardIdentity id)
    {
        switch (id.state)
        {
            case CardIdentity.State.Settle:
                StartCoroutine(SettleRoutine(id.rewardAsset.color));
                break;
            default:
                break;
        }
    }

    IEnumerator SettleRoutine(Color color)
    {
        // Only at level 11 does the goal text take the reward's color; the explosion then shows
        // from 0.6 to 1.6 seconds after Settle.
        if (LevelData.curLevel == 11)
        {
            text_goal.color = color;
        }
        yield return Yielders.Get(0.6f);
        effect_explode.SetActive(true);
        yield return Yielders.Get(1f);
        effect_explode.SetActive(false);
    }

    void OnDestroy()
    {
        // The static event outlives the scene, so it must let go of this panel.
        CardIdentity.perform_card_state_Event.RemoveListener(On_perform_card_state);
    }

    static public void GetFlyTarget(ColorTag tag)
    {
    }
}
