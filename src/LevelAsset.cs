/*
 * Data asset holding one level's duration as a whole number.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "LevelAsset")]
public class LevelAsset : ScriptableObject {

	public int duration;

}
