/*
 * Wires its Button's click to close the nearest Panel on this object or a parent, doing nothing if
 * none exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonClose : MonoBehaviour
{
    Panel panel;

    void Start ()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
        panel = GetComponentInParent<Panel>();
	}

    void OnClick()
    {
        if(panel != null)
        {
            panel.Close();
        }
    }
}
