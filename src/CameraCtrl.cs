/*
 * Sets Animator bool parameters named after AnimTag enum values, passing the flag through
 * unchanged.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    private Animator animCtrl;

    void Awake()
    {
        animCtrl = GetComponent<Animator>();
    }

    public void Anim_SetBool(AnimTag tag, bool value)
    {
        animCtrl.SetBool(tag.ToString(), value);
    }
}
