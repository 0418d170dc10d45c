/*
 * Marks a save point: when a Player-tagged collider enters its trigger, its transform is stored in
 * SavePointHandler and gravity is turned on so it falls. After 0.2 seconds it stops detecting
 * collisions.
 */
using UnityEngine;
using UnityEngine.UI;

public class savepointrig : MonoBehaviour {
	public Rigidbody rb;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody> ();
		DisableRagdoll ();
	}
	
	// Update is called once per frame
	void Update () {
		
}
	
	void EnableRagdoll()
	{
		rb.useGravity = true;


		Invoke ("removecollision", 0.2f);

	}
	
	void DisableRagdoll()
	{
		rb.useGravity = false;
		
	}
	
	
	void OnTriggerEnter (Collider Coll)
	{
		if (Coll.tag =="Player")
		{
			print ("yes");
			SavePointHandler._instance.LastSavePointTransform = transform;
			EnableRagdoll ();
		}
		
	}


	void removecollision ()
	{
		rb.detectCollisions = false;
		CancelInvoke ();
	}
	
}
