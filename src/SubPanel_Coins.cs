/*
 * Shows the coin count in text_coins and refreshes it whenever GameData raises update_coins_Event.
 */
using UnityEngine;

public class SubPanel_Coins : MonoBehaviour {

    public UnityEngine.UI.Text text_coins;
	void Start () {
        // 先移除再绑定 保证绑定一次
        GameData.instance.update_coins_Event.RemoveListener (On_update_coins);
		GameData.instance.update_coins_Event.AddListener (On_update_coins);
		// Fills in the current value at once rather than waiting for the first event.
		On_update_coins ();
	}
	
	void On_update_coins() {
		text_coins.text = GameData.coins.ToString ();
	}
}
