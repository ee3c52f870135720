/*
 * Builds a themed background portal: a textured quad framed by seam pieces merged into one mesh,
 * with four thin trigger colliders along its edges. Init places the object and creates the child
 * quad, and RegenerateMesh gives that quad its theme material. Start then adds the colliders,
 * sizes the view test and calls CombineMeshes once. LateUpdate calls CheckInView at a per-portal
 * interval; it tests the portal against the camera viewport and writes a per-theme flag into
 * static arrays shared by all portals, which ThemeParallaxOn reads. A Player entering a trigger
 * starts the theme's music and records it for PlayLastThemeMusic.
 */
using UnityEngine;
using System.Collections.Generic;


public class ParallaxPortal : MonoBehaviour
{	
	[SerializeField]
	private Color color;
	
	[SerializeField]
	private GameObject portal;
	
	[SerializeField]
	private MeshFilter portalMeshFilter;
	
	[SerializeField]
	private MeshRenderer portalMeshRenderer;
	
	[SerializeField]
	private bool combinedMeshes;
	
	/// <summary>
	/// Size in tiles; each world dimension is the matching component times Game.TILE_SIZE.
	/// </summary>
	[SerializeField]
	private Vector2 rectSize = Vector2.zero;
	
	public string sheetName = string.Empty;
	
	private BoxCollider2D boxColliderLeft;
	private BoxCollider2D boxColliderRight;
	private BoxCollider2D boxColliderTop;
	private BoxCollider2D boxColliderBottom;

	public Theme theme;
	private static Theme lastThemeSongPlayed;
	public bool inCameraView;
	
	/// <summary>
	/// Shared by every portal, with one slot per theme in the order GetIndexForTheme uses;
	/// themeParallaxOnTime holds the time each slot was last switched on.
	/// </summary>
	static bool[] themeParallaxOn = new bool[7];
	static float[] themeParallaxOnTime = new float[7];
	/// <summary>
	/// Next check slot that Start hands out; it cycles from 1 to 10.
	/// </summary>
	static int parallaxCount = 1;
	
	[HideInInspector]
	public Vector2 rectSizeScaled;
	
	public void Init(Vector2 target, Vector2 size, Theme theme)
	{	
		transform.position = target;
		
		portal = new GameObject("Portal");
		portalMeshFilter = portal.AddComponent<MeshFilter>();
		portalMeshRenderer = portal.AddComponent<MeshRenderer>();
		portal.transform.parent = transform;
		// Shifts the quad back by half its size so it is centred on this object, since
		// RegenerateMesh builds it from the local origin toward +x and +y. For example, 4 by 2
		// tiles moves it by -2 and -1 tiles.
		portal.transform.SetLocalPosition(-(size.x * Game.TILE_SIZE/2f), -(size.y * Game.TILE_SIZE)/2f, 0);
		rectSize = size;
		this.theme = theme;
		RegenerateMesh(true);
	}

	/// <summary>
	/// Only the stored sizes change; the mesh, colliders and renderRange keep their earlier
	/// dimensions. The z of size is dropped when it is converted to Vector2.
	/// </summary>
	public void SetSize(Vector3 size)
	{
		rectSize = size;
		rectSizeScaled = new Vector2 (rectSize.x * Game.TILE_SIZE, rectSize.y * Game.TILE_SIZE);
	}
	
	public static bool ThemeParallaxOn(Theme themetype){
		switch(themetype){
			case Theme.Grasslands: return themeParallaxOn[0];
			case Theme.IceKingdom: return themeParallaxOn[1];
			case Theme.CandyKingdom: return themeParallaxOn[2];
			case Theme.Nightosphere: return themeParallaxOn[3];
			case Theme.Dungeon: return themeParallaxOn[4];
			case Theme.DoodleKingdom: return themeParallaxOn[5];
			case Theme.Universal: return themeParallaxOn[6];
			default: return false;
		}
	}
	
	/// <summary>
	/// Themes with no case, including None, map to 0. So TurnOffAllParallaxExceptTheme called with
	/// such a theme keeps the Grasslands flag.
	/// </summary>
	private static int GetIndexForTheme(Theme themetype){
		switch(themetype){
			case Theme.Grasslands: return 0;
			case Theme.IceKingdom: return 1;
			case Theme.CandyKingdom: return 2;
			case Theme.Nightosphere: return 3;
			case Theme.Dungeon: return 4;
			case Theme.DoodleKingdom: return 5;
			case Theme.Universal: return 6;
			default: return 0;
		}
	}
	
	/// <summary>
	/// Switching on sets the flag and stamps the time. Switching off takes effect only more than
	/// 0.5 s after the last switch-on: a flag set at 10.0 s stays on for an off at 10.3 s but
	/// clears for one at 10.6 s. Themes with no case, such as Universal, change nothing.
	/// </summary>
	void ToggleParallax(Theme themetype, bool on){
		switch(themetype){
		case Theme.Grasslands:
			if(on){
				themeParallaxOn[0] = on;
				themeParallaxOnTime[0] = Time.time;
			}else if(Time.time - themeParallaxOnTime[0] > 0.5f){
				themeParallaxOn[0] = on;
			}
			break;
		case Theme.IceKingdom:
			if(on){
				themeParallaxOn[1] = on;
				themeParallaxOnTime[1] = Time.time;
			}else if(Time.time - themeParallaxOnTime[1] > 0.5f){
				themeParallaxOn[1] = on;
			}
			break;
		case Theme.CandyKingdom:
			if(on){
				themeParallaxOn[2] = on;
				themeParallaxOnTime[2] = Time.time;
			}else if(Time.time - themeParallaxOnTime[2] > 0.5f){
				themeParallaxOn[2] = on;
			}
			break;
		case Theme.Nightosphere:
			if(on){
				themeParallaxOn[3] = on;
				themeParallaxOnTime[3] = Time.time;
			}else if(Time.time - themeParallaxOnTime[3] > 0.5f){
				themeParallaxOn[3] = on;
			}
			break;
		case Theme.Dungeon:
			if(on){
				themeParallaxOn[4] = on;
				themeParallaxOnTime[4] = Time.time;
			}else if(Time.time - themeParallaxOnTime[4] > 0.5f){
				themeParallaxOn[4] = on;
			}
			break;
		case Theme.DoodleKingdom:
			if(on){
				themeParallaxOn[5] = on;
				themeParallaxOnTime[5] = Time.time;
			}else if(Time.time - themeParallaxOnTime[5] > 0.5f){
				themeParallaxOn[5] = on;
			}
			break;
		}
	}
	
	void Start()
	{
		
		// Theme None leaves the portal without colliders, view checks or a merged mesh.
		if (theme == Theme.None) {
			//kill parallax--they don't want backgrounds
			return;
		}

		if (!boxColliderRight)
		{
			boxColliderRight = gameObject.AddComponent<BoxCollider2D>();
		}
		
		if (!boxColliderLeft)     
		{
			boxColliderLeft = gameObject.AddComponent<BoxCollider2D>(); 
		}
		
		if (!boxColliderTop)
		{
			boxColliderTop = gameObject.AddComponent<BoxCollider2D>();
		}
		
		if (!boxColliderBottom)
		{
			boxColliderBottom = gameObject.AddComponent<BoxCollider2D>();
		}
		
		// Each trigger is 1 unit thick and centred 1 unit inside its edge. For example, a width of
		// 4 tiles puts the right strip at x = 2*TILE_SIZE - 1, spanning the full height.
		float thick = 1;
		
		
		boxColliderRight.isTrigger = true;
		boxColliderRight.center	= new Vector2((rectSize.x * Game.TILE_SIZE)/2f-thick, 0);
		boxColliderRight.size = new Vector2(thick, rectSize.y * Game.TILE_SIZE);
		
		boxColliderLeft.isTrigger = true;
		boxColliderLeft.center = new Vector2(-(rectSize.x * Game.TILE_SIZE)/2f+thick, 0);
		boxColliderLeft.size = new Vector2(thick, rectSize.y * Game.TILE_SIZE);
		
		boxColliderTop.isTrigger = true;
		boxColliderTop.center = new Vector2(0, -(rectSize.y * Game.TILE_SIZE)/2f+thick);
		boxColliderTop.size	= new Vector2(rectSize.x * Game.TILE_SIZE, thick);
		
		boxColliderBottom.isTrigger = true;
		boxColliderBottom.center = new Vector2(0,(rectSize.y * Game.TILE_SIZE)/2f - thick);
		boxColliderBottom.size = new Vector2(rectSize.x * Game.TILE_SIZE, thick);
		
		
		rectSizeScaled = new Vector2 (rectSize.x * Game.TILE_SIZE, rectSize.y * Game.TILE_SIZE);
		
		// The extents come from the arcade manager's tk2d camera when there is one, and otherwise
		// from the tk2dCamera on the main camera.
		if(ArcadeGameStart.manager != null){
			if(ArcadeGameStart.manager.tk2dCameraObject != null){
				camPoints = ArcadeGameStart.manager.tk2dCameraObject.GetComponent<tk2dCamera>().ScreenExtents;
			}else{
				camPoints = Camera.main.gameObject.GetComponent<tk2dCamera>().ScreenExtents;
			}
		}else{
			camPoints = Camera.main.gameObject.GetComponent<tk2dCamera>().ScreenExtents;
		}
		
		// renderRange is the portal's half-size as a fraction of the camera extents. For example,
		// a width of 8 tiles against an xMax of 16 tiles gives 8/16/2 = 0.25.
		renderRange.x = rectSize.x * Game.TILE_SIZE/camPoints.xMax/2f;
		renderRange.y = rectSize.y * Game.TILE_SIZE/camPoints.yMax/2f ;
		// Portals get check slots 1, 2, ... 10 and then wrap back to 1, which spreads their view
		// tests over different intervals in LateUpdate.
		checkIndex = parallaxCount++;
		if(parallaxCount > 10){
			parallaxCount = 1;
		}
		// Backdating by 10 s makes the first LateUpdate run CheckInView at once, since the longest
		// interval is 0.33 s.
		lastRenderCheck = Time.time-10;
		// combinedMeshes is serialized, so a portal already combined in the editor is not combined
		// again.
		if(combinedMeshes == false){
			CombineMeshes();	
		}
	}
	
	public static void TurnOffAllParallax(){
		for (int i = 0; i < themeParallaxOn.Length; i++) {
			themeParallaxOn[i] = false;
		}
	}
	
	public static void TurnOffAllParallaxExceptTheme(Theme themetype){
		int index = GetIndexForTheme(themetype);
		for (int i = 0; i < themeParallaxOn.Length; i++) {
			if(index != i)themeParallaxOn[i] = false;
		}
	}
	
	/// <summary>
	/// Runs CheckInView on every themed portal at once instead of waiting for each portal's next
	/// timed check.
	/// </summary>
	public static void ForceThemeCheck(){
		ParallaxPortal[] portals = FindObjectsOfType(typeof(ParallaxPortal)) as ParallaxPortal[];
		foreach (ParallaxPortal pp in portals) {
			if(pp.theme != Theme.None)
			pp.CheckInView();
		}
	}
	Rect camPoints;
	Vector2 renderRange = new Vector2(0,1);//in render range we will actually scale this to the camera view so it remains the same no matter what the camera view is.
	float lastRenderCheck;
	
	int checkIndex = 0;
	
	
	public void CheckInView(){
		
		if (theme == Theme.None) {
			//kill parallax--they don't want backgrounds
			return;
		}
		
		lastRenderCheck = Time.time;
		Vector3 screenPos = Vector3.zero;
		// Viewport coordinates run from 0 to 1 across the screen, and the test accepts anything
		// within renderRange/2 + 1 of 0. With renderRange.x = 0.25, a centre x from -1.125 to
		// 1.125 counts as in view.
		if(ArcadeGameStart.manager != null){
			if(ArcadeGameStart.manager.tk2dCameraObject != null){
				screenPos = ArcadeGameStart.manager.tk2dCameraObject.GetComponent<Camera>().WorldToViewportPoint(transform.position);
			}else{
				screenPos = Camera.main.WorldToViewportPoint(transform.position);
			}
		}else{
			screenPos = Camera.main.WorldToViewportPoint(transform.position);
		}
		
		//if the screen pos is in this box, we are within the utilized screen bounds, so we set the inCameraView bool, 
		if (screenPos.x >= -renderRange.x/2 - 1 && screenPos.x <= renderRange.x/2 + 1 &&
		          screenPos.y >= -renderRange.y/2 - 1 && screenPos.y <= renderRange.y/2 + 1) {
			inCameraView = true;
			ToggleParallax(theme, true);
		} else {
			inCameraView = false;
			ToggleParallax(theme, false);
		}
	}
	
	/// <summary>
	/// The interval is 0.033 s times checkIndex, so slot 3 checks about every 0.1 s and slot 10
	/// about every 0.33 s.
	/// </summary>
	void LateUpdate(){
		//only check these theme constraints every so often
		if(Time.time - lastRenderCheck > 0.033f * checkIndex )CheckInView();
	}	
	
	
	/// <summary>
	/// Merges a copy of the portal quad and the seam pieces into a new mesh on portalMeshFilter.
	/// With inEditor the temporary pieces are destroyed at once instead of on a schedule.
	/// </summary>
	public void CombineMeshes(bool inEditor = false)
	{
		
		if (theme == Theme.None) {
			//kill parallax--they don't want backgrounds
			return;
		}
		
        // Set before the work begins, so Start will not run it again.
        combinedMeshes = true;

		rectSizeScaled = new Vector2 (rectSize.x * Game.TILE_SIZE, rectSize.y * Game.TILE_SIZE);
		
		float tileSize = Game.TILE_SIZE;
		
		float offset = 0;
		
		List<GameObject> goList = new List<GameObject> ();
		
		// The portal sits at the origin while combining, so the children's localToWorld matrices
		// are relative to it; tpos restores the position afterwards.
		Vector3 tpos = transform.position;
		transform.position = Vector3.zero;
		
		// A clone of the quad goes into the merge, leaving the original filter free to receive the
		// merged mesh.
		GameObject mainPortal = Instantiate(portalMeshFilter.gameObject) as GameObject;
		mainPortal.transform.parent = portalMeshFilter.gameObject.transform.parent;
		goList.Add (mainPortal);
		
		
		GameObject portalSeamPrefab = Resources.Load ("Prefabs/Misc/PortalSeam") as GameObject;
		// Left and right edges get one seam per tile of height, and top and bottom one per tile of
		// width, so a 4 by 3 portal gets 3+3+4+4 = 14 seams. Horizontal seams are rotated -90
		// degrees, the right and one horizontal set are mirrored by a negative x scale, and edge
		// seams are pulled 0.35 units inward.
		for (int i = 0; i < rectSize.y; i++) {
			GameObject obj = (GameObject)Instantiate(portalSeamPrefab);
			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = new Vector3(-rectSizeScaled.x/2f - offset + .35f, -rectSizeScaled.y/2f + i*tileSize);
			goList.Add (obj);
		}
		
		for (int i = 0; i < rectSize.y; i++) {
			GameObject obj = (GameObject)Instantiate(portalSeamPrefab);
			obj.transform.parent = gameObject.transform;
			obj.transform.localScale = new Vector3(-obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
			obj.transform.localPosition = new Vector3(rectSizeScaled.x/2f-.35f, -rectSizeScaled.y/2f + i*tileSize);
			goList.Add (obj);
		}
		
		for (int j = 0; j < rectSize.x; j++) {
			GameObject obj = (GameObject)Instantiate(portalSeamPrefab);
			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = new Vector3(-rectSizeScaled.x/2f + j*tileSize, -rectSizeScaled.y/2f + .35f);
			obj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
			obj.transform.localScale = new Vector3(-obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
			goList.Add (obj);
		}
		for (int j = 0; j < rectSize.x; j++) {
			GameObject obj = (GameObject)Instantiate(portalSeamPrefab);
			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = new Vector3(-rectSizeScaled.x/2f + j*tileSize, rectSizeScaled.y/2f - .35f);
			obj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
			goList.Add (obj);
		}
		
		// Every child MeshFilter except the original joins the merge and is deactivated. The
		// original's slot in combine keeps its default value.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++) {
			if(meshFilters[i] != portalMeshFilter){
				combine[i].mesh = meshFilters[i].sharedMesh;
				combine[i].transform = meshFilters[i].transform.localToWorldMatrix; 
				meshFilters[i].gameObject.active = false;
			}
		}
		
		// Item i is destroyed after i*0.016 s, so the 15 items of a 4 by 3 portal finish after
		// 0.224 s.
		for (int i = 0; i < goList.Count; i++) {
			if(inEditor){
				DestroyImmediate(goList[i]);
			}
			else{
				Destroy(goList[i], i * 0.016f);
			}
		}
		
		
		portalMeshFilter.mesh = new Mesh();
		portalMeshFilter.mesh.CombineMeshes(combine);
		transform.position = tpos;
        // The merged vertices already carry the clone's offset from Init, so the filter's own
        // offset is reset to zero to avoid applying it twice.
        portalMeshFilter.transform.localPosition = Vector3.zero;
	}
	
	
	void OnTriggerEnter2D (Collider2D collider)
	{
		// Only objects tagged Player start music, and any of the four edge triggers can fire it.
		if (collider.gameObject.tag == "Player") {
			PlayThemeMusic(theme);
		}
	}
	
	/// <summary>
	/// Universal and None have no case, so they play nothing and leave lastThemeSongPlayed
	/// unchanged.
	/// </summary>
	static void PlayThemeMusic(Theme themeType) { 
		
		
		switch (themeType) {
		case Theme.Grasslands:
			SoundManager.PlayConnection ("GrassLands", false, 0);
			lastThemeSongPlayed = Theme.Grasslands;
			break;
		case Theme.IceKingdom:
			SoundManager.PlayConnection("IceKingdom", false, 0);
			lastThemeSongPlayed = Theme.IceKingdom;
			break;
		case Theme.CandyKingdom:
			SoundManager.PlayConnection("CandyKingdom", false, 0);
			lastThemeSongPlayed = Theme.CandyKingdom;
			break;
		case Theme.Dungeon:
			SoundManager.PlayConnection("Dungeon", false, 0);
			lastThemeSongPlayed = Theme.Dungeon;
			break;
		case Theme.Nightosphere:
			SoundManager.PlayConnection("Nightosphere", false, 0);
			lastThemeSongPlayed = Theme.Nightosphere;
			break;
		case Theme.DoodleKingdom:
			SoundManager.PlayConnection("DoodleKingdom", false, 0);
			lastThemeSongPlayed = Theme.DoodleKingdom;
			break;
		}
	}
	
    public static void PlayLastThemeMusic()
    {
        PlayThemeMusic(lastThemeSongPlayed);
    }
	
	
	/// <summary>
	/// Builds one quad from the local origin to rectSize tiles, with UVs running 0 to 1 over the
	/// same corners. The first call makes a new mesh; later calls rewrite the filter's sharedMesh
	/// in place.
	/// </summary>
	public void RegenerateMesh(bool isFirstMeshGeneration)
	{
		float left = 0;
		float right = Game.TILE_SIZE * rectSize.x ;
		
		float top = 0;
		float bottom = Game.TILE_SIZE * rectSize.y ;
		
		Vector3 topLeft = new Vector3(left, top, 0);
		Vector3 topRight = new Vector3(right, top, 0);
		Vector3 bottomRight = new Vector3(right, bottom, 0);
		Vector3 bottomLeft= new Vector3(left, bottom, 0);
		
		Mesh mesh = null;
		
		if (isFirstMeshGeneration)
		{
			mesh = new Mesh();
		}
		
		else
		{
			mesh = portalMeshFilter.sharedMesh;
			mesh.Clear();
		}
		
		mesh.name = "Portal Mesh";
		
		mesh.vertices = new Vector3[] {
			topLeft,	topRight,	bottomRight,	bottomLeft};
		
		mesh.uv = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(1, 1),
			new Vector2(0, 1)
		};
		
		
		// Two triangles, over vertices 3-2-0 and 2-1-0, cover the quad.
		mesh.triangles = new int[] {
			3, 2, 0,
			2, 1, 0
		};
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
		
		// Assigning here replaces whatever mesh the filter held, including one merged by
		// CombineMeshes.
		portalMeshFilter.sharedMesh = mesh;
		
		//Load Material based on Theme.  Found in Resources/Materials
		portalMeshRenderer.sharedMaterial = Resources.Load("Materials/" + theme.ToString() + "PortalMat", typeof(Material)) as Material;
	}
}
