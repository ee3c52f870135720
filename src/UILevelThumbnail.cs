/*
 * Builds a level thumbnail texture from block sprites. Update waits until the scene objects
 * holding the coin, falling-block and exploding-block sprites exist, then renders once.
 * updateThumbnail samples sprites into a 34×34 colour grid and tiles it across a 59×15 grid on a
 * 2048×2048 texture. It then cuts three stacked sprites from that texture for the three output
 * renderers. Start must run first, because it creates and clears the texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILevelThumbnail : MonoBehaviour {
    
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer spriteRenderer2;
    private SpriteRenderer spriteRenderer3;
    
    public ThumbnailMode thumbnailMode;
    
    public GameObject pageController;
    public HANProject hanProject;
    
    private Texture2D outputTexture;
    private Sprite outputSprite1;
    private Sprite outputSprite2;
    private Sprite outputSprite3;


    
    // The target
    public SpriteRenderer outputRenderer1;
    public SpriteRenderer outputRenderer2;
    public SpriteRenderer outputRenderer3;

    private Color[] sourcePixels;
    
    /// <summary>
    /// Edge length of the sampled tile in pixels, and also the cell size on the output texture.
    /// </summary>
    private int size = 34; 
    /// <summary>
    /// Tiles per strip across (59) and down (15). One strip is 59*34 = 2006 by 15*34 = 510 pixels,
    /// so three strips (1530 high) fit within 2048.
    /// </summary>
    private int floorWidth = 59;
    private int floorHeight = 15;

    void Awake() {
    }
    
    // Use this for initialization
    void Start ()
    {
	    
        int blockWidth = (int)Mathf.Floor(floorWidth * (float)size);
        int blockHeight = (int)Mathf.Floor(floorHeight * (float)size);
        
        int blockSize = blockWidth * blockHeight;
       
        
        // Create new textures
        outputTexture = new Texture2D(2048, 2048, TextureFormat.ARGB32, true);
        
        // Sets every pixel of the top mip level to transparent, so cells that are never tiled stay
        // see-through.
        Color[] pix = outputTexture.GetPixels();
        for(int i = 0; i < pix.Length; i++)
        {
            pix[i] = Color.clear;
        }
        outputTexture.SetPixels(pix);
    }
    
    // Update is called once per frame
    void Update ()
    {
	    // All three source renderers are looked up by exact object name, together, once the coin
	    // object appears.
	    if (spriteRenderer == null) {
		    GameObject sc = GameObject.Find ("PPItem - SuperCoin");
		    if(sc != null) {
			    spriteRenderer = GameObject.Find ("PPItem - SuperCoin").GetComponent<SpriteRenderer> ();
			    spriteRenderer2 = GameObject.Find ("PPFallingBlock").GetComponent<SpriteRenderer> ();
			    spriteRenderer3 = GameObject.Find ("PPExplodingBlock").GetComponent<SpriteRenderer> ();
		    }
	    }

	    // shouldRender is cleared before starting, so the thumbnail is built only once per
	    // component.
	    if (shouldRender && spriteRenderer != null) {
		    shouldRender = false;
		    StartCoroutine (updateThumbnail ());
	    }
    
    }
    
    /// <summary>
    /// Builds all floors synchronously, then yields.
    /// </summary>
    private IEnumerator updateThumbnail() {
		updateThumbnail(-1);
		yield return new WaitForSeconds(0);
    }

    bool shouldRender = true;

    /// <summary>
    /// A floor1 of 1, 2 or 3 runs a single pass; any other value, such as the -1 from the
    /// coroutine, runs passes 1 to 3.
    /// </summary>
    public void updateThumbnail(int floor1) {
		int floor1start = 1;
		int floor1end = 3;

		switch (floor1) {
				case 1:
					floor1start = 1;
					floor1end = 1;				
					break;
				case 2:
					floor1start = 2;
					floor1end = 2;				
					break;
				case 3:
					floor1start = 3;
					floor1end = 3;				
					break;
		}

		for (int floorCount = floor1start; floorCount <= floor1end; floorCount++) {
        
		    // Each pass samples into a fresh size*size array.
		    sourcePixels = new Color[size * size];
        
		    int pixelsX = 0;
		    int pixelsY = 0;
		    
		    for (int j = 0; floorCount == 1 && j < size * size; j++)
		    {
		        Rect bounds = spriteRenderer.sprite.rect;
		        
		        // Samples the sprite's rect on a size×size grid. For a 68×68 rect at (0,0) in a
		        // 256×256 atlas, the step is 2 px, and cell (3,1) reads UV (6/256, 2/256)
		        // bilinearly.
		        float pixelWidth = bounds.width / size;
		        float pixelHeight = bounds.height / size;
		        float x = (pixelWidth * pixelsX + bounds.x) /
		                  spriteRenderer.sprite.texture.width;
		        float y = (pixelHeight * pixelsY + bounds.y)/
		                  spriteRenderer.sprite.texture.height;
		        
		        sourcePixels[j] = spriteRenderer.sprite.texture.GetPixelBilinear(x, y);
		
		        pixelsX++;
		        // Walks in row-major order: x wraps to 0 at size and y moves up one row.
		        if (pixelsX >= size)
		        {
		            pixelsX = 0;
		            pixelsY++;
		        }
		    }
		    
		    pixelsX = 0;
		    pixelsY = 0;
		    
		    for (int j = 0; floorCount == 2 && j < size * size; j++)
		    {
		        Rect bounds = spriteRenderer2.sprite.rect;
		        
		        float pixelWidth = bounds.width / size;
		        float pixelHeight = bounds.height / size;
		        float x = (pixelWidth * pixelsX + bounds.x) /
		                  spriteRenderer2.sprite.texture.width;
		        float y = (pixelHeight * pixelsY + bounds.y)/
		                  spriteRenderer2.sprite.texture.height;
		        
		        sourcePixels[j] = spriteRenderer2.sprite.texture.GetPixelBilinear(x, y);
		
		        pixelsX++;
		        if (pixelsX >= size)
		        {
		            pixelsX = 0;
		            pixelsY++;
		        }
		    }
		    
		    pixelsX = 0;
		    pixelsY = 0;
		    
		    for (int j = 0; floorCount == 3 && j < size * size; j++)
		    {
		        Rect bounds = spriteRenderer3.sprite.rect;
		        
		        float pixelWidth = bounds.width / size;
		        float pixelHeight = bounds.height / size;
		        float x = (pixelWidth * pixelsX + bounds.x) /
		                  spriteRenderer3.sprite.texture.width;
		        float y = (pixelHeight * pixelsY + bounds.y)/
		                  spriteRenderer3.sprite.texture.height;
		        
		        sourcePixels[j] = spriteRenderer3.sprite.texture.GetPixelBilinear(x, y);
		        
				pixelsX++;
		        if (pixelsX >= size)
		        {
		            pixelsX = 0;
		            pixelsY++;
		        }
		    }
		    
		    // draw an entire block using all of the pixels 
		    for (int y = 0; y < floorHeight; y++)
		    {
		        // Every one of the 59×15 cells gets the same tile, offset up by
		        // size*floorHeight*(floorCount - 1) pixels, which is strip floorCount.
		        for (int x = 0; x < floorWidth; x++)
		        {
		            
		            //Draw the tile onto the output texture at the right location
		            outputTexture.SetPixels(size * x, size * y + size * floorHeight * (floorCount - 1), size, size, sourcePixels);
		        }
		    }
		    
		    // Drops the sampled array before the upload.
		    sourcePixels = new Color[0];

		    // Copy the pixel data to the output texture
		    outputTexture.Apply();
		    // Uploads the pixel changes to the GPU, then, after the last pass, compresses the
		    // texture in high-quality mode.
		    if (floorCount == floor1end) outputTexture.Compress(true);
		    
		    Resources.UnloadUnusedAssets();
		    //initialize target render texture with output texture
		    outputSprite1 = Sprite.Create(outputTexture, new Rect(0, 0, floorWidth * size, floorHeight * size), new Vector2(0f,0f));
		    // The second and third strips start 510 and 1020 pixels up. Each is 2006×510 like the
		    // first and pivoted at bottom-left.
		    outputSprite2 = Sprite.Create(outputTexture, new Rect(0, floorHeight * size, floorWidth * size, floorHeight * size), new Vector2(0f,0f));
		    outputSprite3 = Sprite.Create(outputTexture, new Rect(0, floorHeight * size * 2, floorWidth * size, floorHeight * size), new Vector2(0f,0f));

		    // Renderer n shows strip n.
		    outputRenderer1.sprite = outputSprite1;
		    outputRenderer2.sprite = outputSprite2;
		    outputRenderer3.sprite = outputSprite3;
	    }

    }
    
    /// <summary>
    /// Copies a pixel block into the rectangle area of outputTexture, with the rect coordinates
    /// truncated to whole pixels.
    /// </summary>
    void updateTexture(ref Texture2D outputTexture, Rect area, Color[] sourcepixels)
    {
        int startX = (int)area.x;
        int startY = (int)area.y;
        
        int width = (int)area.width;
        int height = (int)area.height;
        
        outputTexture.SetPixels(startX, startY, width, height, sourcePixels);
    }
}
