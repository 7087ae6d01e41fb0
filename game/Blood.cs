using UnityEngine;

public class Blood : MonoBehaviour 
{


    public DecalType i_decalType;


	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}


    void OnCollisionEnter(Collision other)
    {
        // A fresh material per impact, so later edits to one decal's material leave the shared
        // configured material and other decals unchanged.
        Material copy = Instantiate(i_decalType.i_material) as Material;
        Collider[] CollisionArray = new Collider[] { other.collider};

        Debug.Log(other.contacts[0].point);
        
        // Projects into the struck surface, against the contact normal, since the drop's velocity has
        // already bounced here; it hits only the struck collider.
        Mesh result = DecalCreator.CreateDecalMesh(i_decalType, other.contacts[0].point, -other.contacts[0].normal, CollisionArray);

         DecalCreator.CreateDynamicDecal(result, other.gameObject, i_decalType, copy); 
    }
}
