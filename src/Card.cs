/*
 * Drives one card's visuals from the state of the CardIdentity bound to it. Init subscribes the
 * card to the game pause event and to a static card-state event. Setup binds an identity and
 * resets icons, animation and effects. The state handler then plays the Achieve, Miss, Settle and
 * Cleanup stages. The card owns at most one spawned achieve effect, which Setup, Cleanup and
 * SetDefault destroy, and OnDestroy unsubscribes both handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[SelectionBase]
public class Card : MonoBehaviour
{
	public enum CombineType
	{
		None,
		Combine,
		Bomb,
	}
	[Header(" 编辑器赋值 ")]
	public Icon icon_reward;
	public Icon[] icon_displays = new Icon[3];
	public Text text_power;
	public Sprite spin;
	public ParticleSystem effect_flash;
	public GameObject iconMiss;
	public AchieveEffectCtrl achieveEffect;
	public Animator anim_Icon;

	[Header(" 运行数据 ")] [Space]
	public CardIdentity identity;
	public int rowID;
	public Int2 coord;
	public Vector3 defaultScale;
	private Color curColor = Color.white;
	private Color darkerColor = new Color (0.6f, 0.6f, 0.6f);
	private AchieveEffectCtrl achieveEffectCtrl;
	private Coroutine showHintRoutine;

	/// <summary>
	/// The event is static, so every card hears every change; only the card bound to that identity
	/// reacts.
	/// </summary>
	private void On_perform_card_state (CardIdentity id)
	{
		if (identity != id)
			return;
		switch (identity.state)
		{
		case CardIdentity.State.Achieve:
			// Integer division: with a first score reward of 100, fraction is 20, and an earned
			// score of 65 gives multiple 3.
			int fraction = LevelData.Get_ScoreReward (0) / 5;
			int multiple = LevelData.earnedScore / fraction;
			achieveEffectCtrl = AchieveEffectCtrl.Spawn (transform.position, identity.rewardAsset.color, 1, multiple);
			for (int i = 0; i < icon_displays.Length; i++)
			{
				icon_displays [i].SetLayer (Layers.middle);
				icon_displays [i].SetTrigger ("Play");
			}
			effect_flash.Play ();
			BroadManager.HideHint ();
			// Stopping the pending hint routine keeps the hint from appearing after the card has
			// already resolved.
			if (showHintRoutine != null)
				StopCoroutine (showHintRoutine);
			text_power.color = identity.rewardAsset.color;
			text_power.text = LevelData.earnedScore.ToString ();
			// Speed 0 freezes the rotate animation in place; Setup sets it back to 1.
			anim_Icon.speed = 0;
			break;
		case CardIdentity.State.Miss:
			iconMiss.SetActive (true);
			anim_Icon.speed = 0;
			BroadManager.HideHint ();
			if (showHintRoutine != null)
				StopCoroutine (showHintRoutine);
			break;
		// The effect stays alive after flying; only Cleanup, Setup or SetDefault destroy it.
		case CardIdentity.State.Settle:
			if (achieveEffectCtrl != null)
				achieveEffectCtrl.FlyTo (BroadManager.instance.flyTarget.position);
			for (int i = 0; i < icon_displays.Length; i++)
			{
				icon_displays [i].SetIcon (null);
			}
			break;
		case CardIdentity.State.Cleanup:
			if (achieveEffectCtrl != null)
			{
				achieveEffectCtrl.Destroy ();
				achieveEffectCtrl = null;
			}
			for (int i = 0; i < icon_displays.Length; i++)
			{
				icon_displays [i].SetIcon (null);
			}
			break;
		}
	}

	void On_GamePause (bool value)
	{
		// While paused, every card except the RoundManager's selected one is dimmed; unpausing
		// restores white.
		if (value)
			if (RoundManager.instance.selId != identity)
				curColor = darkerColor;
			else
				curColor = Color.white;
		else
			curColor = Color.white;
		for (int i = 0; i < icon_displays.Length; i++)
		{
			icon_displays [i].SetIcon (curColor);
		}
		icon_reward.SetIcon (curColor);
	}

	public IEnumerator ShowHint_Routine ()
	{
		yield return Yielders.Get (1.8f);
		BroadManager.ShowHint (transform.position);
	}

	/// <summary>
	/// Removing before adding keeps one subscription per handler even if Init runs more than once.
	/// </summary>
	public void Init ()
	{
		GameData.instance.gamePause_Event.RemoveListener (On_GamePause);
		GameData.instance.gamePause_Event.AddListener (On_GamePause);
		CardIdentity.perform_card_state_Event.RemoveListener (On_perform_card_state);
		CardIdentity.perform_card_state_Event.AddListener (On_perform_card_state);
	}

	public void Setup (CardIdentity id)
	{
		identity = id;
		// Restarts the rotate clip from time 0 and undoes any freeze left by Achieve or Miss.
		anim_Icon.Play ("card_rotate", 0, 0f);
		anim_Icon.speed = 1;
		if (achieveEffectCtrl != null)
		{
			achieveEffectCtrl.Destroy ();
			achieveEffectCtrl = null;
		}
		iconMiss.SetActive (false);
		text_power.text = string.Empty;
		if (identity.sprites != null)
		{
			icon_displays [0].SetIcon (identity.sprites [0], darkerColor);
			icon_displays [0].SetLayer (Layers.middle);
			icon_displays [0].SetTrigger ("Change");
			// Slots from 1 up read sprites[i], so the sprite array needs at least as many entries
			// as icon_displays; inactive slots skip the trigger.
			for (int i = 1; i < icon_displays.Length; i++)
			{
				icon_displays [i].SetIcon (identity.sprites [i], darkerColor);
				icon_displays [i].SetLayer (Layers.Get (i));
				if (icon_displays [i].gameObject.activeInHierarchy)
					icon_displays [i].SetTrigger ("Change");
			}
			// Cancels a hint delay from an earlier Setup before the level-0 goal check may start a
			// new one.
			StopAllCoroutines ();
			if (LevelData.curLevel == 0 && id.cardType == CardType.Goal)
				showHintRoutine = StartCoroutine (ShowHint_Routine ());
		} else
		{
			// Without sprites the card shows only the spin sprite, in the first slot.
			icon_displays [0].SetIcon (spin);
			icon_displays [0].SetLayer (Layers.middle);
			for (int i = 1; i < icon_displays.Length; i++)
			{
				icon_displays [i].SetIcon (null);
			}
		}
	}

	void OnDestroy ()
	{
		// GameData and the static event outlive the scene, so they must let go of this card.
		GameData.instance.gamePause_Event.RemoveListener (On_GamePause);
		CardIdentity.perform_card_state_Event.RemoveListener (On_perform_card_state);
	}

	public void ClearDisplay ()
	{
		iconMiss.SetActive (false);
		icon_reward.SetIcon (null);
		for (int i = 0; i < icon_displays.Length; i++)
		{
			icon_displays [i].SetIcon (null);
			icon_displays [i].SetLayer (Layers.Get (i));
		}
	}

	public void SetDefault ()
	{
		identity = null;
		if (achieveEffectCtrl != null)
		{
			achieveEffectCtrl.Destroy ();
			achieveEffectCtrl = null;
		}
	}
}
