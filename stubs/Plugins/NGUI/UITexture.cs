/*
 * Stand-in for NGUI's UITexture: keeps the texture it shows (DownloadTexture sets it). Only the
 * members the game calls.
 */
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
