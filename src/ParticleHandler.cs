/*
 * Plays pooled particle effects of several kinds. Each kind has its own array of ParticleSystems.
 * The enum overload picks the array for the requested kind, and the array overload moves the first
 * idle system to the position and plays it. If every system in the array is playing, nothing new
 * is played.
 */
using UnityEngine;

public class ParticleHandler : MonoBehaviour
{
    public static ParticleHandler Instance;
    public enum PS { SmallPoof, CollectFeather, CollectCoin, Teleport, HeartShard, JumpAndLand, Hits, BigPoof, WaterSplash }

    public ParticleSystem[] PS_SmallPoof;
    public ParticleSystem[] PS_CollectFeather;
    public ParticleSystem[] PS_CollectCoin;
    public ParticleSystem[] PS_Teleport;
    public ParticleSystem[] PS_HeartShard;
    public ParticleSystem[] PS_JumpAndLand;
    public ParticleSystem[] PS_Hits;
    public ParticleSystem[] PS_BigPoof;
    public ParticleSystem[] PS_WaterSplash;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Each enum value maps to exactly one pool; an unmatched value plays nothing.
    /// </summary>
    public void SpawnParticles(PS ps, Vector3 POS)
    {
        if (ps == PS.SmallPoof)
        {
            SpawnParticles(PS_SmallPoof, POS);
        }

        if (ps == PS.CollectFeather)
        {
            SpawnParticles(PS_CollectFeather, POS);
        }

        if (ps == PS.CollectCoin)
        {
            SpawnParticles(PS_CollectCoin, POS);
        }

        if (ps == PS.Teleport)
        {
            SpawnParticles(PS_Teleport, POS);
        }

        if (ps == PS.HeartShard)
        {
            SpawnParticles(PS_HeartShard, POS);
        }

        if (ps == PS.JumpAndLand)
        {
            SpawnParticles(PS_JumpAndLand, POS);
        }

        if (ps == PS.Hits)
        {
            SpawnParticles(PS_Hits, POS);
        }

        if (ps == PS.BigPoof)
        {
            SpawnParticles(PS_BigPoof, POS);
        }

        if (ps == PS.WaterSplash)
        {
            SpawnParticles(PS_WaterSplash, POS);
        }
    }

    public void SpawnParticles(ParticleSystem[] ps, Vector3 POS)
    {
        for (int i = 0; i < ps.Length; i++)
        {
            // Stops at the first idle system, so one call starts at most one effect.
            if (ps[i].isPlaying == false)
            {
                ps[i].transform.position = POS;
                ps[i].Play();
                break;
            }
        }
    }
}
