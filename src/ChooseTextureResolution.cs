/*
 * Swaps the renderer's material at load for the variant matching the current resolution scale,
 * loaded from Resources under the world's Hazards folder.
 */
using UnityEngine;

public class ChooseTextureResolution : MonoBehaviour 
{
	private string finalPathName;
	public Theme worldType;

	void Awake()
	{
		string worldPath = string.Empty;

		//Figure themes
		worldPath = worldType.ToString();
		if(worldPath == "Ice Kingdom")
		{
			worldPath = "IceKingdom";
		}
		if(worldPath == "Candy Kingdom")
		{
			worldPath = "CandyKingdom";
		}
		if(worldPath == "Doodle Kingdom")
		{
			worldPath = "DoodleKingdom";
		}

		//Determine best resolution
		int resolutionReduction = 0;
		resolutionReduction = ResolutionAdjust.GetScale();

		//Lop off instance if attached
		renderer.material.name = renderer.material.name.Replace(" (Instance)",string.Empty);
		if(resolutionReduction == 0)
		{
			resolutionReduction = 1;
		}
		// The material name loses its last two characters and gains the scale plus "x". With a
		// scale of 2, a material named "spikes_1x" resolves to ".../Hazards/spikes_2x". A name
		// shorter than two characters makes Substring throw.
		finalPathName = "Materials/Environment/" + worldPath + "/Hazards/" + renderer.material.name.Substring(0, renderer.material.name.Length - 2) + resolutionReduction + "x";
		//Apply specific texture to material
		renderer.material = Resources.Load(finalPathName) as Material;	
	}
}
