/*
 * Sets up one level card in the lobby. Init shows the one-based level number and the level art,
 * locks the card when its index is beyond GameData.highestLevel, and fills the star row from
 * GameData.levelStars. The card's toggle belongs to a shared group. When it turns on, the panel is
 * told which index was picked and the card is enlarged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyCard : MonoBehaviour {
	public Panel_Base panel_base;

	public Text   tex_level;
	public Image  face;
	public Image  reflection;
	public Toggle toggle;

	public Sprite[] sp_stars;
	public Image[] image_stars;
	private Panel_Base.GyroCtrl gyroCtrl;

	private int index;
	public GameObject starRoot;
	public GameObject endlessRoot;

	public void Init(Panel_Base panel_base, ToggleGroup toggleGroup, int index, Sprite sp) {
		this.index = index;
		this.panel_base = panel_base;
		// Example: index 0 is shown as level 1.
		tex_level.text = (index + 1).ToString();
		toggle.group = toggleGroup;
		toggle.onValueChanged.AddListener (On_ValueChanged);

		face.sprite = sp;
		reflection.sprite = sp;

		// Index 11 is always unlocked, whatever the highest level reached.
		if (index <= GameData.highestLevel || index ==11) {
			toggle.interactable = true;
		} else {
			// A locked card is blacked out, its reflection is dimmed to 35% alpha, and its toggle
			// is forced off and disabled.
			face.color = Color.black;
			reflection.color = new Color (0, 0, 0, 0.35f);
			toggle.interactable = false;
            toggle.isOn = false;
		}

        // Only indices below 11 read levelStars; index 11 and above show endlessRoot instead of
        // stars.
        if (index < 11) {
            starRoot.SetActive(true);
            endlessRoot.SetActive(false);
            for (int i = 0; i < image_stars.Length; i++) {
                // Example: with 2 stars earned and 3 star images, the first two get sp_stars[1]
                // and the third gets sp_stars[0].
                if (i < GameData.levelStars[index]) {
                    image_stars[i].sprite = sp_stars[1];
                } else {
                    image_stars[i].sprite = sp_stars[0];
                }
            }

        } else {
            starRoot.SetActive(false);
            endlessRoot.SetActive(true);
        }
    }

    void On_ValueChanged(bool value) {
		if (value) {
			// A scale of 1.2 marks the selected card; turning the toggle off restores the normal
			// scale.
			Panel_Base.On_toggle_lobbyCard_on (index, panel_base);
			transform.localScale = new Vector3 (1.2f, 1.2f, 1);
		} else {
			transform.localScale = Vector3.one;
		}
	}

}
