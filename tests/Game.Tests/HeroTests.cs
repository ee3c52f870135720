/*
 * The heroes, each built as its prefab holds it (its actor, walk, jump and attack properties and
 * damage handler) and driven through the Controls handlers that the on-screen arrows and buttons
 * call: walking while an arrow is held, Jake's actor with his punch and grapple, and the Ice
 * King's ice shot and hurt state.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HeroTests : GameTest
{
	/// <summary>
	/// Made in the constructor after the HUD exists, so it binds to the HUD's buttons.
	/// </summary>
	readonly Controls controls;

	public HeroTests()
	{
		// Clears the static managers and the Messenger's listeners that an earlier test on the
		// shared engine could have left.
		ArcadeGameStart.manager = null;
		CampaignGameStart.manager = null;
		StoryModeIntro.manager = null;
		Messenger.Clear();
		controls = Pad();
	}

	static GameObject Prefab<T>(string path) where T : Component
	{
		// Unlike DrawnLevelTests' helper, this adds all three components on every call without
		// checking, and returns the prefab to serve as the bullet or projectile.
		GameObject prefab = (GameObject)Resources.Load(path);
		prefab.AddComponent<BoxCollider2D>();
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<T>();
		return prefab;
	}

	// The HUD with its part of the controls, then the Controls that binds to them.
	static Controls Pad()
	{
		GameObject hud = new GameObject("GameHUD");
		hud.SetActive(false);
		// The manager is set and wired before the Controls is created.
		GameHUD.manager = hud.AddComponent<GameHUD>();
		WireControls(GameHUD.manager);
		return new GameObject("Controls").AddComponent<Controls>();
	}

	static AEAnimationControllerTk2dNew Animation(GameObject hero)
	{
		return hero.GetComponentInChildren<AEAnimationControllerTk2dNew>();
	}

	// A hero as its prefab holds it.
	static CharacterActor Hero(CharacterName name)
	{
		// The hero stays inactive while its components and fields are set, and is activated at the
		// end with a frame so its components start with those values. It stands at the origin,
		// which later x and y checks measure from.
		GameObject hero = new GameObject(name.ToString());
		hero.SetActive(false);
		hero.tag = "Player";
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<BoxCollider2D>();
		Child(hero, "Animation").AddComponent<AEAnimationControllerTk2dNew>();
		Health health = hero.AddComponent<Health>();
		// Health's private fields are set by reflection: 6 of 6 hit points and an empty variables
		// list.
		SetField(health, "healthVariables", new HealthVariables[0]);
		SetField(health, "maximumHitPoints", 6f);
		SetField(health, "currentHitPoints", 6f);
		CharacterActor actor = null;
		switch (name)
		{
			case CharacterName.Finn:
				actor = hero.AddComponent<FinnActor>();
				FinnMeleeComboAttackProperties combo = hero.AddComponent<FinnMeleeComboAttackProperties>();
				// One combo entry, "Attack", which can also be used in the air.
				combo.Add();
				combo.animationName[0] = "Attack";
				combo.canBePerformedInAir[0] = true;
				hero.AddComponent<FinnReactToDamage>();
				break;
			case CharacterName.Jake:
				actor = hero.AddComponent<JakeActor>();
				JakePunchAttackProperties punch = hero.AddComponent<JakePunchAttackProperties>();
				punch.jakeArm = Child(hero, "Arm");
				punch.jakeArm.AddComponent<tk2dSprite>();
				punch.jakeFist = Child(hero, "Fist");
				punch.jakeFist.AddComponent<tk2dSprite>();
				punch.jakesSlap = Child(hero, "Slap");
				// The arm goes out and back at speed 10 and reaches at most 3 units.
				punch.speedOut = punch.speedIn = 10f;
				punch.maximumDistance = 3f;
				hero.AddComponent<JakeReactToDamage>();
				break;
			case CharacterName.BMO:
				actor = hero.AddComponent<BMOActor>();
				BMOProjectileAttackProperties gun = hero.AddComponent<BMOProjectileAttackProperties>();
				gun.bulletObject = Prefab<BMOBullet>("Prefabs/Characters/BMO/Bullet");
				gun.rateOfFire = 0.1f;
				gun.bulletRange = 10f;
				hero.AddComponent<JakeReactToDamage>();
				break;
			case CharacterName.FlamePrincess:
				actor = hero.AddComponent<FlamePrincessActor>();
				FlamePrincessProjectileAttackProperties fire = hero.AddComponent<FlamePrincessProjectileAttackProperties>();
				fire.attackAnimation = new[] { "Attack1", "Attack2" };
				fire.rageAttackAnimation = new[] { "Rage1", "Rage2" };
				fire.standardProjectile = Prefab<FlamePrincessProjectile>("Prefabs/Characters/FlamePrincess/Fireball");
				fire.launchVelocity = new Vector2(8f, 0f);
				fire.spawnPoint = Child(hero, "SpawnPoint").transform;
				hero.AddComponent<FlamePrincessReactToDamage>();
				break;
			case CharacterName.IceKing:
				actor = hero.AddComponent<IceKingActor>();
				IceKingProjectileAttackProperties ice = hero.AddComponent<IceKingProjectileAttackProperties>();
				ice.attackAnimation = "Attack";
				ice.standardProjectile = Prefab<ProjectileAT>("Prefabs/Characters/IceKing/IceShot");
				ice.projectileSpeed = 10f;
				ice.damage = 1f;
				ice.freezeDuration = 2f;
				ice.spawnPoint = Child(hero, "SpawnPoint").transform;
				// The spawn point is 1 unit ahead and 0.5 up, so a shot starts to the right of the
				// hero.
				ice.spawnPoint.localPosition = new Vector3(1f, 0.5f, 0f);
				hero.AddComponent<IceKingReactToDamage>();
				break;
		}
		actor.isCharacterActor = true;
		actor.characterName = name;
		hero.AddComponent<PlayerMoveProperties>();
		JumpProperties jump = hero.AddComponent<JumpProperties>();
		// One jump of force 10, with 0.2 seconds before gravity engages.
		jump.AddJump();
		jump.force[0] = 10f;
		jump.delayBeforeGravityEngages[0] = 0.2f;
		jump.animationName[0] = "Jump";
		hero.SetActive(true);
		Engine.RunFrame();
		return actor;
	}

	// MobileControls raises an arrow's Over event on every frame the arrow is held.
	void Hold(System.Action arrowOver, int frames)
	{
		// Calls the arrow's handler and then runs a frame, as many times as asked.
		for (int i = 0; i < frames; i++)
		{
			arrowOver();
			Engine.RunFrame();
		}
	}

	void Tap(System.Action down, System.Action up)
	{
		down();
		Engine.RunFrame();
		up();
		Engine.RunFrame();
	}

	[Fact]
	public void EachHeroWalksWhileAnArrowIsHeldAndStopsWhenItIsLetGo()
	{
		// The five heroes take turns on the same Controls. Each is destroyed with a frame at the
		// end, so the next hero is alone.
		foreach (CharacterName name in new[] { CharacterName.Finn, CharacterName.Jake, CharacterName.BMO, CharacterName.FlamePrincess, CharacterName.IceKing })
		{
			CharacterActor hero = Hero(name);
			Hold(controls.OnRightArrowDown, 10);
			float x = hero.transform.position.x;
			Assert.True(x > 1f, name + " walked right to " + x);
			controls.OnRightArrowUp();
			Engine.RunFrame();
			// x is taken one frame after release. Three more frames must neither move the hero nor
			// leave a Move state.
			x = hero.transform.position.x;
			Engine.Run(3);
			Assert.False(hero.StateCollection.Contains(ActorStateType.Move), name + " stopped");
			Assert.Equal(x, hero.transform.position.x);

			// Twenty frames of the left arrow must carry the hero more than 2 units back past that
			// x.
			Hold(controls.OnLeftArrowDown, 20);
			Assert.True(hero.transform.position.x < x - 2f, name + " walked left");
			Assert.Equal(-1, hero.GetFacing());
			controls.OnLeftArrowUp();
			Engine.Run(3);
			Assert.Equal(0f, hero.Rigidbody2D.velocity.x);
			Object.Destroy(hero.gameObject);
			Engine.RunFrame();
		}
	}

	// A combo that has ended starts over: the next press of B opens with the first swing again.
	[Fact]
	public void FinnsNextComboOpensWithItsFirstSwing()
	{
		CharacterActor finn = Hero(CharacterName.Finn);
		FinnMeleeComboAttackProperties combo = finn.GetComponent<FinnMeleeComboAttackProperties>();
		// A second entry, "Attack2", would show if the combo had carried on.
		combo.Add();
		combo.animationName[1] = "Attack2";
		combo.canBePerformedInAir[1] = true;
		AEAnimationControllerTk2dNew animation = Animation(finn.gameObject);

		Tap(controls.OnBButtonDown, controls.OnBButtonUp);
		Assert.Equal("Attack", animation.currentClip.name);
		// Five frames are enough for the one-swing combo to end.
		Engine.Run(5);
		Assert.False(finn.StateCollection.Contains(ActorStateType.MeleeComboAttack));

		Tap(controls.OnBButtonDown, controls.OnBButtonUp);
		Assert.Equal("Attack", animation.currentClip.name);
	}

	[Fact]
	public void JakePunchesOutAndBackAndGrapplesToTheWallHisFistHolds()
	{
		CharacterActor jake = Hero(CharacterName.Jake);
		JakePunchAttackProperties punch = jake.GetComponent<JakePunchAttackProperties>();
		// The hero starts with Idle on top of his state stack.
		Assert.Same(jake.ValidStates[ActorStateType.Idle], jake.StateCollection.Peek());

		Tap(controls.OnBButtonDown, controls.OnBButtonUp);
		Assert.True(jake.StateCollection.Contains(ActorStateType.JakePunchAttack));
		// After 10 frames the fist is out beyond 1 unit. After 30 more it is back, the punch state
		// is gone and the fist is hidden.
		Engine.Run(10);
		Assert.True(punch.jakeFist.activeSelf);
		Assert.True(punch.jakeFist.transform.localPosition.x > 1f);
		Engine.Run(30);
		Assert.False(jake.StateCollection.Contains(ActorStateType.JakePunchAttack));
		Assert.False(punch.jakeFist.activeSelf);

		// What the punch does when its fist lands on terrain: the grapple takes over at the wall.
		JakeGrapple grapple = (JakeGrapple)jake.ValidStates[ActorStateType.JakeGrapple];
		// The wall's edge is at x 3, and the grapple is pushed directly, as the punch would push
		// it on reaching terrain.
		grapple.SetEdgeOfWall(3f);
		jake.StateCollection.Push(grapple);
		Engine.RunFrame();
		// While grappling, Jake's body is kinematic, Idle is paused, and he is partway between the
		// origin and 2.6.
		Assert.True(jake.Rigidbody2D.isKinematic);
		Assert.True(jake.ValidStates[ActorStateType.Idle].Paused);
		Assert.True(jake.transform.position.x > 0f && jake.transform.position.x < 2.6f);
		Engine.Run(30);
		// After 30 frames he stops at 2.6 to three decimals, the grapple is popped, physics and
		// Idle resume, and the arm is hidden.
		Assert.Equal(2.6f, jake.transform.position.x, 3);
		Assert.False(jake.StateCollection.Contains(ActorStateType.JakeGrapple));
		Assert.False(jake.Rigidbody2D.isKinematic);
		Assert.False(jake.ValidStates[ActorStateType.Idle].Paused);
		Assert.False(punch.jakeArm.activeSelf);
	}

	// Rage makes every Player-layer object pass through enemies; hiding her mid-rage (as a swap
	// does) ends it, so the next hero is not left passing through them.
	[Fact]
	public void HidingTheFlamePrincessMidRageEndsIt()
	{
		CharacterActor princess = Hero(CharacterName.FlamePrincess);
		princess.GetComponent<JumpProperties>().AddJump();
		princess.gameObject.AddComponent<CandyArmor>();
		FlamePrincessActor rage = (FlamePrincessActor)princess;
		rage.enrageDuration = 5f;
		int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy");

		// A full charge; two frames later she is enraged and the Player and Enemy layers ignore
		// each other.
		rage.IncreaseCharge(1f);
		Engine.Run(2);
		Assert.True(rage.enraged);
		Assert.True(Physics2D.GetIgnoreLayerCollision(player, enemy));

		princess.gameObject.SetActive(false);
		Assert.False(Physics2D.GetIgnoreLayerCollision(player, enemy));
		// Hiding her also ends the invincibility.
		Assert.False(princess.GetComponent<Health>().IsInvincible);
	}

	[Fact]
	public void TheIceKingJumpsAndThrowsAnIceShotInMidAir()
	{
		CharacterActor iceKing = Hero(CharacterName.IceKing);
		AEAnimationControllerTk2dNew animation = Animation(iceKing.gameObject);
		// The built hero has no clips, so an "Attack" clip of 0.5 seconds is added for the shot.
		AfterEffectAnimation clip = animation.gameObject.AddComponent<AEAnimationTk2d>();
		clip.duration = 0.5f;
		animation.clips.Add(new AEClipTemplate { name = "Attack", anim = clip });

		Tap(controls.OnAButtonDown, controls.OnAButtonUp);
		Assert.True(iceKing.StateCollection.Contains(ActorStateType.Jump));
		// The A tap puts him in a jump above his starting height of 0.
		Assert.True(iceKing.transform.position.y > 0f);

		Tap(controls.OnBButtonDown, controls.OnBButtonUp);
		Assert.True(iceKing.StateCollection.Contains(ActorStateType.ProjectileAttack));
		Assert.True(animation.IsClipPlaying("Attack"));
		ProjectileAT shot = Assert.Single(Object.FindObjectsOfType<ProjectileAT>());
		// The shot faces right, as he does, and its stun of 2 comes from freezeDuration.
		Assert.Equal(1f, shot.direction);
		Assert.Equal(2f, shot.stunDuration);
		float shotX = shot.transform.position.x;
		Assert.True(shotX > iceKing.transform.position.x);
		Engine.Run(5);
		Assert.True(shot.transform.position.x > shotX);

		// After 30 frames the attack state is over. Another tap then fires a second shot while the
		// first still exists, giving 2.
		Engine.Run(30);
		Assert.False(iceKing.StateCollection.Contains(ActorStateType.ProjectileAttack));
		Tap(controls.OnBButtonDown, controls.OnBButtonUp);
		Assert.Equal(2, Object.FindObjectsOfType<ProjectileAT>().Length);
	}

	[Fact]
	public void AHitPutsTheIceKingIntoHisHurtStateAndKnocksHimBack()
	{
		CharacterActor iceKing = Hero(CharacterName.IceKing);
		// The hit comes after 110 frames of standing.
		Engine.Run(110);
		// 1 damage takes 6 hit points to 5, and IceKingHurt goes on top of the stack.
		iceKing.GetComponent<IceKingReactToDamage>().React(new DamageEventArgs { DamageAmount = 1, HorizontalVelocity = 5f, StunDuration = 0.5f });

		Assert.IsType<IceKingHurt>(iceKing.StateCollection.Peek());
		Assert.Equal(5f, iceKing.GetComponent<Health>().CurrentHitPoints);
		Engine.Run(2);
		// Two frames after the hit he is left of his starting x of 0.
		Assert.True(iceKing.transform.position.x < 0f);

		// A second hit inside the window after the first is refused.
		iceKing.GetComponent<IceKingReactToDamage>().React(new DamageEventArgs { DamageAmount = 1 });
		Assert.Equal(5f, iceKing.GetComponent<Health>().CurrentHitPoints);
	}

	// Hiding a hero (as a swap or a respawn does) takes him off the pause, so however often he was
	// drawn in again, resuming gives back the velocity he had.
	[Fact]
	public void AHeroHiddenAndDrawnInAgainKeepsHisVelocityThroughAPause()
	{
		CharacterActor finn = Hero(CharacterName.Finn);
		// Three hide-and-show cycles before the velocity is set.
		for (int i = 0; i < 3; i++)
		{
			finn.gameObject.SetActive(false);
			finn.gameObject.SetActive(true);
		}
		finn.GetComponent<Rigidbody2D>().velocity = new Vector2(4f, 2f);

		Pause.TogglePause(true);
		// Pausing zeroes the velocity, and unpausing must give back exactly (4, 2).
		Assert.Equal(Vector2.zero, finn.GetComponent<Rigidbody2D>().velocity);
		Pause.TogglePause(false);
		Assert.Equal(new Vector2(4f, 2f), finn.GetComponent<Rigidbody2D>().velocity);
	}
}
