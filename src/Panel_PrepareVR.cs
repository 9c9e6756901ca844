/*
 * VR pre-level panel whose gaze button appears three seconds after Start; PlayGame closes it and
 * the top slider, then enters the Tutorial phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_PrepareVR : Panel
{
    public GameObject gaze_btn;

    public override void Init()
    {
        gameObject.SetActive(false);
    }

    IEnumerator Start()
    {
        gaze_btn.SetActive(false);
        yield return Yielders.Get(3f);
        gaze_btn.SetActive(true);
    }

    public void PlayGame()
    {
        Close();
        UIManager.instance.panel_topSlider.Close();
        GameManager.Perform(GameManager.Translate.Tutorial);
    }
}
