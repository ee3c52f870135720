/*
 * Forwards every hit to the sibling PortalAT's DamageTaken and ignores the damage details; IsHurt
 * is only a stored flag.
 */
using UnityEngine;

public class PortalReactToDamage : MonoBehaviour, ReactToDamage
{
    private PortalAT portal;
    private bool hurt = false;

    void Start()
    {
        portal = GetComponent<PortalAT>();
    }

    public void React(DamageEventArgs args)
    {
        portal.DamageTaken();
    }

    public bool IsHurt
    {
        get
        {
            return hurt;
        }
        set { hurt = value; }
    }
}
