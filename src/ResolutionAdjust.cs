/*
 * Swaps each material's main texture for a larger copy from Resources when the screen has enough
 * pixels, then removes the component so the swap happens only once. GetScale turns the screen's
 * pixel count into 1, 2 or 4, and OnEnable builds the texture name for that scale.
 */
using UnityEngine;
using System;

public class ResolutionAdjust : MonoBehaviour
{
    void OnEnable()
    {
        Renderer render = GetComponent<Renderer>();
        if(!render)
        {
            Debug.Log("ResolutionAdjust: no renderer in " + gameObject.name);
            Destroy(this);
            return;
        }
        if(!render.sharedMaterial)
        {
            Debug.Log("ResolutionAdjust: no shared material in " + gameObject.name);
        }
        
        int scale = GetScale();
        for(int i = 0; i < render.sharedMaterials.Length; i++)
        {
            Material sharedMat = render.sharedMaterials[i];

            Texture tex = sharedMat.mainTexture;
            if(!tex)
            {
                Debug.Log("ResolutionAdjust: no texture in " + gameObject.name);
                continue;
            }
            // Any existing suffix is stripped first so suffixes never stack; at scale 4, both
            // "wall_2x" and "wall" map to "Textures/wall_4x".
            string texName = tex.name.Replace("_2x", string.Empty);
            texName = texName.Replace("_4x", string.Empty);
            try
            {
                if(scale == 2)
                {
                    sharedMat.mainTexture = (Texture)Resources.Load("Textures/" + texName + "_2x");
                    // The per-renderer material copies are updated too, so they show the same
                    // texture as the shared material.
                    render.materials[i].mainTexture = sharedMat.mainTexture;
                }
                if(scale == 4)
                {
                    sharedMat.mainTexture = (Texture)Resources.Load("Textures/" + texName + "_4x");
                    render.materials[i].mainTexture = sharedMat.mainTexture;
                }
                // The old texture is unloaded only when a different one has replaced it; at scale
                // 1 nothing is loaded and the names match.
                if(tex.name != sharedMat.mainTexture.name)
                {
                    Resources.UnloadAsset(tex);
                }
            }
            catch(Exception e)
            {
                Debug.Log("Could not replace texture: " + texName + " error: " + e.Message);
            }
        }
        
        // Because the component is destroyed after one pass, disabling and re-enabling the object
        // does not load the textures again.
        Destroy(this);
    }
    
    public static int GetScale()
    {
        // The thresholds are pixel counts of 593,920 and 2,304,000. A 1280 by 720 screen has
        // 921,600 pixels and gets 2, while 2560 by 1440 has 3,686,400 and gets 4.
        int smallRes = 1024 * 580;
        int largeRes = 1920 * 1200;
        
        int resolution = Screen.width * Screen.height;
        
        if(resolution < smallRes)
        {
            return 1;
        }
        else if(resolution < largeRes)
        {
            return 2;
        }
        return 4;
    }
}
