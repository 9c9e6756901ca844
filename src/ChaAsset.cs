/*
 * Editor-created data asset pairing a name, a prefab and a power value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ChaAsset")]
public class ChaAsset : ScriptableObject {
	public string chaName;
	public GameObject prefab;
	public int power;
}
