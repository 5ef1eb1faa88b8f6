/*
 * Spawns pooled pop effects at world positions and plays haptic feedback. Each effect is tinted
 * either by the material color at a type index or by a given color. Every static call reaches the
 * scene through the one instance set in Awake. All four spawn methods share one cooldown that
 * grows by 0.02 per spawn and that Update drains by frame time. Vibration has its own fixed
 * cooldown and is gated by an option flag.
 */
using UnityEngine;
using Ez.Pooly;
using MoreMountains.NiceVibrations;

public class PopEffects : MonoBehaviour
{
    public static PopEffects instance;
    public Transform[] ar_pre_ef_pop;
    public Transform ar_pre_ef_popEmpty;

    public static float trampleVelocityY = -1f;

    public static int fullBallNum = 100;

    /// <summary>
    /// Spawn budget: starting from 0, a burst within one frame allows about five or six spawns
    /// before the value passes 0.1 and further spawns are dropped.
    /// </summary>
    private static float popCoolTimer;
    private static float popCoolTime = 0.02f;
    private static float popMaxCoolTime = 0.1f;
    private static float vibCoolTimer;
    private static float vibCoolTime = 0.1f;

    private void Awake()
    {
        // The static methods dereference instance, so they need Awake to have run first.
        instance = this.GetComponent<PopEffects>();
    }

    // Update is called once per frame
    void Update()
    {
        // Timers may dip slightly below zero; the checks treat that the same as zero.
        if (popCoolTimer>0)
        {
            popCoolTimer -= Time.deltaTime;
        }
        if (vibCoolTimer > 0)
        {
            vibCoolTimer -= Time.deltaTime;
        }
    }

    public static void SpawnPop(Vector3 pos,int type)
    {
        if(popCoolTimer > popMaxCoolTime)
        {
            return;
        }
        popCoolTimer += popCoolTime;

        // The integer Random.Range excludes its upper bound, so any prefab can be picked; the
        // array must not be empty.
        Transform tr = Pooly.Spawn(instance.ar_pre_ef_pop[Random.Range(0,instance.ar_pre_ef_pop.Length)],pos,new Vector3(0,0,0));
        tr.GetComponent<ef_pop>().setColor(GameManager.ar_gameTypeMat[type].color);
    }

    public static void SpawnPopWithColor(Vector3 pos, Color color)
    {
        if (popCoolTimer > popMaxCoolTime)
        {
            return;
        }
        popCoolTimer += popCoolTime;

        Transform tr = Pooly.Spawn(instance.ar_pre_ef_pop[Random.Range(0, instance.ar_pre_ef_pop.Length)], pos, new Vector3(0, 0, 0));
        tr.GetComponent<ef_pop>().setColor(color);
    }

    public static void popEmpty(Vector3 pos, int type)
    {
        if (popCoolTimer > popMaxCoolTime)
        {
            return;
        }
        popCoolTimer += popCoolTime;

        Transform tr = Pooly.Spawn(instance.ar_pre_ef_popEmpty, pos, new Vector3(0, 0, 0));
        tr.GetComponent<ef_pop>().setColor(GameManager.ar_gameTypeMat[type].color);
    }
    public static void popEmpty(Vector3 pos, Color color)
    {
        if (popCoolTimer > popMaxCoolTime)
        {
            return;
        }
        popCoolTimer += popCoolTime;

        Transform tr = Pooly.Spawn(instance.ar_pre_ef_popEmpty, pos, new Vector3(0, 0, 0));
        tr.GetComponent<ef_pop>().setColor(color);
    }

    public static void Vibrate(HapticTypes ht)
    {
        if (!bt_vib.option_vib)
            return;

        if (vibCoolTimer > 0)
        {
            return;
        }
        // Assigned rather than added, so skipped calls do not extend the wait and haptics play at
        // most once per 0.1 seconds.
        vibCoolTimer = vibCoolTime;

        MMVibrationManager.Haptic(ht);
    }

}
