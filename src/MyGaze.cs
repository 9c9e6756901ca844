/*
 * A component whose Awake and Update are empty, so it does nothing.
 */
using UnityEngine;

public class MyGaze : MonoBehaviour
{
    void Awake()
    {
    }

    void Update()
    {
    }
}
