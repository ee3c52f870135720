/*
 * Inspector values for the level-based walk speed upgrade that PlayerMove reads.
 */
using UnityEngine;

public class PlayerMoveProperties : MoveProperties
{
    public bool allowMovementSpeedUpgrade;
    public float levelToIncreaseMoveSpeed, moveSpeedAtLevel;

    public override void Awake()
    {
        base.Awake();
    }
}
