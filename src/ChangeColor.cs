/*
 * Recolors its Image in response to game-phase and card-state events: gray at the End phase, and a
 * random hue at Tutorial or when a card reaches Achieve. Start records the starting color's
 * saturation and value, so every later random hue keeps that same intensity and brightness.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColor : MonoBehaviour
{
    Image image;
    public Color grayColor;

    float h;
    float s;
    float v;

    void Start ()
    {
        image = GetComponent<Image>();
        Color.RGBToHSV(image.color, out h, out s, out v);

        // Unsubscribing first keeps a repeated subscription from adding the handler twice.
        GameManager.instance.perform_state_Event -= On_State_Change;
        GameManager.instance.perform_state_Event += On_State_Change;

        CardIdentity.perform_card_state_Event.RemoveListener(On_perform_cardIdentity_state);
        CardIdentity.perform_card_state_Event.AddListener(On_perform_cardIdentity_state);
    }

    void On_State_Change(GameManager.Translate tran)
    {
        switch (tran)
        {
            case GameManager.Translate.End:
                image.color = grayColor;
                break;
            case GameManager.Translate.Tutorial:
                // Only hue is re-rolled; s and v come from the original color, so a pastel
                // starting color stays pastel.
                h = Random.value;
                image.color = Color.HSVToRGB(h, s, v);
                break;
            default:
                break;
        }
    }

    void On_perform_cardIdentity_state(CardIdentity id)
    {
        switch (id.state)
        {
            case CardIdentity.State.Achieve:
                h = Random.value;
                image.color = Color.HSVToRGB(h, s, v);
                break;
            default:
                break;
        }
    }

    void OnDestroy ()
    {
        // The static event outlives the scene, so it must let go of this object.
        CardIdentity.perform_card_state_Event.RemoveListener(On_perform_cardIdentity_state);
    }
}
