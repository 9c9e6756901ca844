/*
 * Pre-level panel that, on Open, shows the one-based level number, that level's face sprite, and a
 * banner that cycles every three levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Prepare : Panel
{
    public Text levelDescribe;
    public Image face;
    public Image banner;
    public Sprite[] sp_banners;

    public override void Init()
    {
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        base.Open();

        levelDescribe.text = "第 " + (LevelData.curLevel + 1) + " 关";
        face.sprite = GameRes.GetFaceSprite(LevelData.curLevel);
        banner.sprite = sp_banners[LevelData.curLevel % 3];
    }
}
