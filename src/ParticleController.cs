/*
 * Spawns a death effect for a monitored object. Assigning ConnectedObject subscribes to that
 * object's Health damage event. ReceiveDamageInfo then instantiates deathParticle at the victim's
 * position and rotation whenever hit points are at or below zero.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour {
	public Health skelHealth;
	public GameObject deathParticle;
	private GameObject skelObj;
	
	// Use this for initialization
	void Start () {
	}
	
	//assigns the spawned objects health script to be monitored by the particlecontroller
	public void InitObject(GameObject obj)
	{
		// Objects without Health are ignored, and skelHealth keeps its previous value.
		if(obj.GetComponent<Health>() != null)
		{
			skelHealth = obj.GetComponent<Health>();
			skelHealth.OnTakeDamageEvent += ReceiveDamageInfo;
		}
	}
	
	//when the object takes damage, we check to see if it's dead.  If it is the this instantiates a particle effect
	void ReceiveDamageInfo(object sender, DamageEventArgs eventArgs)
	{
		Health health = sender as Health;
		// Each damage event at or below zero spawns another effect, so two hits on an object
		// already at zero give two effects.
		if(health.CurrentHitPoints <= 0)
		{
			//if killed, instantiate particle system, position it at the position of the skelly, match the rotation.
			GameObject particle = Instantiate(deathParticle, health.gameObject.transform.position, health.gameObject.transform.rotation) as GameObject;
		}
	}
	
	//used to set what object this particle controller will monitor.  it then passes it to InitObject
	public GameObject ConnectedObject
	{
		get{return skelObj;}
		set
		{
			skelObj = value;
			InitObject(skelObj);
		}
	}
}
