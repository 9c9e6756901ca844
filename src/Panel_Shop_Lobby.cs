/*
 * Publishes the most recently awakened Panel_Shop_Lobby through the static instance field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Shop_Lobby : MonoBehaviour
{

    #region instance
    static public Panel_Shop_Lobby instance;
    private void Awake()
    {
        instance = this;
    }
    #endregion

    void Start() { }

    void Update() { }
}
