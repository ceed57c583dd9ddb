/*
 * Builds a previewed pet from a legs part and a head part under a drag-rotatable parent, scales it
 * by the rune damage rate and destroys every collider beneath the parent. After that, an idle
 * animation reschedules itself every 10 to 15 seconds while legs exist. LockPet and SetLayer
 * forward only to parts that exist, so both do nothing before CreatePet.
 */
using UnityEngine;


public class PreviewPet : PreviewParent
{	
	public float InitAngle = 180.0f;

	private PetHead 	petHead;
	private PetLegs		petLegs;
	
	void Awake(){
		Init();
	}
	
	// Create Pet
	public void CreatePet(int headType, int legType, int uniformType, float RateRuneDamage){

		Tf_Parent.eulerAngles = new Vector3(0.0f, InitAngle, 0.0f);
		RemoveAll();
		
		petLegs = ObjectBuilder.instance.CreateLegs(legType, uniformType, Tf_Parent);
		if(petLegs != null){
			petHead = ObjectBuilder.instance.CreatePetHead(headType, petLegs.Tf_Head.position, petLegs.Tf_Head.rotation);
			if(petHead != null){
				petLegs.SetHead(petHead.transform);

                // Both parts take this component's layer, but only when a head was created.
                petLegs.gameObject.layer = gameObject.layer;
                petHead.gameObject.layer = gameObject.layer;
			}
			
			petLegs.transform.parent = Tf_Parent;
			// A rate of 0.25 gives scale 1.25, and a rate of 0 keeps the normal size.
			petLegs.transform.localScale = Vector3.one * (1.0f + RateRuneDamage);
		
			Collider[] cols = Tf_Parent.GetComponentsInChildren<Collider>();
			for(int i = 0; i < cols.Length; i++){
				Destroy(cols[i]);
			}	
						
			Invoke("PlayRandomAnimPet", Random.Range(10.0f, 15.0f));
		}
	}
    public void LockPet()
    {
        if (petLegs != null)
        {
            petLegs.BeBlack();
        }
        if (petHead != null)
        {
            petHead.BeBlack();
        }
    }
    public void SetLayer(LayerMask layer)
    {
        if (petLegs != null)
        {
            petLegs.SetLayer(layer);
        }
        if (petHead != null)
        {
            petHead.SetLayer(layer);
        }
    }
	
	private void PlayRandomAnimPet(){
		CancelInvoke("PlayRandomAnimPet");
		if(petLegs != null){
			petLegs.PlayIdleAnim();
			Invoke("PlayRandomAnimPet", Random.Range(10.0f, 15.0f));
		}
	}
	
	#region AbstractMethod
	protected override void RemoveAllListener(){
		if(petHead != null){
			Destroy(petHead.gameObject);
		}
		if(petLegs != null){
			Destroy(petLegs.gameObject);
		}
	}
	#endregion
}
