/*
 * Spawns visual feedback at world positions: a floating damage text from an Inspector-assigned
 * prefab, and hit or impact particles taken either from Inspector prefab fields or loaded by path
 * through Resources.Load. Other scripts reach it through the static instance, which is found with
 * FindObjectOfType on first use and then cached. Pet, ground, special, critical and booster
 * effects are skipped when Setting.GraphicQuality equals 1, while sniper, assault and grenade
 * effects spawn regardless of that setting.
 */
using UnityEngine;

public class Mng_Effect : MonoBehaviour
{

    public Text_Damage Pf_TextDamage;

    public GameObject Pf_AssaultHit;
    public GameObject Pf_SniperHit;
    public GameObject Pf_SpecialHit;
    public GameObject Pf_CriticalHit;
    public GameObject Pf_BoosterHit;

    private static Mng_Effect s_Instance = null;

    public static Mng_Effect instance
    {
        get
        {
            // The search runs only while the cache is null; if no Mng_Effect exists in the scene
            // this returns null and the search repeats on the next access.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Mng_Effect)) as Mng_Effect;
            }

            return s_Instance;
        }
    }

    public void CreateTextDamage(Vector3 SpawnPos, string text, Color color, bool IsCritical)
    {
        // Init runs only when the clone casts to Text_Damage, so the spawned text receives its
        // string, color and critical flag right after being created.
        Text_Damage textDamage = Instantiate(Pf_TextDamage, SpawnPos, Quaternion.identity) as Text_Damage;
        if (textDamage != null)
        {
            textDamage.Init(text, color, IsCritical);
        }
    }

    public void CreateGroundImpact(Vector3 SpawnPos, Quaternion SpawnRot)
    {
        if (Setting.GraphicQuality == 1)
        {
            return;
        }
        // Both particle prefabs are loaded on every call and placed at the same position and
        // rotation.
        Instantiate(Resources.Load("Prefabs/Particles/groundImpact"), SpawnPos, SpawnRot);
        Instantiate(Resources.Load("Prefabs/Particles/GroundHit"), SpawnPos, SpawnRot);
    }

    public void CreatePetHit(Vector3 SpawnPos)
    {
        if (Setting.GraphicQuality == 1)
        {
            return;
        }
        Instantiate(Resources.Load("Prefabs/Particles/PetHit"), SpawnPos, Quaternion.identity);
    }

    /// <summary>
    /// No quality check here, so this hit always spawns.
    /// </summary>
    public void CreateSniperHit(Vector3 SpawnPos)
    {
        Instantiate(Pf_SniperHit, SpawnPos, Quaternion.identity);
    }

    public void CreateAssaultHit(Vector3 SpawnPos)
    {
        Instantiate(Pf_AssaultHit, SpawnPos, Quaternion.identity);
    }

    public void CreateSpecialHit(Vector3 SpawnPos)
    {
        if (Setting.GraphicQuality == 1)
        {
            return;
        }
        Instantiate(Pf_SpecialHit, SpawnPos, Quaternion.identity);
    }

    public void CreateCriticalHit(Vector3 SpawnPos)
    {
        if (Setting.GraphicQuality == 1)
        {
            return;
        }
        Instantiate(Pf_CriticalHit, SpawnPos, Quaternion.identity);
    }

    public void CreateBoosterHit(Vector3 SpawnPos)
    {
        if (Setting.GraphicQuality == 1)
        {
            return;
        }
        Instantiate(Pf_BoosterHit, SpawnPos, Quaternion.identity);
    }

    public void CreateGrenadeExplosion(Vector3 SpawnPos)
    {
        // Spawns regardless of graphic quality and always with identity rotation.
        Instantiate(Resources.Load("Prefabs/Particles/GrenadeExplosion"), SpawnPos, Quaternion.identity);
    }
}
