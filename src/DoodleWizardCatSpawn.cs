/*
 * Sends the wizard to a random active ground tile and has it draw a cat NPC beside it. StartAttack
 * picks the tile and two positions, Update eases the wizard there over a time based on its move
 * speed, and arrival starts the drawing animation. On one animation frame the cat is instantiated,
 * activated and covered by a particle burst; when the animation ends the wizard returns to its
 * path and the behavior removes itself once the path resumes. An active Hurt behavior cancels it
 * at any point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoodleWizardCatSpawn : AIActorBehavior
{
	private DoodleWizardAIActor DWActor;

	private GameObject doodleCatNPC;

	private ParticleSystemManager psm;

	public Vector3 groundTilePos;

	private Vector3 catSpawnPosition;

	private bool moveToTarget;

	private float moveCurrentLerp;

	private float moveLerpTime;

	private float t;

	private Vector3 startingPos;

	public DoodleWizardCatSpawn(Actor actor)
	{
		base.Priority = 1;
		base.AIBehaviorType = AIBehavior.Spawner;
		this.AIActor = (actor as AIActor);
		this.Actor = actor;
		this.DWActor = (actor as DoodleWizardAIActor);
		this.doodleCatNPC = (GameObject)Resources.Load("Prefabs/Characters/NPC/DoodleCat");
        this.psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        // The effect is registered here so SpawnCat can play it by name.
        this.psm.RegisterEffect("MediumDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
	}

	public override void Enter()
	{
		this.DWActor.StopMainPathMovement(true);
		this.moveToTarget = false;
		this.StartAttack();
        
        this.DWActor.PlayRandomQuoteSfx(false);
		base.Enter();
	}

	public override void Exit()
	{
		this.DWActor.AttackExecuted();
		base.Exit();
	}

	private void StartAttack()
	{
		this.groundTilePos = this.FindGroundTileTarget();
		// The cat takes the tile's x and the wizard stops one tile nearer its own side: tile x 4
		// and wizard x 10 put the cat at 4 and the wizard at 4 plus TILE_SIZE. Both are placed one
		// tile above the tile.
		if (this.groundTilePos.x <= this.DWActor.transform.position.x)
		{
            this.DWActor.SetFacingLeft();
			this.catSpawnPosition.x = this.groundTilePos.x;
			this.groundTilePos.x += Game.TILE_SIZE;
		}
		else if (this.groundTilePos.x > this.DWActor.transform.position.x)
		{
            this.DWActor.SetFacingRight();
			this.catSpawnPosition.x = this.groundTilePos.x;
			this.groundTilePos.x -= Game.TILE_SIZE;
		}
		this.groundTilePos.y = this.groundTilePos.y + Game.TILE_SIZE;
		this.catSpawnPosition.y = this.groundTilePos.y;
		this.moveCurrentLerp = 0f;
		// Travel time is distance divided by moveSpeed, so the eased move runs at about the
		// wizard's walking pace.
		this.moveLerpTime = Vector3.Distance(this.DWActor.transform.position, this.groundTilePos) / this.DWActor.moveSpeed;
		this.t = 0f;
		this.startingPos = this.DWActor.transform.position;
		this.moveToTarget = true;
	}

	public override void Update()
	{
		if (this.moveToTarget)
		{
			// Clamping holds t at exactly 1 on the last step, so the arrival branch runs once.
			this.moveCurrentLerp += EnhancedTime.DeltaTimeScaled;
			if (this.moveCurrentLerp >= this.moveLerpTime)
			{
				this.moveCurrentLerp = this.moveLerpTime;
			}
			this.t = this.moveCurrentLerp / this.moveLerpTime;
			// Hermite eases each axis, starting and ending slowly.
			this.DWActor.transform.position = new Vector3(Mathfx.Hermite(this.startingPos.x, this.groundTilePos.x, this.t), Mathfx.Hermite(this.startingPos.y, this.groundTilePos.y, this.t), Mathfx.Hermite(this.startingPos.z, this.groundTilePos.z, this.t));
			if (this.t >= 1f)
			{
				this.moveToTarget = false;
				this.StartSpawnCat();
			}
		}
		// Detaching the animation handlers keeps a later frame from spawning a cat or resuming the
		// path after the attack is cancelled.
		if (this.DWActor.BehaviorCollection.Contains(this.DWActor.ValidBehaviors[AIBehavior.Hurt]))
		{
			this.moveToTarget = false;
            this.DWActor.AnimationController.GetClipByName("GlyphCat").anim.OnEnterFrame -= SpawnCatOnEnterFrame;
            this.DWActor.AnimationController.GetClipByName("GlyphCat").anim.OnComplete -= SpawnCatOnComplete;
			this.DWActor.onResumeMainPath -= OnResumeMainPath;
			this.DWActor.BehaviorCollection.Remove(this);
		}
		base.Update();
	}

	private void StartSpawnCat()
	{
		this.DWActor.PlayRandomQuoteSfx(true);
        this.DWActor.AnimationController.Play("GlyphCat", true, true, true);
        this.DWActor.AnimationController.GetClipByName("GlyphCat").anim.OnEnterFrame += SpawnCatOnEnterFrame;
        this.DWActor.AnimationController.GetClipByName("GlyphCat").anim.OnComplete += SpawnCatOnComplete;
        Audio.PlaySoundEffect("sfx_boss_doodlewizard_drawcat");
	}

    private void SpawnCatOnComplete (AfterEffectAnimation obj) {
        this.DWActor.AnimationController.GetClipByName("GlyphCat").anim.OnComplete -= SpawnCatOnComplete;
        this.DWActor.ReturnToPathAndResume();
        this.DWActor.onResumeMainPath += OnResumeMainPath;
        this.DWActor.AnimationController.Play("Laugh", true, true, true);
    }

    private void SpawnCatOnEnterFrame (int obj) {
        // Spawns once on frame 30, then detaches so later frames do nothing.
        if (obj == 30) {  
            this.DWActor.AnimationController.GetClipByName("GlyphCat").anim.OnEnterFrame -= SpawnCatOnEnterFrame;
            this.SpawnCat();
        }
    }

	private void SpawnCat()
	{
		// Only x and y of catSpawnPosition are ever set, so the cat spawns at z 0.
		GameObject gameObject = UnityEngine.Object.Instantiate(this.doodleCatNPC, this.catSpawnPosition, Quaternion.identity) as GameObject;
		SkeletonAIActor component = gameObject.GetComponent<SkeletonAIActor>();
		component.ActivateSelf();
        this.psm.Play("MediumDeathExplosion", gameObject.transform.position, Quaternion.identity);
	}

	private Vector3 FindGroundTileTarget()
	{
		List<GameObject> list = new List<GameObject>(this.DWActor.GroundTiles.Values);
		// Iterating backward keeps RemoveAt from skipping the entry after a removed one.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (!list[i].activeInHierarchy)
			{
				list.RemoveAt(i);
			}
		}
		if (list.Count == 0)
		{
			this.DWActor.BehaviorCollection.Remove(this);
			return this.DWActor.transform.position;
		}
		Vector3 position = list[UnityEngine.Random.Range(0, list.Count)].transform.position;
		return position;
	}

	private void OnResumeMainPath()
	{
		this.DWActor.onResumeMainPath -= OnResumeMainPath;
		this.DWActor.BehaviorCollection.Remove(this);
	}
}
