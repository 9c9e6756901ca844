/*
 * Reward data asset; its colorTag picks which Life gains in Node_AddColor.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RewardAsset")]
public class RewardAsset : ScriptableObject {
	public int value;
	public Sprite sprite;
	public Color color;

	public ColorTag colorTag;

	public float[] factors;
}
