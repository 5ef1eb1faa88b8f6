/*
 * Returns a pooled effect to the Pooly pool destroyTime seconds after OnSpawned starts, so each
 * spawn gets its own timer.
 */
using System.Collections;
using UnityEngine;
using Ez.Pooly;

public class PooledEffect : MonoBehaviour
{
    public float destroyTime = 1f;

    IEnumerator OnSpawned()
    {
        yield return new WaitForSeconds(destroyTime);
        Pooly.Despawn(transform);
    }
}
