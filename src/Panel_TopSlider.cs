/*
 * Each frame puts cL at the slider's value on world x and cR at its negative, so the two move
 * apart symmetrically.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_TopSlider : Panel
{
    public Slider slider;
    public Transform cL;
    public Transform cR;

    public override void Init()
    {
        gameObject.SetActive(false);
    }

    public override void Close()
    {
        base.Close();
    }

    void Update()
    {
        
        cL.position = new Vector3(slider.value, cL.position.y, cL.position.z);

        cR.position = new Vector3(-slider.value, cR.position.y, cR.position.z);
    }
}
