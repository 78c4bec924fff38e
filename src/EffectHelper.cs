/*
 * Static helpers that act on every ParticleSystem on a GameObject and its children: they start and
 * stop playback, check whether any system is playing, scale start size and compute a total
 * duration. Each method gathers the systems again with GetComponentsInChildren, so nothing is
 * cached between calls.
 */
using UnityEngine;

public class EffectHelper
{
    /// <summary>
    /// 设置对象及它所有子物体的激活状态，仅在激活状态发生变化时返回true
    /// </summary>
    /// <param name="target"></param>
    /// <param name="on"></param>
    public static bool setActive(GameObject target, bool on)
    {
        // Compares activeSelf, the state SetActive changes, so a target under an inactive parent
        // is still switched.
        if (target.activeSelf != on)
        {
            target.SetActive(on);
            return true;
        }
        return false;
    }

    public static void play(GameObject target)
    {
        ParticleSystem[] particleSystems = target.GetComponentsInChildren<ParticleSystem>();
        
        foreach (ParticleSystem particle in particleSystems)
        {
            particle.Play(true);
        }
    }

    /// <summary>
    /// Returns true as soon as any one system is playing. An object with no particle systems gives
    /// false.
    /// </summary>
    public static bool isPlaying(GameObject target)
    {
        ParticleSystem[] particleSystems = target.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem particle in particleSystems)
        {
            if (particle.isPlaying)
            {
                return true;
            }
        }

        return false;
    }

    public static void stop(GameObject target)
    {
        ParticleSystem[] particleSystems = target.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem particle in particleSystems)
        {
            particle.Stop(true);
        }
    }

    /// <summary>
    /// Returns the longest duration, or -1 if any system loops, or 0 when there are no systems. For
    /// durations 2 and 5 the result is 5. If a later system loops, -1 replaces the maximum found so
    /// far.
    /// </summary>
    public static float getDuration(GameObject target)
    {
        ParticleSystem[] particleSystems = target.GetComponentsInChildren<ParticleSystem>();

        float MaxValue = 0;
        float[] length = new float[particleSystems.Length];
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].loop)
            {
                MaxValue = -1f;
                break;
            }
            length[i] = particleSystems[i].duration;
            // Slots not yet filled still hold 0, so the maximum covers only the durations seen so
            // far. The loop body runs only when there is at least one system, so getMaxValue never
            // gets an empty array.
            MaxValue = getMaxValue(length);
        }
        return MaxValue;
    }

    public static void scaleStartSize(GameObject target, float scale)
    {
        ParticleSystem[] particleSystems = target.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].startSize *= scale;
        }
    }

    static private float getMaxValue(float[] array)
    {
        float temp = array[0];
        for (int i = 0; i < array.Length; i++)
        {
            if (temp < array[i])
            {
                temp = array[i];
            }
        }
        return temp;
    }
}
