/*
 * Turns off gyroscope control, a static flag on Panel_Base.GyroCtrl, as soon as the user starts
 * dragging this view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VRScrollView : MonoBehaviour,IBeginDragHandler {

    // VR 模式下 ：  大厅拖动选关 关闭陀螺仪
	public void OnBeginDrag (PointerEventData eventData)
	{
        Panel_Base.GyroCtrl.isGyroCtrl = false;
	}


}
