/*
 * Builds a racing pet from a legs prefab and a head prefab and adds a shadow. It then moves
 * forward at MovingSpeed each physics step once StartRun is called. CreatePet must run first,
 * because StartRun uses petLegs.
 */
using UnityEngine;

public class Racer : MonoBehaviour {

    public PetHead petHead;
    public PetLegs petLegs;

    public float MovingSpeed;

    private bool OnRun;

    public void CreatePet(int HeadType, int LegType, int UniformType, float RateRuneDamage)
    {
        // The legs are created under this transform. The head is created at the legs' Tf_Head
        // anchor and, when both exist, attached through SetHead.
        petLegs = ObjectBuilder.instance.CreateLegs(LegType, UniformType, transform);

        // If the legs fail to load, no head, scaling or shadow is created. Otherwise the legs are
        // scaled by 1 + RateRuneDamage, for example 0.2 gives 1.2 times.
        if (petLegs != null)
        {
            petHead = ObjectBuilder.instance.CreatePetHead(HeadType, petLegs.Tf_Head.position, petLegs.Tf_Head.rotation);

            if (petHead != null)
            {
                //Set segments.
                petLegs.SetHead(petHead.transform);
            }

            //Resize petlegs as Rune Damage.

            petLegs.transform.localScale = Vector3.one * (1f + RateRuneDamage);

            //Create shadow.
            CreateShadow();
        }
    }

    void CreateShadow()
    {
        string Name = "Shadow";

        string Path = Mng_Text.CombineString("AssetBundle/PetLegs/", Name);

        // Loads the "Shadow" prefab from "AssetBundle/PetLegs/Shadow". The `as` cast yields null
        // if the result is not a GameObject, which skips the setup below.
        GameObject shadow = Instantiate(Manager_AssetBundle.instance.GetObject(Path, "Prefabs", Name, typeof(GameObject)), transform.position, transform.rotation) as GameObject;

        if (shadow != null)
        {
            shadow.transform.parent = transform;
            // The shadow is lifted 0.025 units above the racer's origin and follows the racer as
            // its child.
            shadow.transform.localPosition = new Vector3(0, 0.025f, 0f);
            shadow.transform.localRotation = Quaternion.identity;
        }
    }

    public void SetSpeed(float speed)
    {
        MovingSpeed = speed;
    }

    public void StartRun()
    {
        OnRun = true;

        // This throws if CreatePet did not produce legs.
        petLegs.PlayRunAnim();
    }

    void FixedUpdate()
    {
        if (OnRun)
        {
            // Translate moves in local space, so the racer advances along its own facing. Inside
            // FixedUpdate, Time.deltaTime returns the fixed step.
            transform.Translate(Vector3.forward * Time.deltaTime * MovingSpeed);
        }
    }
}
