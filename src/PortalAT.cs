/*
 * Pulls nearby player-layer objects into a portal and sends them on, either to a linked exit
 * portal in the same scene or into another scene. Activation, immediate or on a melee hit, starts
 * a spin coroutine and the Activated loop. Each frame that loop grabs objects within pullRadius,
 * zeroes their gravity, makes them invincible and eases their velocity toward the centre at an
 * accelerating speed. When the child PortalTrigger touches a grabbed player, StartSendingToPortal
 * hides it and plays a swap-out. The object is then moved after set delays and swapped in at the
 * exit portal, and its stored gravity is restored. grabbedObjList and originalGravityScales must
 * hold the same colliders, and the exit portal's doNotPullList keeps an arrival from being pulled
 * straight back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PortalAT : MonoBehaviour {
	
	/// <summary>
	/// When true, Activate only prepares the portal, and pulling starts on DamageTaken instead.
	/// </summary>
	public bool meleeActivated;
	public float pullRadius;
	public float pullSpeed;
	public float pullAcceleration;
	public float maximumPullSpeed;
	/// <summary>
	/// Pull speed captured at Activate; pullSpeed returns to it whenever nothing is grabbed.
	/// </summary>
	private float originalPullSpeed;
	public float velocityTransitionSpeed = 2f;
	public float transportDelay;
	public float ejectDelay;
	public Vector2 ejectVelocity;

	private bool activated;

	/// <summary>
	/// Child named portalTrigger; it is active only while the portal is activated, so its
	/// PortalTrigger can send only then.
	/// </summary>
	private GameObject childTrigger;
	public Transform exitPortal;
	
	private tk2dSpriteAnimator charSwapAnimator;
	
	public Type type;
	
	[HideInInspector]
	public List<Collider2D> grabbedObjList = new List<Collider2D>();
	/// <summary>
	/// Filled by an entering portal's FinishTeleporting, so a just-arrived object is not grabbed
	/// straight back; Update drops entries once they are beyond pullRadius.
	/// </summary>
	public List<Collider2D> doNotPullList = new List<Collider2D>();
	public Dictionary<Collider2D, float> originalGravityScales = new Dictionary<Collider2D, float>();
	
	/// <summary>
	/// Elapsed time within the current turn of SpinPortal, wrapped to 0 at timeToSpinOnce.
	/// </summary>
	private float currentLerpTime;
	public float timeToSpinOnce = .75f;

	public int exitPortalID;
	public int portalID;
	
	public enum Type{
		Normal,
		CreateMode
	}
	public string portalToSheet = string.Empty;

	AEAnimationControllerTk2dNew animController;
	
	void Awake()
	{
		animController = GetComponentInChildren<AEAnimationControllerTk2dNew>();
		
		childTrigger = transform.FindChild("portalTrigger").gameObject;
		
		charSwapAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
		// The swap animator stays hidden until a player is sent out of, or arrives at, this
		// portal.
		charSwapAnimator.gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// Registration lasts exactly as long as the component is enabled.
		ObjectLookup.manager.RegisterObject(this);
	}
	
	void OnDisable()
	{
		ObjectLookup.manager.UnRegisterObject(this);
	}
	
	
	public void Activate()
	{
		if(animController != null){
			animController.Play("Spin", true, false, false);
		}
		
		// The exit is found by scanning every PortalAT for a portalID equal to exitPortalID; the
		// first match wins, and with none exitPortal keeps its previous value.
		PortalAT[] portalATs = GameObject.FindObjectsOfType<PortalAT>();
		
		for(int i = 0; i < portalATs.Length; i++)
		{
			if(portalATs[i].portalID == exitPortalID)
			{
				exitPortal = portalATs[i].transform;
				break;
			}
		}
		
		childTrigger.SetActive(false);
		
		originalPullSpeed = pullSpeed;
		
		// Melee portals stay idle with their trigger off until DamageTaken starts the same
		// coroutines.
		if(!meleeActivated)
		{
			activated = true;
			childTrigger.SetActive(true);
			StartCoroutine("SpinPortal");
			StartCoroutine("Activated");
		}
	}
	
	public void Deactivate()
	{
		if(animController != null){
			animController.Stop();	
		}
		
		activated = false;
		childTrigger.SetActive(false);
		// The coroutines were started by name, so they are stopped by name here.
		StopCoroutine("SpinPortal");
		StopCoroutine("Activated");
		
		// Objects still being pulled are let go; ones already hidden for sending finish their trip.
		for(int i = grabbedObjList.Count - 1; i >= 0; i--)
		{
			GameObject grabbedObj = grabbedObjList[i].gameObject;
			if(!grabbedObj.activeInHierarchy)
			{
				continue;
			}
			if(grabbedObj.tag == "Player")
			{
				grabbedObj.GetComponent<JumpOn>().enabled = true;
			}
			ReleaseObjectFromPull(grabbedObj);
		}
	}
	
	public void SetExitPortal(Transform transform)
	{
		exitPortal = transform;
	}
	
	void Update()
	{
		if(doNotPullList.Count > 0)
		{
			
			// Entries leave the do-not-pull list once they are farther than pullRadius from the
			// portal, after which GrabNearbyObjects may take them again.
			for(int i = 0; i < doNotPullList.Count; i++)
			{
				if(Vector3.Distance(doNotPullList[i].transform.position,transform.position) > pullRadius)
				{
					doNotPullList.Remove(doNotPullList[i]);
				}
			}
		}
	}
	
	public void DamageTaken()
	{
		if(meleeActivated)
		{
			Debug.Log("Portal Damage Taken");
			// Same activation as the non-melee path in Activate, started by a hit instead.
			activated = true;
			childTrigger.SetActive(true);
			GrabNearbyObjects();
			StartCoroutine("SpinPortal");
			StartCoroutine("Activated");
		}
	}
	

	IEnumerator Activated()
	{
		// Each pass ends at a WaitForEndOfFrame, so the loop runs once per frame until Deactivate
		// stops it.
		while(true)
		{
			//Use grabNearbyObjects over the physics engine to avoid using a physics engine sphere cast collider
			while (PortalTrigger.ignoreFirstTouch)
				yield return new WaitForEndOfFrame();
			
			GrabNearbyObjects();
			
			//added this in here so that the portals do not eject the character on entry into it when the game is first loading
			yield return new WaitForEndOfFrame();
			
			if(exitPortal != null)
			{
				// Speed ramps only while an exit portal is known.
				AcceleratePullSpeed();
				
				for(int i = 0; i < grabbedObjList.Count; i++)
				{
					Health colHealth = grabbedObjList[i].transform.GetComponent<Health>();
					
					// The portal's own transform is skipped.
					if(grabbedObjList[i].transform != this.transform)
					{
						float dist = Vector3.Distance(transform.position, grabbedObjList[i].transform.position);
						
						// Objects that drift outside pullRadius are released with their gravity
						// restored.
						if(dist > pullRadius)
						{
							ReleaseObjectFromPull(grabbedObjList[i].gameObject);
						}
						else
						{
							if(grabbedObjList[i] != null)
							{
								float dx = grabbedObjList[i].transform.position.x - transform.position.x;
								float dy = grabbedObjList[i].transform.position.y - transform.position.y;
								// Unit vector from the object toward the portal: at offset (3,4),
								// dist is 5 and direction is (-0.6,-0.8); with pullSpeed 2 the
								// target velocity is (-1.2,-1.6).
								Vector2 direction = new Vector2(-(dx / dist), -(dy / dist));
															    
								Vector2 velocity = direction * pullSpeed;
								
								// An object exactly at the centre gives dist 0 and NaN components,
								// which are zeroed so the pull target is no motion.
								if(float.IsNaN(velocity.x))
								{
									velocity.x = 0f;
								}
								if(float.IsNaN(velocity.y))
								{
									velocity.y = 0f;
								}
								
								
								if(grabbedObjList[i].gameObject.tag == "Player")
								{
									// The player's JumpOn stays disabled through the pull and is
									// re-enabled when EjectObjectFromPortal or Deactivate runs.
									grabbedObjList[i].gameObject.GetComponent<JumpOn>().enabled = false;
								}
								
								Actor grabbedObjActor = grabbedObjList[i].gameObject.GetComponent<Actor>();
								if(grabbedObjActor != null)
								{
									// Velocity eases toward the target rather than jumping to it:
									// with velocityTransitionSpeed 2 and 0.02 scaled seconds it
									// closes 4% of the gap this frame. The same blend becomes the
									// actor's velocity modifier.
									grabbedObjActor.Rigidbody2D.velocity = Vector2.Lerp(grabbedObjList[i].rigidbody2D.velocity, velocity, velocityTransitionSpeed * EnhancedTime.DeltaTimeScaled);
									grabbedObjActor.SetVelocityModifier(Vector2.Lerp(grabbedObjList[i].rigidbody2D.velocity, velocity, velocityTransitionSpeed * EnhancedTime.DeltaTimeScaled), 0);
								}
								
								// Gravity is zeroed every frame while pulled; the stored scale
								// brings it back on release or arrival.
								grabbedObjList[i].rigidbody2D.gravityScale = 0f;
							}
							if(colHealth !=null){
								colHealth.TurnOnInvincibility();
							}
						}
					}
				}
			}
			
			// With nothing held, the next pull ramps up again from originalPullSpeed.
			if(grabbedObjList.Count <= 0)
			{
				pullSpeed = originalPullSpeed;
			}
		}
	}
	
	public void StartSendingToPortal(GameObject gameobj)
	{
		Debug.Log("start sending to portal");
		
		// Without an exit portal nothing is sent, even for a CreateMode portal with portalToSheet
		// set.
		if(exitPortal == null)
		{
			Debug.Log("no exit portal");
			return;
		}
		
		if(exitPortal == null && portalToSheet == string.Empty)
		{
			Debug.Log("no exit portal");
			return;
		}
		
		if(gameobj.tag == "Player")
		{
			// A player in the LumpyMove state has that state removed before being hidden.
			LumpyMovement lumpy = (LumpyMovement)gameobj.GetComponent<Actor>().ValidStates[ActorStateType.LumpyMove];
			if(lumpy.isLumpy)
			{
				gameobj.GetComponent<Actor>().StateCollection.Remove(lumpy);
			}
			Debug.Log("send to portal");
			GameHUD.manager.DisableHotSwapCollider();
			// The player is deactivated, and this portal's animator shows the swap-out in its
			// place.
			gameobj.SetActive(false);
			charSwapAnimator.gameObject.SetActive(true);
			charSwapAnimator.transform.position = gameobj.transform.position;
			string name = gameobj.name;
			// Clip names come from the object name without Unity's (Clone) suffix, so a clone of a
			// prefab named X plays X_SwapOut.
			name = name.Replace("(Clone)",string.Empty);
			Debug.Log("character name : " + name);
			charSwapAnimator.Play(name + "_SwapOut");
			
			StartCoroutine(SketchOutBeforeSendingToPortal(name, gameobj));
		}
		else
		{
			gameobj.SetActive(false);
			StartCoroutine(SendToExitPortal(gameobj));
		}
	}
	
	
	private IEnumerator SketchOutBeforeSendingToPortal(string name, GameObject gameObj)
	{
		Debug.Log("sketch out before sending to portal");
		//while the swap animation is playing we wait before sending to the portal
		while(charSwapAnimator.IsPlaying(name.Replace("(Clone)",string.Empty) + "_SwapOut"))
		{
			yield return null;
		}
		
		// The clip is polled each frame, so the hand-off starts the frame after the swap-out ends.
		charSwapAnimator.gameObject.SetActive(false);
		
		// CreateMode portals leave the scene instead of teleporting within it.
		if(type == Type.CreateMode)
		{
			if(portalToSheet != string.Empty)
			{
				// With portalToSheet set, static Game flags record the exit, and StoryMode loads
				// behind a loading screen that survives the load and does not fade by itself.
				Game.inCreateRoom = false;
				Game.exitingCreatePortal = true;
				Game.exitPortalID = exitPortalID.ToString();
				
				GameObject loadingPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"));			
				DontDestroyOnLoad(loadingPrefab);
				LoadingScreen.waitToFinish = true; //This will prevent the loading screen from fading off
				loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("StoryMode");
			}
			else			
			{
				string projectID = GameSaveData.GetProjectIDForPortal(portalID.ToString());				

				// A project not stored locally counts as no project, which routes the player to
				// CreateRoom with both portal IDs.
				if (!HANProject.IsWorldAvailableLocally(projectID))
				{
					projectID = string.Empty;
				} //if creat data not local

				if(projectID == string.Empty)
				{
					CreateRoom.exitToPortalID = exitPortalID;
					CreateRoom.fromPortalID = portalID;
					
					GameObject loadingPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"));			
					DontDestroyOnLoad(loadingPrefab);
					loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("CreateRoom");
				}
				else
				{
					Game.inCreateRoom = true;
					Game.createProjectID = projectID;
						
					AppStateManager appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();

					HANProject project = HANProject.ProjectWithID(projectID);
					HAN.WorldLocation startingLocation = project.StartingLocationForGameplay();
					HAN.Sheet startingSheet = project.SheetWithID(startingLocation.sheetID);
					// The spawn point comes from grid cells: sheet origin plus in-sheet cell, with
					// rows counting downward. Origin column 2 row 0 and location column 3 row 5
					// give x = 5 * TILE_SIZE and y = -4 * TILE_SIZE.
					Vector2 sheetOffset = new Vector2(startingSheet.origin.column * Game.TILE_SIZE, startingSheet.origin.row * Game.TILE_SIZE);
					Vector3 startingCoordinates = new Vector3( 
					     sheetOffset.x + (startingLocation.sheetLocation.column * Game.TILE_SIZE),
					     sheetOffset.y - ((startingLocation.sheetLocation.row - 1) * Game.TILE_SIZE),
					     0f);
					ArcadeGameStart.SpawnPosition = startingCoordinates;
					
					if (appStateManager == null)
						appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
						
					appStateManager.setCurrentProject(project);
						
					GameObject loadingPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"));
					DontDestroyOnLoad(loadingPrefab);
					loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("ArcadeGameplay");					
				} //else if project id is valid
			}//if portal to sheet == string.empty
		}
		else
		{
			// Normal portals cover the transfer with a loading screen and move the object within
			// the current scene.
			ShowLoadingScreen();
			StartCoroutine(SendToExitPortal(gameObj));
		}
	}
	
	/// <summary>
	/// Shared by ShowLoadingScreen and HideLoadingScreen; it is set only when
	/// CampaignGameStart.manager exists.
	/// </summary>
	GameObject loadingPrefab;
	
	public void ShowLoadingScreen()
	{
		if(CampaignGameStart.manager != null)
		{
			loadingPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"));
			loadingPrefab.GetComponent<LoadingScreen>().ShowLoadingScreen();
		}
	}
	
	public void HideLoadingScreen()
	{
		// Acts only on a screen this portal created in ShowLoadingScreen.
		if(CampaignGameStart.manager != null &&
			loadingPrefab &&
		   loadingPrefab.GetComponent<LoadingScreen>() != null)
		{
			loadingPrefab.GetComponent<LoadingScreen>().HideLoadingScreen(false);
		}
	}
	
	private IEnumerator SendToExitPortal(GameObject gameObj)
	{
		Debug.Log("Send to exit portal");
		// The object stays inactive for transportDelay, then ejectDelay at the exit, then 0.75 s
		// more before reappearing.
		yield return new WaitForSeconds(transportDelay);
		
		if(gameObj.tag == "Player")
		{
			// The camera holds on the exit position for ejectDelay while the player is hidden.
			CameraController.manager.SetNonPlayerTarget(exitPortal.position, ejectDelay);
		}

		gameObj.transform.position = exitPortal.position;

		// Removing it from grabbedObjList ends this portal's pull, but its stored gravity scale is
		// kept for FinishTeleporting.
		grabbedObjList.Remove(gameObj.collider2D);
		
		yield return new WaitForSeconds(ejectDelay);
		HideLoadingScreen();
		
		yield return new WaitForSeconds(0.75f);
		
		//play teleport animation
		if(gameObj.tag == "Player")
		{
			// The swap-in plays on the exit portal's animator, while this portal runs the
			// coroutine that waits for it.
			exitPortal.gameObject.GetComponent<PortalAT>().charSwapAnimator.gameObject.SetActive(true);
			exitPortal.gameObject.GetComponent<PortalAT>().charSwapAnimator.transform.position = gameObj.transform.position;
			string name = gameObj.name;
			name = name.Replace("(Clone)",string.Empty);
			exitPortal.gameObject.GetComponent<PortalAT>().charSwapAnimator.Play(name + "_SwapIn");
			
			StartCoroutine(SketchInBeforeFinishTeleporting(name, gameObj));
		}
		else //just finish teleporting for other game objects, since they do not have animations such as sketching in and out of existance
		{
			FinishTeleporting(gameObj);
		}
	}
	
	private IEnumerator SketchInBeforeFinishTeleporting(string name, GameObject gameObj)
	{
		//while characters are sketching in, wait until the animation finishing then have them finish teleporting
		while(exitPortal.gameObject.GetComponent<PortalAT>().charSwapAnimator.IsPlaying(name + "_SwapIn"))
		{
			yield return null;
		}
	    
		// Hides the exit animator and re-enables the hot-swap collider that was disabled when the
		// player was sent.
		exitPortal.gameObject.GetComponent<PortalAT>().charSwapAnimator.gameObject.SetActive(false);
		GameHUD.manager.EnableHotSwapCollider();

		FinishTeleporting(gameObj);
	}
	
	void FinishTeleporting(GameObject gameObj)
	{
		PortalAT temp = exitPortal.GetComponent<PortalAT>();
		// Listing the object on the exit portal keeps that portal from grabbing it until it moves
		// beyond that portal's pullRadius.
		temp.doNotPullList.Add(gameObj.collider2D);
		
		if(gameObj.tag == "Player")
		{
			CameraController.manager.SetTarget(gameObj.transform);
		}

		gameObj.SetActive(true);
		
		float temps = 1;
		
		// TryGetValue leaves temps at 0 when there is no entry, and a stored 0 also becomes 1, so
		// the restored scale is never 0.
		originalGravityScales.TryGetValue(gameObj.collider2D, out temps);
			
		if(temps == 0)
		{
			temps = 1;
		}
		
		gameObj.rigidbody2D.gravityScale = temps;

		originalGravityScales.Remove(gameObj.collider2D);
		gameObj.GetComponent<Health>().TurnOffInvincibility();
		
		EjectObjectFromPortal(gameObj);
	}
	
	private void EjectObjectFromPortal(GameObject gameObj)
	{
		Actor objActor = gameObj.GetComponent<Actor>();
		// Only players are changed here: their velocity is cleared and JumpOn is re-enabled.
		if(gameObj.tag == "Player")
		{
			objActor.Rigidbody2D.velocity = Vector2.zero;
			gameObj.GetComponent<JumpOn>().enabled = true;
		}
	}
	
	IEnumerator SpinPortal()
	{
		while(activated)
		{
			currentLerpTime += EnhancedTime.DeltaTimeScaled;
			// Wraps once per turn: with timeToSpinOnce 0.75 and 0.375 elapsed, t is 0.5 and the
			// angle 180, and the angle falls from 360 to 0 over each turn.
			if(currentLerpTime >= timeToSpinOnce)
			{
				currentLerpTime = 0;
			}
			
			float t = currentLerpTime / timeToSpinOnce;
			float angle = Mathf.Lerp(360, 0, t);
			transform.eulerAngles = new Vector3(0,0,angle);
			yield return new WaitForEndOfFrame();
		}
	}
	
	void GrabNearbyObjects()
	{
		if(exitPortal == null)
		{
			return;
		}

		// Only colliders on the Player layer are found.
		int lMask =  LayerMask.GetMask("Player");
		
		//Only grab player since the physics engine can't handle moviong fast objects
		List<Collider2D> grabbedObjList2 = new List<Collider2D>();
		grabbedObjList2.AddRange(Physics2D.OverlapCircleAll(transform.position, pullRadius, lMask));
		
		for(int i = 0; i < grabbedObjList2.Count; i++)
		{
			// The Contains check records each collider only once, keeping grabbedObjList and
			// originalGravityScales on the same keys.
			if(!grabbedObjList.Contains(grabbedObjList2[i]))
			{
				if(grabbedObjList2[i].tag == "Player")
				{
					//check if the Character is currently Lumpy
					LumpyMovement lumpy = (LumpyMovement)grabbedObjList2[i].GetComponent<Actor>().ValidStates[ActorStateType.LumpyMove];
					if(lumpy.isLumpy)
					{
						originalGravityScales.Add(grabbedObjList2[i], 1);  //if the character is currently Lumpy, we might as well force the gravity scale back to 1 and grab the player, since a gravity scale of 0 will hold them forever
					}
					else
					{
						originalGravityScales.Add(grabbedObjList2[i], grabbedObjList2[i].rigidbody2D.gravityScale);
					}
					grabbedObjList.Add(grabbedObjList2[i]);
					
				}
				else
				{
					originalGravityScales.Add(grabbedObjList2[i], grabbedObjList2[i].rigidbody2D.gravityScale);
					grabbedObjList.Add(grabbedObjList2[i]);
				}
			}
			
		}
		
		// Drops the portal's own collider if the overlap found it.
		if(grabbedObjList.Contains(transform.collider2D))
		{
			grabbedObjList.Remove(transform.collider2D);
			originalGravityScales.Remove(transform.collider2D);
		}
		
		for(int i = 0; i < grabbedObjList.Count; i++)
		{
			// Objects still on the do-not-pull list are released again at once.
			if(doNotPullList.Contains(grabbedObjList[i]))
			{
				ReleaseObjectFromPull(grabbedObjList[i].gameObject);
			}
		}
	}
	
	void ReleaseObjectFromPull(GameObject gameObj)
	{
		float temp = 1;
		
		// Same restore rule as FinishTeleporting: a missing or 0 scale becomes 1.
		originalGravityScales.TryGetValue(gameObj.collider2D, out temp);
		
		if(temp == 0)
		{
			temp = 1;
		}
		
		gameObj.rigidbody2D.gravityScale = temp;
		
		gameObj.GetComponent<Health>().TurnOffInvincibility();
		grabbedObjList.Remove(gameObj.collider2D);
		originalGravityScales.Remove(gameObj.collider2D);
		
		// Clears the velocity modifier the pull set in Activated.
		gameObj.GetComponent<Actor>().SetVelocityModifier(Vector2.zero, 0);
	}
	
	void AcceleratePullSpeed()
	{
		// With pullSpeed 2, pullAcceleration 4 and 0.02 scaled seconds per pass, speed rises to
		// 2.08, capped at maximumPullSpeed.
		pullSpeed += pullAcceleration * EnhancedTime.DeltaTimeScaled;
		if(pullSpeed >= maximumPullSpeed)
		{
			pullSpeed = maximumPullSpeed;
		}
	}
}
