/*
 * Level-complete panel: Open shows the one-based level, face, time, coins gained and earned stars,
 * then starts a countdown that moves on to the next level when it empties. Sharing stops the
 * countdown, so the panel then waits for the next button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Settle : Panel
{
    public Text text_level;
    public Sprite[] sp_stars;
    public Image[] image_stars;
    public Image face;
    public Text text_time;
    public Text text_gainCoins;
    public Button btn_share;
    public Button btn_next;
    public Image countDownBar;

    bool isCountingDown;

    public override void Init()
    {
        gameObject.SetActive(false);

        btn_share.onClick.AddListener(OnClick_Share);
        btn_next.onClick.AddListener(OnClick_NextLevel);
    }

    public void Open(int level)
    {
        base.Open();

        text_level.text = "第 " + (level + 1) + " 关";
        face.sprite = GameRes.GetFaceSprite(level);
        text_time.text = LevelData.levelTimer.ToSecond();
        text_gainCoins.text = "+ " + LevelData.gainCoins;

        for (int i = 0; i < image_stars.Length; i++)
        {
            // Stars below curLevelStars get the filled sprite: with 2 stars and three images,
            // images 0 and 1 get sp_stars[1] and image 2 gets sp_stars[0].
            if(i < LevelData.curLevelStars)
            {
                image_stars[i].sprite = sp_stars[1];
            }
            else
            {
                image_stars[i].sprite = sp_stars[0];
            }
        }

        countDownBar.fillAmount = 1;
        isCountingDown = true;
    }

    void Update()
    {
        if (!isCountingDown) { return; }

        // At 0.2 per second the bar empties after about five seconds.
        countDownBar.fillAmount -= Time.deltaTime * 0.2f;

        if(countDownBar.fillAmount <= 0)
        {
            isCountingDown = false;
            OnClick_NextLevel();
        }
    }

    void OnClick_Share()
    {
        FaceBookManager.ShareLink_Stars(GameData.totalStars.ToString());
        isCountingDown = false;
    }

    public void OnClick_NextLevel()
    {
        GameManager.Perform(GameManager.Translate.Tutorial);
        Close();
    }
}
