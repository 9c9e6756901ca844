using UnityEngine;

/// <summary>
/// Holds no behaviour; all its Unity callbacks are empty.
/// </summary>
public class CardVR_Module : MonoBehaviour
{

	void Awake ()
	{
		
	}

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
