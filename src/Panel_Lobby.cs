/*
 * Hooks every child Button of content to OnClick with its index; any of these clicks raises the
 * lobby's play event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Lobby : MonoBehaviour
{
    public Transform content;

    private void Awake()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            var button = content.GetChild(i).GetComponent<Button>();

            // Copying i gives each closure its own index.
            int id = i;
            button.onClick.AddListener(() => { OnClick(id); });
        }
    }

    public void OnClick(int id)
    {
        UILobbyManager.instance.panel_Play_Event.Invoke();
    }
}
