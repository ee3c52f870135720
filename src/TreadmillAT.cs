/*
 * Moves actors standing on a treadmill. Each actor gets a velocity modifier of direction times
 * speed while it overlaps the trigger, and the modifier is cleared when it leaves or becomes
 * inactive. Start sizes the collider, scrolling texture and end caps to match the number of
 * spaces.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreadmillAT : MonoBehaviour
{
	private const float SPEED_OFFSET_FOR_TEXTURE_SCOLLING = 3.7f;

	public Vector2 direction;
	public float speed;
	public Transform leftEndCap;
	public Transform rightEndCap;
	public int spaces;
	public List<Actor> actorsOnTreadmill = new List<Actor>();
	public Collider2D mCollider;

	public ScrollingTexture texture;
	public tk2dTiledSprite designModelSprite;

	public void UpdateDesignModelSprite()
	{
		if(designModelSprite)
		{
			designModelSprite.gameObject.SetActive(true);
			designModelSprite.dimensions = new Vector2(designModelSprite.dimensions.x * spaces, designModelSprite.dimensions.y);
		}
	}

	public void EarlyStart()
	{
		Start();
		UpdateDesignModelSprite();
	}

	// Use this for initialization
	private void Start()
	{
		// The belt length is spaces times Game.TILE_SIZE, and the end caps sit half that length
		// either side of centre, e.g. 3 spaces puts them 1.5 tiles out.
		mCollider.transform.SetScaleX(spaces * Game.TILE_SIZE);

		if(texture != null)
		{
			texture.Tile  = spaces;
			texture.Scale = spaces * Game.TILE_SIZE;
			// The scroll speed is the horizontal belt velocity divided by the tile size, negated.
			texture.ScrollSpeedX = -direction.x * speed / Game.TILE_SIZE;
		}

		if(leftEndCap != null)
		{
			leftEndCap.SetLocalX(-(spaces * Game.TILE_SIZE / 2.0f));
		}

		if(rightEndCap != null)
		{
			rightEndCap.SetLocalX(spaces * Game.TILE_SIZE / 2.0f);
		}

		if(designModelSprite && ArcadeGameStart.manager != null)
		{
			designModelSprite.gameObject.SetActive(false);
		}
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.GetComponent<Actor>() != null)
		{
			Actor actor = collider.GetComponent<Actor>();
			actor.SetVelocityModifier(direction * speed, 0.0f);

			if(!actorsOnTreadmill.Contains(actor))
			{
				actorsOnTreadmill.Add(actor);
			}
		}
	}

	public void OnTriggerExit2D(Collider2D collider)
	{
		if(collider.GetComponent<Actor>() != null)
		{
			Actor actor = collider.GetComponent<Actor>();
			actor.SetVelocityModifier(Vector2.zero, 0.0f);

			if(actorsOnTreadmill.Contains(actor))
			{
				actorsOnTreadmill.Remove(actor);
			}
		}
	}

	private void Update()
	{
		if(actorsOnTreadmill.Count > 0)
		{
			// Walks backwards so RemoveAt doesn't skip entries. Destroyed actors compare equal to
			// null and are dropped, and inactive ones also get their modifier cleared.
			for(int i = actorsOnTreadmill.Count-1; i >= 0; i--)
			{
				if(actorsOnTreadmill[i] == null)
				{
					actorsOnTreadmill.RemoveAt(i);
					continue;
				}

				if(!actorsOnTreadmill[i].gameObject.activeInHierarchy)
				{
					actorsOnTreadmill[i].SetVelocityModifier(Vector2.zero, 0.0f);
					actorsOnTreadmill.RemoveAt(i);
					continue;
				}
			}
		}
	}

	public Vector2 Velocity
	{
		get 
		{
			return new Vector2(direction.x * speed, direction.y * speed);
		}
	}
}
