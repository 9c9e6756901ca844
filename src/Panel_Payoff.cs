/*
 * Exposes the most recently awakened Panel_Payoff through a static instance field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Payoff : MonoBehaviour
{
    #region instance
    static public Panel_Payoff instance;
    private void Awake()
    {
        instance = this;
    }
    #endregion

    void Start () { }
	
	void Update () { }
}
