/*
 * Makes an object flash white when its Health reports damage, or on request, by switching the
 * first material's shader of every child renderer to a white shader and back; StartBlink
 * separately toggles blinkObject on and off. Each Flashing or Blinking run covers one half-cycle,
 * waits, and restarts itself by name until the count runs out. The white shader is loaded in
 * Awake, and the renderers and the material to restore are gathered again at the start of every
 * flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlashOnDamage : MonoBehaviour 
{
	[HideInInspector]
	public Color flashColor;
	
	private bool flashOn;						//Bool for if it is flashing or not
	private int flashesLeft;					//How many times it has left to flash
	private AEAnimationTk2d[] allAnimations;
    private Renderer[] allRenderers;
	public int NumberOfFlashes = 1;				//Public var so we can have it to have more than 1 flash
	public float flashOnTime = .1f;				//How long the flash is on
	public float flashOffTime = .1f;			//How long the flash is off
    private bool blinkOn = false;
    private int blinksLeft;
    private float blinkOnTime = .06f;
    private float blinkOffTime = .09f;
	public GameObject blinkObject;
	private Health mHealth;
    private Shader whiteShader;
    private Shader originalShader;
	private Material originalMaterial ;
	private Dictionary<Renderer, Material> originalMaterials = new Dictionary<Renderer, Material>();
	

	public void Awake()
	{
		whiteShader = Resources.Load("ShadersGF/White") as Shader;
	}
	
	void Start()
	{
		mHealth = GetComponent<Health>();
		// Requires a Health component on this object; every damage event starts a flash.
		mHealth.OnTakeDamageEvent += StartFlash;
	}
	
	void OnEnable()
	{
		if(blinkObject)
			blinkObject.SetActive(true);
	}

    private void GetRenderers()
    {
		if(blinkObject != null)
			allRenderers = blinkObject.GetComponentsInChildren<Renderer>(true);
		else
        	allRenderers = GetComponentsInChildren<Renderer>(true);
		
		foreach (Renderer r in allRenderers)
		{
			if (r.sharedMaterials[0] != null && r.sharedMaterials[0].shader != whiteShader)
				originalMaterials[r] = r.sharedMaterials[0];
		}
		
		for(int x = 0; x < allRenderers.Length ; x++)
		{
			// The restore material is taken from the first renderer whose first shared material is
			// set, not Diffuse and not already the white shader, so a flash started mid-flash
			// doesn't capture the white state.
			if(allRenderers[x].sharedMaterials[0] != null && allRenderers[x].sharedMaterials[0].shader.name != "Diffuse" && allRenderers[x].sharedMaterials[0].shader != whiteShader)
			{	
				originalMaterial = allRenderers[x].sharedMaterials[0];
                originalShader = allRenderers[x].sharedMaterials[0].shader;
				break;
			}
		}
    }
	
	//Is mostly what is called in event of being hurt
	private void StartFlash(object sender, DamageEventArgs eventArgs)
	{
		flashOn = true;
		flashesLeft = NumberOfFlashes;
        // Coroutines cannot start on an inactive object, so damage taken while inactive only
        // resets the counters.
        if (gameObject.activeInHierarchy)
        {
            GetRenderers();
            StartCoroutine("Flashing");
        }
	}
	
	public void StartFlash(int numberOfFlahses)
	{
		flashOn = true;
		flashesLeft = numberOfFlahses;
		GetRenderers();
		StartCoroutine("Flashing");
	}
	
	public void StartBlink(int numberOfBlinks)
	{
		blinkOn = true;
		blinksLeft = numberOfBlinks;
		StartCoroutine("Blinking");
	}
	
	//Coroutine that turns the flash off and on until it uses how many times it has to
	IEnumerator Flashing()
	{
		float delay = 0f;
		if (flashOn)
		{
            flashOn = false;
			delay = flashOnTime;
			// Worked through with 2 flashes of 0.1 s each way: white 0.1 s, original 0.1 s, white
			// 0.1 s, then the count is 0 and the original shader is restored, 0.3 s in all.
			flashesLeft--;
			SetAnimationShader(whiteShader);
		}
		else if (!flashOn)
		{
			flashOn = true;
			delay = flashOffTime;
            SetAnimationShader(originalShader, true);
		}
	
		yield return new WaitForSeconds(delay);
		
		if(flashesLeft <= 0)
		{
			SetAnimationShader(originalShader, true);
			StopCoroutine("Flashing");
		}
		else
			StartCoroutine("Flashing");
	}
	
	IEnumerator Blinking()
	{
		float delay = 0f;
		if (blinkOn)
		{
            blinkOn = false;
			delay = blinkOnTime;
			blinksLeft--;
			// Reversed sense from flashing: the on phase hides blinkObject for 0.06 s and the off
			// phase shows it for 0.09 s; it always ends shown.
			SetBlinkObjectEnabled(false);
		}
		else if (!blinkOn)
		{
			blinkOn = true;
			delay = blinkOffTime;
			SetBlinkObjectEnabled(true);
		}
		
		yield return new WaitForSeconds(delay);
		
		if(blinksLeft <= 0)
		{
			SetBlinkObjectEnabled(true);
			StopCoroutine("Blinking");
		}
		else
			StartCoroutine("Blinking");
	}
	
	//Sets the color of all animations
	private void SetAnimationColor(Color c)
	{
		foreach(AEAnimationTk2d animationTk2d in allAnimations) 
		{
			animationTk2d.SetColor(c);
		}
	}
	
    //Alters the shader of all renderers
    private void SetAnimationShader(Shader newShader, bool revertMaterial = false)
    {
        foreach (Renderer renderer in allRenderers)
        {
			// With revertMaterial, every renderer is given its own captured material, or the
			// single captured originalMaterial when none was captured for it.
			renderer.materials[0].shader = newShader;
			renderer.materials[0].SetColor("_Color", Color.white);
			if(revertMaterial == true)
			{
				Material ownMaterial;
				if (originalMaterials.TryGetValue(renderer, out ownMaterial))
					renderer.material = ownMaterial;
				else
					renderer.material = originalMaterial;
			}
        }
    }
	
	private void SetBlinkObjectEnabled(bool enabled)
	{
		if(blinkObject) 
			blinkObject.SetActive(enabled);
	}
}
