/*
 * Deactivates the enclosing Panel's GameObject when its animator state exits, caching the Panel
 * lookup from the first exit.
 */
using UnityEngine;

public class ClosePanel : StateMachineBehaviour
{
    GameObject panelObj;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(panelObj == null)
        {
            panelObj = animator.GetComponentInParent<Panel>().gameObject;
        }

        panelObj.SetActive(false);
    }
}
