/*
 * Builds the GameObject for each spike hazard tile shape and for a cave backing tile, and provides
 * a static locator for shared inventory, player info and hot swap wheel objects. Each tile model's
 * Build takes a caller-supplied root, names it after the theme and shape, and parents art under
 * it. Outside DesignMode the art comes from PieceCreator combining that shape's spike pieces. In
 * DesignMode it is one prefab loaded from Resources. It then adds a box collider on the Terrain
 * layer and a child "Trigger" on the Damaging layer with a closed edge outline and a ContactDamage
 * component. The locator keeps one static instance per type, stores whatever callers provide, and
 * otherwise creates a default ScriptableObject the first time it is requested.
 */
using UnityEngine;

public static partial class ATBuilder
{
	private partial class Spike_Hazard_TopCap : TileModel
	{
		/// <summary>
		/// Mutates the passed root in place and returns that same object, so the caller must supply
		/// a live GameObject. Children are added in a fixed order: art, then the solid box, then
		/// the damaging trigger. Every spike shape below follows this same sequence and differs
		/// only in its name, its piece list and, for Spike_Single, its sizes.
		/// </summary>
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			// Concatenating an enum uses its member name, so in DesignMode this yields
			// "DesignMode_Spike_Hazard_TopCap"; the name is set for both branches.
			root.name = theme + "_Spike_Hazard_TopCap";
			
			GameObject spikeShape = null;
			// Only DesignMode takes the prefab path; every other theme is assembled from pieces.
			if (theme != Theme.DesignMode)
			{
				// The cap shape combines background, left, top and right edges plus both top
				// corners, with no bottom pieces. variant, theme and the result of
				// TrueWhenPlaying() are passed straight through to PieceCreator.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Left(), 
					new GL_Spike_Top(), 
					new GL_Spike_Right(), 
					new GL_Spike_TopLeftCorner(), 
					new GL_Spike_TopRightCorner()
				});
				// Parenting makes the art move, and get destroyed, with the tile root.
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				// Resources.Load returns null when nothing exists at this path; that case is
				// skipped, leaving a tile with no art that still gets both colliders. Every spike
				// class loads this same single-spike prefab, so all shapes look alike in
				// DesignMode.
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					// The "as" cast gives null if the loaded asset is not a GameObject.
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			// NameToLayer returns -1 for a layer name not defined in the project's tag and layer
			// settings, so "Damaging" and "Terrain" must exist there.
			trigger.layer = LayerMask.NameToLayer("Damaging");
			// The trigger is a child, not a component on root, so it can sit on the Damaging layer
			// while root's box stays on Terrain.
			trigger.transform.parent = root.transform;
			
			// The outline is a square with corners at ±1.875, 3.75 units per side. The fifth point
			// repeats the first, so the edge chain closes into a loop instead of leaving the left
			// side open.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			// The trigger starts active, so it damages from the moment the tile exists.
			damage.isActive = true;
			// Zero knockback: contact hurts and stuns without pushing the target away.
			damage.knockbackVelocity = Vector2.zero;
			// One point of damage per hit.
			damage.damageToInflict = 1;
			// Stun lasts a quarter second.
			damage.stunDuration = 0.25f;
			// No delay, so damage is applied on contact instead of after a wait.
			damage.delayBeforeHurt = 0.0f;
			// The trigger is set not to let enemies damage other enemies.
			damage.allowEnemyToDamageEnemy = false;
			
			// The same root that came in, now carrying art, box collider and trigger.
			return root;
		}
	}
	
	/// <summary>
	/// Bottom-right corner shape: background, right and bottom edges and the bottom-right corner
	/// piece; colliders and damage match the other spikes.
	/// </summary>
	private class Spike_Hazard_BottomRightCorner : TileModel
	{
		public Spike_Hazard_BottomRightCorner()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			// For a DesignMode theme this gives "DesignMode_Spike_Hazard_BottomRightCorner".
			root.name = theme + "_Spike_Hazard_BottomRightCorner";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// Only the right and bottom sides get edge art; top and left stay open.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Right(), 
					new GL_Spike_Bottom(), 
					new GL_Spike_BottomRightCorner()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Bottom-left corner shape: mirror of the bottom-right one, using the left edge and the
	/// bottom-left corner piece.
	/// </summary>
	private class Spike_Hazard_BottomLeftCorner : TileModel
	{
		public Spike_Hazard_BottomLeftCorner()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_BottomLeftCorner";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// Left and bottom edges plus their shared corner piece; the top and right sides
				// have no edge art.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Left(), 
					new GL_Spike_Bottom(), 
					new GL_Spike_BottomLeftCorner()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Top-left corner shape: background, left and top edges and the top-left corner piece.
	/// </summary>
	private class Spike_Hazard_TopLeftCorner : TileModel
	{
		public Spike_Hazard_TopLeftCorner()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_TopLeftCorner";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// Unlike the top cap, the right edge and right corner are left out.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Left(), 
					new GL_Spike_Top(), 
					new GL_Spike_TopLeftCorner()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Top-right corner shape: background, right and top edges and the top-right corner piece.
	/// </summary>
	private class Spike_Hazard_TopRightCorner : TileModel
	{
		public Spike_Hazard_TopRightCorner()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			// Unlike the class name, the root gets the suffix _Spike_Hazard_LeftCap, so anything
			// that finds tiles by GameObject name sees that string for this shape.
			root.name = theme + "_Spike_Hazard_LeftCap";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// Right and top edges with their shared corner piece; left and bottom sides have
				// no edge art.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Right(), 
					new GL_Spike_Top(), 
					new GL_Spike_TopRightCorner()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Left edge shape: background plus the left edge only, for a tile whose left side borders open
	/// space.
	/// </summary>
	private class Spike_Hazard_LeftEdge : TileModel
	{
		public Spike_Hazard_LeftEdge()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_LeftEdge";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// Two pieces only, so no corner art is drawn at either end of the left edge.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Left()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Right edge shape: background plus the right edge only.
	/// </summary>
	private class Spike_Hazard_RightEdge : TileModel
	{
		public Spike_Hazard_RightEdge()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_RightEdge";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Right()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Top edge shape: background plus the top edge only.
	/// </summary>
	private class Spike_Hazard_TopEdge : TileModel
	{
		public Spike_Hazard_TopEdge()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_TopEdge";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Top()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Bottom edge shape: background plus the bottom edge only.
	/// </summary>
	private class Spike_Hazard_BottomEdge : TileModel
	{
		public Spike_Hazard_BottomEdge()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_BottomEdge";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Bottom()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Center shape: background only, for a tile surrounded on all sides by other spike tiles.
	/// </summary>
	private class Spike_Hazard_Center : TileModel
	{
		public Spike_Hazard_Center()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_Center";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// A one-element piece array; PieceCreator still returns a root object that gets
				// parented below.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Horizontal run: background with top and bottom edges, open at the left and right ends so
	/// neighbours continue it.
	/// </summary>
	private class Spike_Hazard_Horizontal : TileModel
	{
		public Spike_Hazard_Horizontal()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_Horizontal";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Top(), 
					new GL_Spike_Bottom()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Vertical run: background with left and right edges, open at the top and bottom.
	/// </summary>
	private class Spike_Hazard_Vertical : TileModel
	{
		public Spike_Hazard_Vertical()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Hazard_Vertical";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Left(), 
					new GL_Spike_Right()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.875f, -1.875f),
				new Vector2(-1.875f, 1.875f),
				new Vector2(1.875f, 1.875f),
				new Vector2(1.875f, -1.875f),
				new Vector2(-1.875f, -1.875f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	/// <summary>
	/// Isolated spike: all four edges and all four corners, and smaller colliders than the other
	/// shapes.
	/// </summary>
	private class Spike_Single : TileModel
	{
		public Spike_Single()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Spike_Single";
			
			GameObject spikeShape = null;
			if (theme != Theme.DesignMode)
			{
				// Nine pieces, one for every side and corner, because nothing borders this tile.
				spikeShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_Spike_Background(), 
					new GL_Spike_Left(), 
					new GL_Spike_Right(), 
					new GL_Spike_Top(), 
					new GL_Spike_Bottom(),
					new GL_Spike_BottomLeftCorner(),
					new GL_Spike_BottomRightCorner(),
					new GL_Spike_TopLeftCorner(),
					new GL_Spike_TopRightCorner()
				});
				spikeShape.transform.parent = root.transform;
			}
			else
			{
				Object spikes = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
				if (spikes != null)
				{
					spikeShape = Object.Instantiate(spikes) as GameObject;
					spikeShape.transform.parent = root.transform;
				}
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(2f, 2f), Vector2.zero, LayerMask.NameToLayer("Terrain"));
			
			// create the trigger child
			GameObject trigger = new GameObject("Trigger");
			trigger.layer = LayerMask.NameToLayer("Damaging");
			trigger.transform.parent = root.transform;
			
			// The trigger square spans ±1.3125 (2.625 per side), while the box collider above is
			// 2×2 with half-width 1, so the damaging outline reaches 0.3125 past the solid box on
			// each side.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(trigger, true, new Vector2[]{
				new Vector2(-1.3125f, -1.3125f),
				new Vector2(-1.3125f, 1.3125f),
				new Vector2(1.3125f, 1.3125f),
				new Vector2(1.3125f, -1.3125f),
				new Vector2(-1.3125f, -1.3125f),
			});
			
			// add damage
			ContactDamage damage = trigger.AddComponent<ContactDamage>();
			// Damage settings match the other spike shapes, so only the sizes differ for this
			// tile.
			damage.isActive = true;
			damage.knockbackVelocity = Vector2.zero;
			damage.damageToInflict = 1;
			damage.stunDuration = 0.25f;
			damage.delayBeforeHurt = 0.0f;
			damage.allowEnemyToDamageEnemy = false;
			
			return root;
		}
	}
	
	
	/// <summary>
	/// Cave backing tile: background art with all four edges and no damage trigger.
	/// </summary>
	private class Terrain_CaveBacking_Single : TileModel
	{
		public Terrain_CaveBacking_Single()
		{
			
		}
		
		public override GameObject Build (GameObject root, Theme theme, Variant variant)
		{
			// For a DesignMode theme this gives "DesignMode_Terrain_CaveBacking_Single".
			root.name = theme + "_Terrain_CaveBacking_Single";
			
			GameObject caveShape = null;
			// There is no else branch, so in DesignMode this tile has no art at all, only its
			// collider.
			if (theme != Theme.DesignMode)
			{
				// Background plus bottom, right, left and top edges; no corner pieces are listed.
				caveShape = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[]{ 
					new GL_CaveBackground(), 
					new GL_CaveBottomEdge(), 
					new GL_CaveRightEdge(), 
					new GL_CaveLeftEdge(), 
					new GL_CaveTopEdge()
				});
				// Parenting makes the art move, and get destroyed, with the tile root.
				caveShape.transform.parent = root.transform;
			}
			
			// add a collider (terrain)
			ColliderBuilder.CreateBoxCollider(root.transform, true, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Cave"));
			
			// The returned root carries a single box collider on the Cave layer, built with true
			// where the spike tiles pass false.
			return root;
		}
	}
}

/// <summary>
/// A static locator holding one shared instance each of Inventory, PlayerInfo and HotSwapWheel. All
/// three are ScriptableObjects, as CreateInstance requires. Provide calls replace the stored
/// instance; Get calls return it, creating a default one on first use.
/// </summary>
public class BadServiceLocator
{
	/// <summary>
	/// Null until ProvidePlayerInfo or GetPlayerInfo sets it.
	/// </summary>
	private static PlayerInfo playerInfoInstance;
	/// <summary>
	/// Null until ProvideHotSwapWheel or GetHotSwapWheel sets it.
	/// </summary>
	private static HotSwapWheel hotSwapWheelInstance;
	
	/// <summary>
	/// Null until ProvideInventory or GetInventory sets it; the explicit null matches the default
	/// for a static field.
	/// </summary>
	static Inventory inventoryInstance = null;
	/// <summary>
	/// The ref parameter only means the caller must pass an assignable variable; the method reads
	/// it and never reassigns it. Calling Provide after a Get has already created a default leaves
	/// earlier callers holding the old instance.
	/// </summary>
	public static void ProvideInventory(ref Inventory inventory)
	{
		// Storing null is allowed; the next GetInventory then creates a fresh instance.
		inventoryInstance = inventory;
	}
	
	public static void ProvideHotSwapWheel(ref HotSwapWheel hotSwapWheel)
	{
		// Overwrites any instance already stored, including one GetHotSwapWheel created.
		hotSwapWheelInstance = hotSwapWheel;
	}
	
	public static void ProvidePlayerInfo(ref PlayerInfo playerInfo)
	{
		// Overwrites any instance already stored, including one GetPlayerInfo created.
		playerInfoInstance = playerInfo;
	}
	
	/// <summary>
	/// Returns the provided inventory, or lazily creates one.
	/// </summary>
	public static Inventory GetInventory()
	{
		// For UnityEngine.Object types == null is also true for a destroyed object, so a destroyed
		// inventory is replaced here too.
		if (inventoryInstance == null ) {
			inventoryInstance = ScriptableObject.CreateInstance<Inventory>();
			// Only Inventory gets an AwakeInit call after creation. A provided inventory is stored
			// as given, without this call.
			inventoryInstance.AwakeInit();
		}
		return inventoryInstance;
	}
	
	/// <summary>
	/// Lazily creates a PlayerInfo when none was provided or the stored one was destroyed.
	/// </summary>
	public static PlayerInfo GetPlayerInfo()
	{
		if(playerInfoInstance == null)
		{
			// Created with no initialisation call, unlike Inventory.
			playerInfoInstance = ScriptableObject.CreateInstance<PlayerInfo>();
		}
		
		return playerInfoInstance;
	}
	
	/// <summary>
	/// Same lazy pattern: the provided wheel, or a new default HotSwapWheel with no initialisation
	/// call.
	/// </summary>
	public static HotSwapWheel GetHotSwapWheel()
	{
		if (hotSwapWheelInstance == null ) {
			hotSwapWheelInstance = ScriptableObject.CreateInstance<HotSwapWheel>();
		}
		return hotSwapWheelInstance;
	}
}
