/*
 * Holds speed values and run animation names set in the inspector. On Awake it adds a Move state
 * to an AIActor on the same GameObject, or a PlayerMove state to its Actor when there is no
 * AIActor.
 */
using UnityEngine;

public class MoveProperties : MonoBehaviour
{
  [Range(0.0f, 10000f)] 
  public float speed = 10000f;
  [Range(0.0f, 100f)] 
  public float maxSpeed = 10f;
  public string runStartAnimation = string.Empty;
  public string runningAnimation = string.Empty;
  public string runStopAnimation = string.Empty;

  public MoveProperties()
  {
  }

  public virtual void Awake()
  {
    AIActor aiActor = GetComponent<AIActor>();
    if (aiActor == null)
    {
      Actor actor = GetComponent<Actor>();
      actor.AddState(new PlayerMove(actor, this));
    }
    else
      aiActor.AddState(new Move(aiActor, this));
  }
}
