/*
 * A ScriptableObject asset holding a level's list of regions. It answers per-region lookups by
 * name. Each lookup scans the list in order and returns from the first region whose name matches
 * exactly.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData : ScriptableObject {
	
	[SerializeField]
	public List<CanvasGroup> canvasGroup;

	/// <summary>
	/// Gets the dimensions for canvas.
	/// </summary>
	/// <returns>The dimensions for canvas.</returns>
	/// <param name="name">Name.</param>
	public Vector2 GetDimensionsForCanvas( string name ) {
		
		// Linear scan: the first match wins, so duplicate names shadow later regions.
		foreach( CanvasGroup group in canvasGroup ) {
			
			if( group.name == name ) {
				
				return group.dimensions;
			}
		}
		
		// Not found gives (0,0), the same value as a region of zero size.
		return Vector2.zero;
	}

	/// <summary>
	/// Gets the origin for canvas -- which is the grid position
	/// </summary>
	/// <returns>The origin for canvas.</returns>
	/// <param name="name">Name of the canvasgroup</param>
	public Vector2 GetOriginForCanvas( string name ) {
		
		foreach( CanvasGroup group in canvasGroup ) {
			
			if( group.name == name ) {
				
				return group.gridPosition;
			}
		}
		
		return Vector2.zero;
	}

	/// <summary>
	/// Gets the theme for canvas.
	/// </summary>
	/// <returns>The theme for canvas.</returns>
	/// <param name="name">Name of the collection.</param>
	public Theme GetThemeForCanvas( string name ) {
		
		foreach( CanvasGroup group in canvasGroup ) {
			
			if( group.name == name ) {
				
				return group.theme;
			}
		}
		
		// The fallback matches CanvasGroup's default theme, so callers cannot use it to detect a
		// missing name.
		return Theme.Grasslands;
	}
}
