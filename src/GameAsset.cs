/*
 * Data asset holding a starting level ID and the ordered level assets.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "GameAsset")]
public class GameAsset : ScriptableObject {
	public int startLevelID;
	public List<LevelAsset> levels;
}
