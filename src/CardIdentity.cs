/*
 * Holds one board card's type, its three layer sprites, reward asset and play state; state changes
 * are announced through a static event shared by all cards.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class CardIdentity : System.IComparable<CardIdentity>, IShufflable
{
    public enum State
    {
        None,
        Prepare,
        Hide,
        Achieve,
        Miss,
        Settle,
        Cleanup
    }

    public static CardIdentityEvent reset_cardIdentity_Event = new CardIdentityEvent();
    public static CardIdentityEvent perform_card_state_Event = new CardIdentityEvent();

    public CardType cardType;
    public Sprite[] sprites;
    public RewardAsset rewardAsset;

    public State state;
    public int starCount;

    public CardIdentity()
    {
    }

    public void SetDefault()
    {
        state = State.Prepare;
        starCount = 0;
    }

    public void Setup(ResCfg cfg)
    {
        SetDefault();

        if (cfg.baseCfg.heroId >= 0)
        {
            sprites = GameRes.GetSprites(cfg);
            // Heroes cycle through reward assets 1 to 3, e.g. heroId 4 gives index 2; index 0 is
            // never chosen here.
            int resIndex = cfg.baseCfg.heroId % 3 + 1;
            rewardAsset = GameRes.rewardAssets[resIndex];
        }
        else
        {
            // A negative heroId, as in the spin config, leaves no sprites and keeps the previous
            // rewardAsset.
            sprites = null;
        }

        cardType = cfg.cardType;
    }

    public void Perform(State state)
    {
        // Repeating the current state fires nothing.
        if (this.state == state) { return; }
        this.state = state;
        perform_card_state_Event.Invoke(this);
    }

    public int CompareTo(CardIdentity other)
    {
        if (other == null) { return 1; }
        // Orders by reward asset hash, so cards sharing an asset compare equal.
        return rewardAsset.GetHashCode().CompareTo(other.rewardAsset.GetHashCode());
    }

    public bool IsShufflable()
    {
        return state == State.Prepare;
    }
}
