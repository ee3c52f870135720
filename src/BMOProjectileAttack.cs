/*
 * Firing state that the idle state pushes when the shoot button is pressed. Entering pauses the
 * move state and starts the attack animation and loop sound. While the button is held it spawns
 * bullets at the fire rate, each with a small random vertical spread and size, and pushes the
 * actor backward with recoil unless a wall is behind. Releasing the button makes the next update
 * remove the state; its exit clears input velocity and resumes movement. While firing, left and
 * right give a small sideways push.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMOProjectileAttack : ActorState {

    private float bulletsToCreate;
    private float rateOfFireTimer;
    private bool velocityModAdded;
    private float velModTimer;
    private float velModDelay;
    private float recoilVelocity;
    private bool finishedFiring;

    private BMOProjectileAttackProperties properties;
    private List<GameObject> bulletList = new List<GameObject>();

    public BMOProjectileAttack(Actor actor, BMOProjectileAttackProperties properties) {
        Priority = 3;
        StateType = ActorStateType.BMOProjectileAttack;
        Actor = actor;
        this.properties = properties;
        velModDelay = 0.4f;
        CreateInitialBullets();
    }

    public override void Enter() {
        // Clearing the timer lets the first shot of each burst fire at once.
        rateOfFireTimer = 0f;
        ((PlayerMove)Actor.ValidStates[ActorStateType.Move]).Pause();
        Actor.AnimationController.Play(properties.attackAnimation, false, true, false);
        Audio.PlaySoundEffect("sfx_character_bmo_attackloop");
        base.Enter();
    }

    public override void Exit() {
        // Zeroing the sideways push keeps the character from sliding on after the state is left.
        Actor.SetInputVelocityX(0f, 0f);
        ((PlayerMove)Actor.ValidStates[ActorStateType.Move]).Resume();
        Actor.AnimationController.Stop();
        base.Exit();
    }

    public override void ProcessInput() {
        if (Controls.ButtonHeld(ControlButton.BButton, true)) {
            Fire();
            finishedFiring = false;
        }

        // Release only sets the flag; Update then removes the state.
        if (Controls.ButtonReleased(ControlButton.BButton, true)) {
            finishedFiring = true;
        }

        // The sideways push applies only while still firing; otherwise input velocity is zeroed
        // every step.
        if (!finishedFiring && Controls.ButtonPressed(ControlButton.DPadLeft, true)) {
            PushLeft();
        } else if (!finishedFiring && Controls.ButtonPressed(ControlButton.DPadRight, true)) {
            PushRight();
        } else {
            Actor.SetInputVelocityX(0f, 0f);
        }

        Controls.ConsumeControlState(ControlButton.DPadDown);
        Controls.ConsumeControlState(ControlButton.DPadUp);

        base.ProcessInput();
    }

    public override void Update() {
        if (EnhancedTime.TimeAtBeginningOfFrame > velModTimer && velocityModAdded) {
            velocityModAdded = false;
        }

        if (finishedFiring) {
            Actor.StateCollection.Remove(this);
        }

        base.Update();
    }

    public void Fire() {
        // The timer holds the earliest time of the next shot; for example, at time 2.0 with a rate
        // of 0.15 the next shot waits until after 2.15.
        if (EnhancedTime.TimeAtBeginningOfFrame > rateOfFireTimer) {
            float rateOfFire;
            // Level 2 and above switch to the second fire interval.
            if (Unlocks.GetLevelForCharacter(CharacterName.BMO) >= 2) {
                rateOfFire = properties.rateOfFireLevel2;
            } else {
                rateOfFire = properties.rateOfFire;
            }
            rateOfFireTimer = EnhancedTime.TimeAtBeginningOfFrame + rateOfFire;

            GameObject bullet = GetBulletAndFire();
            Vector3 bulletOffset = new Vector3(0f, 0.4f, 0f);
            bullet.transform.position = Actor.transform.position + bulletOffset;

            BMOBullet bmoBullet = bullet.GetComponent<BMOBullet>();
            // The vertical part is drawn from -0.2 to 0.2 before normalising, so shots spread
            // within about 11 degrees either side of the facing direction.
            bmoBullet.direction = new Vector2(Actor.GetFacing(), Random.Range(-0.2f, 0.2f)).normalized;

            float bulletScale = Random.Range(1f, 1.2f);
            bullet.transform.localScale = new Vector3(bulletScale, bulletScale, bullet.transform.localScale.z);

            recoilVelocity = properties.recoilVelocity;

            bool touchingLeftWall = Actor.IsLeftSideTouchingWall();
            bool touchingRightWall = Actor.IsRightSideTouchingWall();

            // No recoil when a wall is right behind the character
            if ((!touchingLeftWall || Actor.GetFacing() == -1) && (!touchingRightWall || Actor.GetFacing() == 1)) {
                Actor.StopVelocityModifyOverTime();
                // Recoil pushes against the facing and lasts 1.1 times the fire interval, so each
                // push overlaps the next shot and the push stays continuous while firing.
                Actor.SetVelocityModifier(Vector2.right * properties.recoilVelocity * -Actor.GetFacing(), rateOfFire * 1.1f);
            }

            // These record that recoil was applied recently; Update clears the flag 0.4 seconds
            // after the last shot.
            velocityModAdded = true;
            velModTimer = EnhancedTime.TimeAtBeginningOfFrame + velModDelay;
        }
    }

    private void PushRight() {
        Actor.SetInputVelocityX(properties.extraInputVelocity, properties.extraInputVelocity);
    }

    private void PushLeft() {
        Actor.SetInputVelocityX(-properties.extraInputVelocity, properties.extraInputVelocity);
    }

    public GameObject GetBulletAndFire() {
        // Each shot creates a new bullet; InitializeBullet sets its damage and range, and Fire
        // then sets its position, direction and scale.
        GameObject bullet = Object.Instantiate(properties.bulletObject, Actor.transform.position, Actor.transform.rotation) as GameObject;
        InitializeBullet(bullet);
        return bullet;
    }

    private GameObject AddNewBullet() {
        GameObject bullet = Object.Instantiate(properties.bulletObject, Actor.transform.position, Actor.transform.rotation) as GameObject;
        bulletList.Add(bullet);
        return bullet;
    }

    private void CreateInitialBullets() {
        for (int i = 0; i < bulletsToCreate; i++) {
            GameObject bullet = Object.Instantiate(properties.bulletObject, Actor.transform.position, Actor.transform.rotation) as GameObject;
            bulletList.Add(bullet);
            InitializeBullet(bullet);
            bullet.SetActive(false);
        }
    }

    public void InitializeBullet(GameObject bullet) {
        bullet.transform.position = Actor.transform.position;

        BMOBullet bmoBullet = bullet.GetComponent<BMOBullet>();
        // Level 4 and above use the higher damage value.
        if (Unlocks.GetLevelForCharacter(CharacterName.BMO) >= 4) {
            bmoBullet.damage = properties.damagePerBulletLevel4;
        } else {
            bmoBullet.damage = properties.damagePerBullet;
        }
        bmoBullet.bulletRange = properties.bulletRange;
        bmoBullet.moveSpeed = properties.bulletSpeed;
        bmoBullet.stunDuration = properties.bulletStunDuration;
        bmoBullet.knockback = properties.bulletKnockBack;
    }
}
