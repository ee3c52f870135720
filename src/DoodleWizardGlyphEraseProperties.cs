/*
 * Holds the eraser prefab, its speed and its spawn distance from the wizard.
 */
using System;
using UnityEngine;

[Serializable]
public class DoodleWizardGlyphEraseProperties : MonoBehaviour
{
	public GameObject eraserProjectile;

	public float moveSpeed;

	public float distanceToSpawnFromWizard;
}
