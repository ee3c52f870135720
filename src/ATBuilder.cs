/*
 * Builds level pieces from prefabs in Resources and configures them, and adds "delete"-tagged
 * helper children such as colliders and editor markers. Most creators follow one pattern:
 * instantiate a prefab, copy the caller's parameters onto its component, then parent a 1x1
 * interactable box collider under it. The editor-helper methods attach marker sprites to an
 * existing object and then rotate or scale the markers to show a direction and a travel distance
 * in tiles. Every distance is built from TILE_SIZE, so markers line up with the tile grid.
 * TrueWhenPlaying combines the two batch flags with Application.isPlaying into a single answer.
 */
using UnityEngine;

public static partial class ATBuilder
{
	#region Colliders & Pieces
	
	static ColliderBuilder colliderBuilder = new ColliderBuilder();
	static PieceCreator 	pieceCreator = new PieceCreator();
	/// <summary>
	/// Read only by TrueWhenPlaying, where it makes the answer true even outside play mode.
	/// </summary>
	static bool				forceBatch = false;
	/// <summary>
	/// Public override that makes TrueWhenPlaying return false whatever forceBatch or play mode
	/// say.
	/// </summary>
	public static bool		forceDoNotBatch = false;
	
	#endregion
	#region Size
	
	/// <summary>
	/// Static initializers run in textual order, so TILE_SIZE must stay above TILE_SIZE_HALF; if
	/// the order were swapped, the half size would be computed from an unset value of 0.
	/// </summary>
	static float 			TILE_SIZE = Game.TILE_SIZE;
	static float			TILE_SIZE_HALF = TILE_SIZE * 0.5f;
	
	#endregion
	
	public static GameObject CreateBossRoom(string prefabName)
	{
		// Create Mesh
		GameObject obj = GameObject.Instantiate( Resources.Load("Prefabs/Boss Rooms/"+prefabName) ) as GameObject;
		// A 1x1 box at zero offset on the Interactable layer, parented to the room. The other
		// trigger and door creators use the same call.
		GameObject collider = ColliderBuilder.CreateBoxCollider (
			obj.transform,
			true, 
			new Vector2(1f,1f), 
			Vector2.zero,
			LayerMask.NameToLayer("Interactable")
			);
		
		// Colliders and editor markers created in this class all get this same tag.
		collider.tag = "delete";
		
		return obj;
		
	}
	
	public static GameObject CreateMovingBlockSprite(Vector2 direction)
	{
			// Create Mesh
		GameObject sprite = GameObject.Instantiate( Resources.Load("Prefabs/Environments/DesignMode/Segments/moving_block") ) as GameObject;
		// The comparisons are exact, so only the unit values -1, 0 and 1 select anything. A
		// direction of (1,1) both flips the sprite and rotates it, and (0,0) leaves the prefab's
		// own orientation.
		if( direction.x == 1f )
		{
			// A mirrored X scale faces the block right. A direction.x of -1 leaves the prefab
			// unflipped.
			sprite.transform.SetScaleX(-1f);
		}
		if( direction.x == -1f )
		{
		}
		if( direction.y == 1f )
		{
			sprite.transform.SetRotZ(-90f);
		}
		if( direction.y == -1f )
		{
			sprite.transform.SetRotZ(90f);	
		}
		return sprite;
		
	}
	
	/// <summary>
	/// The stamp look is the default. useStamp false shows the normal art instead.
	/// </summary>
	public static GameObject CreateNonInteractiveFireBallSprite( EmitDirection direction, bool useStamp = true )
	{
			// Create Mesh
		GameObject sprite = GameObject.Instantiate( Resources.Load("Prefabs/Interactables/NonInteractiveFireBall") ) as GameObject;
		
		NonInteractiveFireBall fireBall = sprite.GetComponent<NonInteractiveFireBall>();
		if( useStamp )
		{
			fireBall.ShowStamp();
		}
		else
		{
			fireBall.ShowNormal();	
		}
		
		// Up keeps the prefab's rotation. The other directions turn it clockwise in 90-degree
		// steps: Right 270, Down 180, Left 90.
		if( direction == EmitDirection.Right )
		{
			sprite.transform.SetRotZ(270f);
		}
		if( direction == EmitDirection.Left )
		{
			sprite.transform.SetRotZ(90f);
		}
		if( direction == EmitDirection.Down )
		{
			sprite.transform.SetRotZ(180f);
		}
		
		return sprite;
	}
	
	
	/// <summary>
	/// theme is accepted but not read. width and height are stored on the trigger, while the
	/// collider itself stays a 1x1 box.
	/// </summary>
	public static GameObject CreateBossDoorTrigger(Theme theme, int bossDoorID, int width, int height)
	{
		// Create Mesh
		GameObject bossDoorTrigger = GameObject.Instantiate( Resources.Load("Prefabs/Environments/BossDoorTrigger") ) as GameObject;
		BossDoorTrigger trigger = bossDoorTrigger.GetComponent<BossDoorTrigger>();
		trigger.bossDoorID = bossDoorID;
		trigger.width = width;
		trigger.height = height;
		
		GameObject collider = ColliderBuilder.CreateBoxCollider(
			bossDoorTrigger.transform, 
			true, 
			new Vector2(1f,1f), 
			Vector2.zero,
			LayerMask.NameToLayer("Interactable")
			);
		
		collider.tag = "delete";
		
		return bossDoorTrigger;
	}
	
	/// <summary>
	/// spaces is stored as spacesToMove, the door's travel distance. theme is not read.
	/// </summary>
	public static GameObject CreateBossDoorSpawner(Theme theme, int bossDoorID, EmitDirection direction, float delay, int spaces)
	{
		// Create Mesh
		GameObject bossDoor = GameObject.Instantiate( Resources.Load("Prefabs/Environments/BossDoorSpawner") ) as GameObject;
		 BossDoor door = bossDoor.GetComponent<BossDoor>();
		door.bossDoorID = bossDoorID;
		door.direction = direction;
		door.delay = delay;
		door.spacesToMove = spaces;
		
		GameObject collider = ColliderBuilder.CreateBoxCollider(
			bossDoor.transform, 
			true, 
			new Vector2(1f,1f), 
			Vector2.zero,
			LayerMask.NameToLayer("Interactable")
			);
		
		collider.tag = "delete";
		return bossDoor;
	
	}
	
	/// <summary>
	/// size is only stored on the DialogueTrigger. The collider added below is the same fixed 1x1
	/// box that the other triggers use.
	/// </summary>
	public static GameObject CreateDialogueTrigger(string conversation, Vector2 size)
	{
		// Create Mesh
		GameObject dialogueTrigger = GameObject.Instantiate( Resources.Load("Prefabs/Interactables/DialogueTrigger") ) as GameObject;
		DialogueTrigger dt = dialogueTrigger.GetComponent<DialogueTrigger>();
		dt.conversation = conversation;
		dt.size = size;
		
		GameObject collider = ColliderBuilder.CreateBoxCollider(
			dialogueTrigger.transform, 
			true, 
			new Vector2(1f,1f), 
			Vector2.zero,
			LayerMask.NameToLayer("Interactable")
			);
		
		collider.tag = "delete";
		return dialogueTrigger;
	}
	
	public static void AddExpandingPlatformEditorHelper(GameObject obj, EmitDirection direction, int width, int height)
	{
		// Stays 0 for any direction value the switch does not name.
		int spaces = 0;
		
		// An expanding platform travels its own length: height tiles when it grows vertically and
		// width tiles when it grows horizontally. For example, a 2x4 platform growing Up gets
		// spaces 4.
		switch(direction)
		{
		case EmitDirection.Up:
			spaces = height;		
			break;
		case EmitDirection.Down:
			spaces = height;
			break;
		case EmitDirection.Left:
			spaces = width;
			break;
		case EmitDirection.Right:
			spaces = width;
			break;
		}
		
		AddPlatformEditorHelper( "ExpandingPlatformEditorIcon", obj, direction, width, height, spaces );
	}
	
	public static void AddMovingPlatformEditorHelper(GameObject obj, EmitDirection direction, int width, int height, int spaces)
	{
		AddPlatformEditorHelper( "MovingPlatformEditorIcon", obj, direction, width, height, spaces );
	}
	
	public static void AddFirePillarEditorHelper(GameObject obj, EmitDirection direction, int spaces)
	{
		
		// The first marker sits at the emitter's origin. All the later markers end up under its
		// sprite, so rotating that one sprite turns the whole column.
		GameObject editorSpriteStartClone = GameObject.Instantiate( Resources.Load("EditorHelpers/FirePillarEmitterEditorIcon") ) as GameObject;;				
		tk2dSprite editorSpriteStart = editorSpriteStartClone.GetComponentInChildren<tk2dSprite>();
		editorSpriteStartClone.tag = "delete";
		editorSpriteStartClone.transform.parent = obj.transform;
		editorSpriteStartClone.transform.localPosition = Vector3.zero;
		
		// Holds one slot per extra marker. The loop only fills indices 0 to spaces-1.
		GameObject[] editorSpriteStartCloneList = new GameObject[spaces+1];
		
		for( int i = 0; i < spaces; ++i )
		{
			editorSpriteStartCloneList[i] = GameObject.Instantiate( Resources.Load("EditorHelpers/FirePillarEmitterEditorIcon") ) as GameObject;;				
			
			tk2dSprite editorSpriteStartCloneList2 = editorSpriteStartCloneList[i].GetComponentInChildren<tk2dSprite>();
			
			// The extra markers are drawn at sorting order 100 and half alpha, which sets them
			// apart from the solid start marker.
			editorSpriteStartCloneList2.SortingOrder = 100;
			editorSpriteStartCloneList2.color = new Color(1f, 1f, 1f, 0.5f);
			
			
			// Every clone takes the start sprite as its parent: the first directly, and each later
			// one by copying the previous clone's parent. The clones are therefore siblings, not a
			// chain, which is why each needs its own absolute offset.
			if( i == 0 )
				editorSpriteStartCloneList[i].transform.parent = editorSpriteStart.gameObject.transform;
			else
				editorSpriteStartCloneList[i].transform.parent = editorSpriteStartCloneList[i-1].transform.parent;
			
			// The clones are stacked one tile apart, starting a tile past the emitter. With spaces
			// 3 they sit at local y = T, 2T and 3T, where T is TILE_SIZE.
			editorSpriteStartCloneList[i].transform.localPosition = new Vector3(0f, i*TILE_SIZE + TILE_SIZE);
			
			editorSpriteStartCloneList[i].transform.localScale = Vector3.one;
		}
		// This runs after the clones are attached, so they follow the rotation. Each step is
		// clockwise: Right is -90, Down -180, and Left -270, which is the same as +90.
		switch( direction )
		{
		case EmitDirection.Up:
		
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,0);
			break;
		case EmitDirection.Right:
			
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,-90);
			break;
		case EmitDirection.Down:
			
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,-180);
			break;
		case EmitDirection.Left:
			
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,-270);
			break;
		}
	}
	
	public static void AddFireBallEditorHelper(GameObject obj, EmitDirection direction, int spaces)
	{
		
		// Same construction as the fire pillar helper, using the fire ball emitter icon instead.
		GameObject editorSpriteStartClone = GameObject.Instantiate( Resources.Load("EditorHelpers/FireBallEmitterEditorIcon") ) as GameObject;;				
		tk2dSprite editorSpriteStart = editorSpriteStartClone.GetComponentInChildren<tk2dSprite>();
		editorSpriteStartClone.tag = "delete";
		editorSpriteStartClone.transform.parent = obj.transform;
		editorSpriteStartClone.transform.localPosition = Vector3.zero;
		
		// Holds one slot per extra marker. The loop only fills indices 0 to spaces-1.
		GameObject[] editorSpriteStartCloneList = new GameObject[spaces+1];
		
		for( int i = 0; i < spaces; ++i )
		{
			editorSpriteStartCloneList[i] = GameObject.Instantiate( Resources.Load("EditorHelpers/FireBallEmitterEditorIcon") ) as GameObject;;				
			
			tk2dSprite editorSpriteStartCloneList2 = editorSpriteStartCloneList[i].GetComponentInChildren<tk2dSprite>();
			
			editorSpriteStartCloneList2.SortingOrder = 100;
			editorSpriteStartCloneList2.color = new Color(1f, 1f, 1f, 0.5f);
			
			
			// Every clone ends up parented to the start sprite: the first directly, and each later
			// one through the previous clone's parent.
			if( i == 0 )
				editorSpriteStartCloneList[i].transform.parent = editorSpriteStart.gameObject.transform;
			else
				editorSpriteStartCloneList[i].transform.parent = editorSpriteStartCloneList[i-1].transform.parent;
			
			// One tile apart, beginning one tile from the emitter. For example, the clone at i = 1
			// sits at local y = 2T.
			editorSpriteStartCloneList[i].transform.localPosition = new Vector3(0f, i*TILE_SIZE + TILE_SIZE);
			
			editorSpriteStartCloneList[i].transform.localScale = Vector3.one;
		}
		// Rotating only the start sprite also turns all of its child clones.
		switch( direction )
		{
		case EmitDirection.Up:
		
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,0);
			break;
		case EmitDirection.Right:
			
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,-90);
			break;
		case EmitDirection.Down:
			
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,-180);
			break;
		case EmitDirection.Left:
			
			editorSpriteStart.transform.localRotation = Quaternion.Euler(0,0,-270);
			break;
		}
	}
	
	// Static private concrete function to add a handle for either expanding / moving platforms (they are exactly the same, just the prefab is different)
	private static void AddPlatformEditorHelper(string prefab, GameObject obj, EmitDirection direction, int width, int height, int spaces)
	{
		
		// The marker is centered on the whole platform and scaled to its size in tiles, rather
		// than placed on its first tile.
		GameObject editorSpriteStartClone = GameObject.Instantiate( Resources.Load("EditorHelpers/"+prefab) ) as GameObject;
		editorSpriteStartClone.tag = "delete";
		editorSpriteStartClone.transform.parent = obj.transform;
		
		// The object's origin is the center of its first tile. For width 3 the offset is 3*T*0.5 -
		// T/2 = T, the middle tile's center, and for width 1 it is 0.
		float offsetW = width * TILE_SIZE * 0.5f - TILE_SIZE_HALF;
		float offsetH = height * TILE_SIZE * 0.5f - TILE_SIZE_HALF;
		
		editorSpriteStartClone.transform.localPosition = new Vector3(offsetW,-offsetH);
		editorSpriteStartClone.transform.localScale = new Vector3(width, height);
		
			// Attach the variables for the drawn lines
		DrawHandleLines drawHandlesStart = editorSpriteStartClone.GetComponentInChildren<DrawHandleLines>();
		
		// The line endpoints are set only when the prefab carries DrawHandleLines. Without it, the
		// marker keeps its unrotated orientation and its width-by-height scale.
		if( drawHandlesStart != null )
		{
			// The world position is read after parenting and offsetting, so start is the
			// platform's center in world space. Rotating the marker does not move it.
			drawHandlesStart.start = editorSpriteStartClone.transform.position;
			
			switch(direction)
			{
			case EmitDirection.Up:
				editorSpriteStartClone.transform.localRotation = Quaternion.Euler(0,0,90);
				// The end point is spaces tiles past the platform's far edge. For height 2 and
				// spaces 3, it lies (3 + 1) * T above the center.
				drawHandlesStart.end = new Vector3(editorSpriteStartClone.transform.position.x, editorSpriteStartClone.transform.position.y + ((spaces + height/2f) * TILE_SIZE), 0 );
				// After a 90-degree turn the marker's local X runs vertically, so width and height
				// are swapped to keep it covering the platform.
				editorSpriteStartClone.transform.localScale = new Vector3(height, width);
				break;
			case EmitDirection.Down:
				editorSpriteStartClone.transform.localRotation = Quaternion.Euler(0,0,270);
				drawHandlesStart.end = new Vector3(editorSpriteStartClone.transform.position.x, editorSpriteStartClone.transform.position.y - ((spaces + height/2f) * TILE_SIZE), 0 );
				editorSpriteStartClone.transform.localScale = new Vector3(height, width);
				break;
			case EmitDirection.Left:
				editorSpriteStartClone.transform.localRotation = Quaternion.Euler(0,0,180);
				drawHandlesStart.end = new Vector3(editorSpriteStartClone.transform.position.x - ((spaces + width/2f) * TILE_SIZE), editorSpriteStartClone.transform.position.y, 0 );
				editorSpriteStartClone.transform.localScale = new Vector3(width, height);
				break;
			// Right is the marker's unrotated direction, so its rotation is left unchanged.
			case EmitDirection.Right:
				
				// Half the width plus the travel distance. For width 3 and spaces 2, the end lies
				// 3.5 * T right of the center.
				drawHandlesStart.end = new Vector3(editorSpriteStartClone.transform.position.x + ((spaces + width/2f ) * TILE_SIZE), editorSpriteStartClone.transform.position.y, 0 );
				editorSpriteStartClone.transform.localScale = new Vector3(width, height);
				break;
			}
		}
	}
	
	public static GameObject Create_Spiked_OneSidedPlatform_LeftCap(GameObject root, Theme theme, Variant variant)
	{
		// The terrain tile is built into root, and a downward-facing wall spike is hung just under
		// it. The same root is returned. The Middle, RightCap and Single variants below differ
		// only in which terrain tile they build.
		new Terrain_Ground_OneSided_LeftCap().Build( root, theme, variant );
		GameObject spikes = CreateWallSpike( theme, EmitDirection.Down );
		spikes.transform.parent = root.transform;
		// -0.9 on local y puts the spikes below the platform's tile.
		spikes.transform.SetLocalPosition( 0f, -0.9f, 0f );
		return( root );
	}
	
	public static GameObject Create_Spiked_OneSidedPlatform_Middle (GameObject root, Theme theme, Variant variant)
	{
		new Terrain_Ground_OneSided_Middle().Build( root, theme, variant );
		GameObject spikes = CreateWallSpike( theme, EmitDirection.Down );
		spikes.transform.parent = root.transform;
		spikes.transform.SetLocalPosition( 0f, -0.9f, 0f );
		return( root );
	}
	
	public static GameObject Create_Spiked_OneSidedPlatform_RightCap (GameObject root, Theme theme, Variant variant)
	{
		new Terrain_Ground_OneSided_RightCap().Build( root, theme, variant );
		GameObject spikes = CreateWallSpike( theme, EmitDirection.Down );
		spikes.transform.parent = root.transform;
		spikes.transform.SetLocalPosition( 0f, -0.9f, 0f );
		return( root );
	}
	
	public static GameObject Create_Spiked_OneSidedPlatform_Single (GameObject root, Theme theme, Variant variant)
	{
		new Terrain_Ground_OneSided_Single().Build( root, theme, variant );
		GameObject spikes = CreateWallSpike( theme, EmitDirection.Down );
		spikes.transform.parent = root.transform;
		spikes.transform.SetLocalPosition( 0f, -0.9f, 0f );
		return( root );
	}
	
	/// <summary>
	/// forceDoNotBatch is checked first, so it overrides both play mode and forceBatch.
	/// </summary>
	public static bool TrueWhenPlaying()
	{
		if(forceDoNotBatch)
		{
			return false;
		}
		
		if( Application.isPlaying || forceBatch == true )
			return true;
		else
			return false;
	}
	
		// Create HazardBallPit
	public static GameObject CreateHazardBallEmitter(Theme theme, Variant variant, Vector3 emitterPosition, int spaces, EmitDirection direction)
	{
		// The theme argument is replaced here. The object's name, the emitter's Theme and the
		// sprite chosen below therefore all use IceKingdom, whatever the caller passed.
		theme = Theme.IceKingdom;
		// Create the prefab
		GameObject hazardSpawner = new GameObject("Hazard Ball Emitter - "+theme+"/"+variant);
		hazardSpawner.transform.position = emitterPosition;
		
			// Add the hazardball emitter
		HazardBallEmitter hazardBallEmitter = hazardSpawner.AddComponent<HazardBallEmitter>();
		hazardBallEmitter.Theme = theme;
		hazardBallEmitter.Variant = variant;
		hazardBallEmitter.Spaces = spaces;
		hazardBallEmitter.EmitDirection = direction;
		// Each ball does 1 damage, with no knockback and no stun.
		hazardBallEmitter.HazardBallDamage = 1;
		hazardBallEmitter.HazardBallHorizontalKnockBack = 0;
		hazardBallEmitter.HazardBallVerticalKnockBack = 0f;
		hazardBallEmitter.HazardBallStunTime = 0f;
		
		// Add object that handles toggling
		RenderCheck renderCheck = hazardSpawner.AddComponent<RenderCheck>();
		// The emitter is the only script RenderCheck toggles. RenderCheck itself starts disabled
		// and stays off until something enables it.
		renderCheck.ScriptObjectsToDisable = new MonoBehaviour[1]{hazardBallEmitter};
		renderCheck.enabled = false;
		
		
			// Load and attach visual marker
		GameObject visualMarker = GameObject.Instantiate( Resources.Load("Prefabs/Hazards/HazardBallEmitterEditorVisual") ) as GameObject;
		visualMarker.transform.parent = hazardSpawner.transform;
		visualMarker.transform.SetLocalPosition( 0f, 0f, 0f );
		
			// Set art
		tk2dSprite editorSprite = visualMarker.GetComponent<tk2dSprite>();
		// Themes with no case here keep the prefab's default sprite.
		switch( theme )
		{
		case Theme.Grasslands:
			editorSprite.SetSprite("hazards_pit_liquid_ball_varient1");
			break;
		case Theme.CandyKingdom:
			editorSprite.SetSprite("hazards_pit_liquid_ball_varient0");
			break;
		case Theme.IceKingdom:
			editorSprite.SetSprite("hazards_pit_liquid_ball_varient2");
			break;
		}
		
		// The same convention as the fire ball sprite: Up 0, Left 90, Down 180, Right 270, turning
		// the marker to face the emit direction.
		switch(direction)
		{
		case EmitDirection.Up:
			visualMarker.transform.SetRotZ(0);
			break;
		case EmitDirection.Down:
			visualMarker.transform.SetRotZ(180);
			break;
		case EmitDirection.Left:
			visualMarker.transform.SetRotZ(90);
			break;
		case EmitDirection.Right:
			visualMarker.transform.SetRotZ(270);
			break;
		}
		
		return hazardSpawner;
	}
	
		
	public static GameObject CreateSpike( Theme theme, TileClassification classification )
	{
		// The root always gets a TileInfo recording the classification and theme. A classification
		// with no case below returns the root with no spike geometry.
		GameObject root = new GameObject();
		TileInfo info = root.AddComponent<TileInfo>();
		
		info.Classification = classification;
		info.WorldAssociation = theme;
		// TileInfo records Color0, while every Build call below uses Color1.
		info.Variant = Variant.Color0;
		
		switch( classification )
		{
		case TileClassification.spike_hazard_bottomCap:
			new Spike_Hazard_BottomCap().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_bottomEdge:
			new Spike_Hazard_BottomEdge().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_bottomLeftCorner:
			new Spike_Hazard_BottomLeftCorner().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_bottomRightCorner:
			new Spike_Hazard_BottomRightCorner().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_center:
			new Spike_Hazard_Center().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_horizontal:
			new Spike_Hazard_Horizontal().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_leftCap:
			new Spike_Hazard_LeftCap().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_leftEdge:
			new Spike_Hazard_LeftEdge().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_rightCap:
			new Spike_Hazard_RightCap().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_rightEdge:
			new Spike_Hazard_RightEdge().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_topCap:
			new Spike_Hazard_TopCap().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_topEdge:
			new Spike_Hazard_TopEdge().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_topLeftCorner:
			new Spike_Hazard_TopLeftCorner().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_topRightCorner:
			new Spike_Hazard_TopRightCorner().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.spike_hazard_vertical:
			new Spike_Hazard_Vertical().Build( root, theme, Variant.Color1 );
			break;
		case TileClassification.hazard_standardSpike:
			new Spike_Single().Build( root, theme, Variant.Color1 );
			break;
		}
		
		return( root );
	}
	
	/// <summary>
	/// Only 0 faces the NPC left; any other value faces it right.
	/// </summary>
	public static GameObject CreateNPC(int facing /* left = 0, right = 1 */, EnemyNPC npc )
	{
		GameObject mesh = null;
		
		// The prefab path is the enum value's name, for example Prefabs/Characters/NPC/<value>.
		UnityEngine.Object loadedResource = Resources.Load( "Prefabs/Characters/NPC/"+npc.ToString() );
		
		if( loadedResource != null )
		{
			mesh = GameObject.Instantiate( loadedResource ) as GameObject;
			if( facing == 0 )
			{
				mesh.GetComponentInChildren<Actor>().SetFacingLeft();
			}
			else
			{
				mesh.GetComponentInChildren<Actor>().SetFacingRight();
			}
			
			// A standard trigger box on the Ignore Raycast layer.
			GameObject collider = ColliderBuilder.CreateStandardBoxColliderAsTrigger( mesh.transform, LayerMask.NameToLayer("Ignore Raycast") );
			collider.tag = "delete";
		}
		else
		{
			// When the prefab is missing, the method logs these errors and returns null, so
			// callers must check the result before using it.
			Debug.LogError( npc + " could not be created." );
			Debug.LogError( "Check to make sure this NPC object exists at path:" );
			Debug.LogError( "Prefabs/Characters/NPC/<NPC_NAME>" );
			Debug.LogError( "Returning a null game object" );
		}
		
		return mesh;
	}
}
