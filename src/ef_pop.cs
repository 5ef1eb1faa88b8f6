/*
 * Recolors every particle system of a pop effect to one color.
 */
using UnityEngine;

public class ef_pop : MonoBehaviour
{
    public ParticleSystem[] particleSystems;
    public void setColor(Color tcolor)
    {
        foreach (ParticleSystem pt in particleSystems)
        {
            pt.startColor = tcolor;
        }
    }
}
