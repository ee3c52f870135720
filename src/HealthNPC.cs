/*
 * Health variant whose CurrentHitPoints setter only stores the value, so NPC hit point changes
 * send no HealthChanged or PlayerKilled broadcasts and skip the setter's clamping.
 */
using UnityEngine;

/// <summary>
///	HealthNPC class that manages the NPC health
/// Creates a health that will generally display different information to the public
/// </summary>
public class HealthNPC : Health {
    
    /// <summary>
    /// Gets or sets the current hit points
    /// </summary>
    /// <value>The current hit points.</value>
    public override float CurrentHitPoints
    {
        get { return currentHitPoints; }
        set {
            currentHitPoints = value;
        }
    }
}
