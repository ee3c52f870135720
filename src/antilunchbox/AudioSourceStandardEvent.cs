/*
 * Implicit values run 0 to 15 in declaration order, grouped by lifecycle, 3D physics, mouse,
 * enable state, 2D physics and particles. Inserting a member renumbers every one after it.
 */
namespace antilunchbox
{
	public enum AudioSourceStandardEvent
	{
		OnStart,
		OnVisible,
		OnInvisible,
		
		OnCollisionEnter,
		OnCollisionExit,
		OnTriggerEnter,
		OnTriggerExit,
		
		OnMouseEnter,
		OnMouseClick,
		
		OnEnable,
		OnDisable,
		
		OnCollisionEnter2D,
		OnCollisionExit2D,
		OnTriggerEnter2D,
		OnTriggerExit2D,
		OnParticleCollision

	}
}
