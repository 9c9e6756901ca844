/*
 * Singleton behaviour tree that turns a board click into one round. It stores the selected card
 * and identity for the nodes to read, pauses play and runs the tree.
 */
using UnityEngine;

public class RoundManager : BehaviorTree<RoundManager> {

	[SerializeField]
	private bool _enableClick;

	public static bool enableClick{
		get{ 
			return instance._enableClick;
		}set{ 
			instance._enableClick =value;
		}
	}

	//  Key component = Current Sellected ID
	public CardIdentity selId;
	public Card selCard;

	public static RoundManager instance;

	void Awake(){
		
		instance = this;

		SetupBehaviorTree(nodeRoot);

	}

	public static void Select_Coord(Int2 coord){
		instance._Select_Coord(coord);
	}

	/// <summary>
	/// Clicks are ignored while disabled, while a node is still running, off the board, or on an
	/// identity that has left the Prepare state.
	/// </summary>
	void _Select_Coord(Int2 coord){

		if(!enableClick || curNode != null){
			return;
		}

		selCard = BroadManager.GetCard(coord);
		if(selCard == null){
			return;
		}
		if(selCard.identity.state != CardIdentity.State.Prepare){
			return;
		}


		selId = selCard.identity;

		GameData.isPause = true;

		Execute_Tree(this);
	}
}
