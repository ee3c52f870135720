/*
 * Holds inspector-tunable numbers for the cupcake's cherry-bomb attack. CupcakeAIActor reads this
 * component when it activates and passes detectionAreaInNumberOfTiles to the attack.
 */
using UnityEngine;

public class CupcakeCherryBombProperties : MonoBehaviour 
{
	public float damage = 1;
	public Vector2 projectileSpeed = new Vector2 (4.48f, 4.48f);
	public float attackDelay = 3;
	public float maxRange = 10;
	public float explosionRadius = 5;
	public float projectileAirResistance = 0.5f;
	public float projectileGravity = 1f;
	public float explosionDelayAfterHittingGround = 1.5f;
	public Vector2 explosionKnockbackVelocity = new Vector2(5,30);
	public float explosionStunDuration = 0.25f;
	public Vector2 detectionAreaInNumberOfTiles = new Vector2(5,5);

	public void Start () 
	{
		
	}
}
