/*
 * Plays a pooled ring of star particles that spins in place and then flies to a target point. Each
 * instance adds itself to a static queue in Awake and hides itself. Spawn hands out instances in
 * turn, places them and colours their stars. FlyTo then moves the effect along curve-shaped X and
 * Y paths until it hides itself. Instances stay queued while shown or hidden, and only OnDestroy
 * empties the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchieveEffectCtrl : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; Spawn cycles through it without checking whether an instance is
    /// still visible.
    /// </summary>
    static Queue<AchieveEffectCtrl> pool;
    public GameObject particlePerfab;
    public Transform[] spawnPoints;
    public AnimationCurve curveH;
    public AnimationCurve curveV;
    private Transform thisTran;
    private GameObject[] starObjs;
    private Transform[] starTrans;
    private ParticleSystem[] starParticles_a;
    private ParticleSystem[] starParticles_b;
    private Vector3 startPos;
    private float timer;
    private float duration = 0.7f;

    void Awake()
    {
        if (pool == null)
        {
            pool = new Queue<AchieveEffectCtrl>();
        }
        // Only instances that run Awake join the pool, and they are deactivated at once so they
        // wait hidden until Spawn.
        pool.Enqueue(this);
        gameObject.SetActive(false);

        // FlyTo later moves the key at index 1 of curveV to a random height, so the curve needs
        // keys past its first.
        curveV.AddKey(0.5f, 0.5f);

        thisTran = transform;
        starObjs = new GameObject[spawnPoints.Length];
        starTrans = new Transform[starObjs.Length];
        starParticles_a = new ParticleSystem[starObjs.Length];
        starParticles_b = new ParticleSystem[starObjs.Length];

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            // One star per spawn point, parented to it; the prefab needs a ParticleSystem on its
            // root and another on its first child.
            starObjs[i] = Instantiate(particlePerfab, spawnPoints[i], false);
            starTrans[i] = starObjs[i].transform;
            starParticles_a[i] = starObjs[i].GetComponent<ParticleSystem>();
            starParticles_b[i] = starObjs[i].transform.GetChild(0).GetComponent<ParticleSystem>();
            starObjs[i].SetActive(false);
        }
    }

    void Update()
    {
        // Spins the ring 100 degrees per second about its local forward axis.
        thisTran.Rotate(Vector3.forward * 100f * Time.deltaTime);
    }

    void OnDestroy()
    {
        // Destroying any single instance empties the shared queue, so Spawn returns null until
        // more instances run Awake.
        pool.Clear();
    }

    public static AchieveEffectCtrl Spawn(Vector3 pos, Color color, float radius, int count)
    {
        if (pool.Count > 0)
        {
            // Dequeue then enqueue puts the chosen instance at the back, so pooled instances are
            // reused in turn and a visible one can be picked again.
            AchieveEffectCtrl ctrl = pool.Dequeue();
            pool.Enqueue(ctrl);

            return ctrl._Spawn(pos, color, radius, count);
        }
        else
        {
            return null;
        }
    }

    private AchieveEffectCtrl _Spawn(Vector3 pos, Color color, float radius, int count)
    {
        transform.position = pos;
        // FlyRoutine interpolates from this stored position, not from wherever the effect is when
        // FlyTo is called.
        startPos = pos;
        for (int i = 0; i < starObjs.Length; i++)
        {
            if (i <= count)
            {
                starObjs[i].SetActive(true);
                var main = starParticles_a[i].main;
                main.startColor = color;
                var main2 = starParticles_b[i].main;
                main2.startColor = color;
            }
            else
            {
                starObjs[i].SetActive(false);
            }
            // Every star, shown or hidden, is pushed out radius units along its spawn point's
            // local y axis.
            starTrans[i].localPosition = new Vector3(0f, radius, 0f);
        }
        gameObject.SetActive(true);

        return this;
    }

    public void SetStarCount(int count, Color color)
    {
        for (int i = 0; i < starObjs.Length; i++)
        {
            if (i <= count)
            {
                starObjs[i].SetActive(true);
                var main = starParticles_a[i].main;
                main.startColor = color;
                var main2 = starParticles_b[i].main;
                main2.startColor = color;
            }
            else
            {
                starObjs[i].SetActive(false);
            }
        }
    }

    public void FlyTo(Vector3 pos)
    {
        // Coroutines can't start on an inactive object, so calls on a hidden effect are ignored.
        if (!gameObject.activeInHierarchy) { return; }

        // A second FlyTo cancels the first flight; the new one starts again from startPos with a
        // freshly drawn arc.
        StopAllCoroutines();
        float rand = Random.Range(-0.6f, 0.6f);
        curveV.MoveKey(1, new Keyframe(0.7f, 0.5f + rand));
        StartCoroutine(FlyRoutine(pos));
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
    }

    IEnumerator FlyRoutine(Vector3 pos)
    {
        timer = 0f;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            // Normalised progress; e.g. after 0.35 s of the 0.7 s duration, time is 0.5, Z is
            // halfway and each star sits 0.5 units from the centre.
            float time = timer / duration;
            // LerpUnclamped lets curve values outside 0..1 overshoot the start or target on X and
            // Y.
            float posX = Mathf.LerpUnclamped(startPos.x, pos.x, curveH.Evaluate(time));
            float posY = Mathf.LerpUnclamped(startPos.y, pos.y, curveV.Evaluate(time));
            float posZ = Mathf.LerpUnclamped(startPos.z, pos.z, time);
            thisTran.position = new Vector3(posX, posY, posZ);
            for (int i = 0; i < starTrans.Length; i++)
            {
                // Stars close in on the centre from 1 unit, whatever radius Spawn used.
                starTrans[i].localPosition = new Vector3(0f, 1f - time, 0f);
            }
            yield return null;
        }
        // The instance hides but stays in the queue, so a later Spawn can pick it again.
        gameObject.SetActive(false);
        yield return null;
    }
}
