/*
 * Panel that is active only while VR mode is saved as on.
 */
using UnityEngine;

public class Panel_GyroCtrl : Panel
{
    public override void Init()
    {
        gameObject.SetActive(GameData.isVRMode);
    }

    public override void SetDefault()
    {

    }
}
