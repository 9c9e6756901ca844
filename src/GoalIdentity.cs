/*
 * Holds one goal's card, that card's sprite set, the goal's current state, and the reward attached
 * later through Setup.
 */
using UnityEngine;

public class GoalIdentity {

	public enum State {
		Hide,
		Prepare,
		Achieve,
		Miss,
		Deal
	}
	// 卡牌Id
	public CardIdentity cardId;
	// Goal状态换算  前者 - 总数
	public Sprite[] sprites;
	// 当前状态
	public State state;
	
	// 今生成的 reward
	public RewardAsset rewardAsset;

	public GoalIdentity(CardIdentity id, State s) {
		cardId = id;
		// Stores a reference to the card's sprites array rather than a copy of it.
		sprites = id.sprites;
		state = s;
	}

	public void Setup(RewardAsset ass) {
		rewardAsset = ass;
	}
}
