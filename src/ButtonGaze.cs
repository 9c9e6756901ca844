/*
 * Lets a gaze responder fire an inspector-configured UnityEvent; a BoxCollider is always present
 * alongside it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


[RequireComponent(typeof(BoxCollider))]
public class ButtonGaze : MonoBehaviour,IGyroResponder
{
    public UnityEngine.Events.UnityEvent onGaze;
    public void OnGazed()
    {
        onGaze.Invoke();
    }
}
