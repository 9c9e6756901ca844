/*
 * Flies its first child object from a recorded home position to a target transform along
 * curve-shaped paths, then snaps back and hides it. Init must run before FlyTo to record the home
 * position and key the vertical curve. SetColor tints and shows the child, and FlyTo plays the
 * flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyCtrl : MonoBehaviour
{
    public Int2 coord;
    public AnimationCurve curveH;
    public AnimationCurve curveV;
    private Vector3 startPos;
    private float timer;
    private GameObject flyObj;
    private MeshRenderer render;
    private float duration = 0.8f;

    void Awake()
    {
        render = GetComponentInChildren<MeshRenderer>();
        flyObj = transform.GetChild(0).gameObject;
    }

    private void OnEnable()
    {
        flyObj.SetActive(false);
    }

    public void Init()
    {
        startPos = transform.position;

        // Keys at 0, 0.5 and 1 give FlyRoutine a key at index 1 to move; calling Init again
        // repeats these AddKey calls.
        curveV.AddKey(0f, 0f);
        curveV.AddKey(0.5f, 0.5f);
        curveV.AddKey(1f, 1f);
    }

    public void SetColor(Color color)
    {
        render.material.color = color;

        flyObj.SetActive(true);
    }

    public void FlyTo(Transform target)
    {
        StopAllCoroutines();
        StartCoroutine(FlyRoutine(target));
    }

    IEnumerator FlyRoutine(Transform target)
    {
        timer = 0f;
        float offset = Random.Range(-0.6f, 0.6f);
        curveV.MoveKey(1, new Keyframe(0.7f, 0.5f + offset));
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float time = timer / duration;
            // The target is read every frame, so a moving target is followed.
            float posX = Mathf.LerpUnclamped(startPos.x, target.position.x, curveH.Evaluate(time));
            float posY = Mathf.LerpUnclamped(startPos.y, target.position.y, curveV.Evaluate(time));
            float posZ = Mathf.LerpUnclamped(startPos.z, target.position.z, time);
            transform.position = new Vector3(posX, posY, posZ);
            yield return null;
        }
        flyObj.SetActive(false);
        // Returns home so the next flight starts from the same place.
        transform.position = startPos;
        yield return null;
    }
}
