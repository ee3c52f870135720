/*
 * Logs every field of each hit it receives to the Unity console and does not react otherwise;
 * IsHurt is only a stored flag.
 */
using UnityEngine;

public class TestReactToDamage : MonoBehaviour , ReactToDamage{


    private bool hurt = false; 

    public void React(DamageEventArgs damageEventArgs)
    {
        Debug.Log("REACT TO DAMAGE");
        Debug.Log("Damage: "+damageEventArgs.DamageAmount);
        Debug.Log("Facing: "+damageEventArgs.AttackDirection);
        Debug.Log("KB Horz: "+damageEventArgs.HorizontalVelocity);
        Debug.Log("KB Vert: "+damageEventArgs.VerticalVelocity);
        Debug.Log("Stun Dur: "+damageEventArgs.StunDuration);
       
    }

    public bool IsHurt
    {
        get { return hurt; }
        set { hurt = value; }
    }
}
