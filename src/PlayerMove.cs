/*
 * Turns D-pad input into player walking each frame. Pressing only left or only right moves that
 * way. Releasing both stops the player, unless a spring jump or a LumpyMove state is carrying the
 * actor. Pressing both calls neither move nor stop, so the current motion carries on.
 */
using UnityEngine;

public class PlayerMove : Move
{
    private PlayerMoveProperties playerMoveProperties;

    public PlayerMove(Actor actor, MoveProperties properties) : base(actor, properties)
    {
        playerMoveProperties = (PlayerMoveProperties)properties;
    }
	
    /// <summary>
    /// Static, so setting it halts every PlayerMove at once; ProcessInput then calls StopMove on
    /// each frame.
    /// </summary>
    public static bool pauseMovement = false; //stops any movement inputs

    public override void ProcessInput()
    {
        if (Actor.paused)
            return;

        if (pauseMovement)
        {
            StopMove();
            return;
        }

        // Reapplied every frame once the character's level reaches the threshold, e.g. threshold 3
        // at level 3 sets moveSpeedAtLevel.
        if (playerMoveProperties.allowMovementSpeedUpgrade && Unlocks.GetLevelForCharacter(((CharacterActor)Actor).characterName) >= playerMoveProperties.levelToIncreaseMoveSpeed)
        {
            SetMoveSpeed(playerMoveProperties.moveSpeedAtLevel);
        }

        if (!Controls.ButtonPressed(ControlButton.DPadLeft, false) && !Controls.ButtonPressed(ControlButton.DPadRight, false) 
            && !Actor.isSpringJumping && !Actor.StateCollection.Contains(ActorStateType.LumpyMove))
        {
            StopMove();
        }

        // The state's own pause still lets the stop above run, but it blocks starting a new move.
        if (Paused)
            return;

        if (Controls.ButtonPressed(ControlButton.DPadLeft, false) && !Controls.ButtonPressed(ControlButton.DPadRight, false))
        {
            MoveLeft();
        }
        else if (!Controls.ButtonPressed(ControlButton.DPadLeft, false) && Controls.ButtonPressed(ControlButton.DPadRight, false))
        {
            MoveRight();
        }
    }
}
