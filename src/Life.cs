/*
 * Lives are registered in InstancesDic by index; each value is clamped to 0..lifeMax, and isDead
 * turns true once any one reaches 0.
 */
using UnityEngine;

public class Life : InstancesDic<Life>
{
    public static bool isDead
    {
        get
        {
            for (int i = 0; i < count; i++)
            {
                if (dic[i].life <= 0) { return true; }
            }
            return false;
        }
    }

    public float life
    {
        get { return _life; }
        set { _life = Mathf.Clamp(value, 0, lifeMax); }
    }
    public float lifeMax;
    public float fillAmount { get { return life / lifeMax; } }

    private float _life;

    public void Setup(float value)
    {
        // The max is set first so the clamp uses the new limit.
        lifeMax = value;
        life = value;
    }
}
