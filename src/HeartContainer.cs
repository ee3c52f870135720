/*
 * Keeps a grid of heart sprites, three per row, in step with one Health target set through
 * Messenger events. Setting a target runs UpdateHeartCount first, which clones extra hearts, shows
 * or hides each one (animated or instantly) and realigns them. ChangeHearts then picks each
 * heart's sprite from current hit points, two hit points per heart. SpawnHearts can grow the
 * shared hearts array, but nothing shrinks it; surplus hearts are only deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartContainer : MonoBehaviour 
{	
	public CharacterName characterType;
	/// <summary>
	/// Must hold at least one heart, since SpawnHearts clones hearts[0]; the array order sets each
	/// heart's grid slot.
	/// </summary>
	public Transform[] hearts;
	public Health targetCharacterHealth;
	
        public virtual void Awake()
        {
            Messenger.AddListener<Health>("SetHeartsTarget", SetTarget);
            Messenger.AddListener<Health>("SetHeartsTargetNoAnimating", health => SetTargetNoAnimating( health ));
            Messenger.AddListener<Health>("HealthChanged", ChangeHearts);
            Messenger.MarkAsPermanent("HealthChanged");
            Messenger.MarkAsPermanent("SetHeartsTarget");
        }

        public virtual void OnDisable()
        {
                // Passes animateHeart false, so no coroutine is started while disabling.
                if( targetCharacterHealth != null )
                {
                        UpdateHeartCount( targetCharacterHealth, false, false );
                }
        }

	public void SetTarget( Health health )
	{
		targetCharacterHealth = health;
		UpdateHeartCount( targetCharacterHealth, true );
		ChangeHearts( targetCharacterHealth );
	}

	public void SetTargetNoAnimating( Health health, bool ignoreActive = false )
	{
		targetCharacterHealth = health;
		UpdateHeartCount( targetCharacterHealth, false, ignoreActive );
		ChangeHearts( targetCharacterHealth );
	}
	
	public virtual void UpdateHeartCount( Health health, bool animateHeart = true, bool ignoreActive = false )
	{
		// Hearts are spawned before the active check, so the array grows even while the display is
		// hidden.
		int numToSpawn = Mathf.CeilToInt( health.MaximumHitPoints / 2 ) - hearts.Length;
		if( numToSpawn > 0 )
		{
			SpawnHearts( numToSpawn );
		}

		// Coroutines can't start on an inactive object, so showing, hiding and aligning are
		// skipped unless ignoreActive forces them.
		if( !(gameObject.activeInHierarchy) && !ignoreActive )
		{
			return;
		}
		for( int i = 0; i < hearts.Length; i++ )
		{
			if( hearts[i] != null && hearts[i].gameObject != null )
			{
				if( hearts[i].gameObject.activeSelf )
				{
					if( Mathf.Ceil( health.MaximumHitPoints / 2 ) - 1 < i )
					{
						if( animateHeart )
						{
							// Stopping by name ends every EnterHeart on this component, not only
							// this heart's.
							StopCoroutine("EnterHeart");
							StartCoroutine("ExitHeart", hearts[i] );
						}
						else
						{
							StopCoroutine("ExitHeart");
							hearts[i].gameObject.SetActive(false);
						}
					}
				}
				else if( !hearts[i].gameObject.activeSelf &&  Mathf.Ceil( health.MaximumHitPoints / 2 ) - 1 >= i )
				{
					if( animateHeart )
					{
						StopCoroutine("ExitHeart");
						StartCoroutine("EnterHeart", hearts[i] );
					}
					else
					{
						StopCoroutine("EnterHeart");
						hearts[i].gameObject.SetActive(true);
						// Clears rotation or scale left by an interrupted animation.
						hearts[i].SetRotZ(0);
                        hearts[i].SetScale(1f,1f,1f);
					}
				}
			}
		}
		
		AlignHearts(health, animateHeart);
	}
	
	public virtual void ChangeHearts( Health health )
	{
		if( health == targetCharacterHealth )
		{
			// j is fixed at 1, so i + j is the heart's one-based number. For CurrentHitPoints 6,
			// hearts 1 and 2 get HeartSprite3, heart 3 is equal and even so also HeartSprite3, and
			// heart 4 onward gets HeartSprite1.
			for( int i = 0; i <= Mathf.Ceil( health.MaximumHitPoints / 2 ) - 1; i++ )
			{
				int j = 1;
				if( i + j < Mathf.Ceil( health.CurrentHitPoints / 2 ) )
				{
					if(hearts[i] != null)
					{
						((GameObject)hearts[i].gameObject).GetComponent<tk2dSprite>().SetSprite("HeartSprite3");
					}
				}
				else if( i + j == Mathf.Ceil( health.CurrentHitPoints / 2 ) )
				{
					// An odd count leaves the last lit heart at one hit point, shown as
					// HeartSprite2.
					if( health.CurrentHitPoints % 2 != 0 )
					{
						if(hearts[i] != null)
						{
							((GameObject)hearts[i].gameObject).GetComponent<tk2dSprite>().SetSprite("HeartSprite2");
						}
					}
					else
					{
						if(hearts[i] != null)
						{
							((GameObject)hearts[i].gameObject).GetComponent<tk2dSprite>().SetSprite("HeartSprite3");
						}
					}
				}
				else if( i + j > Mathf.Ceil( health.CurrentHitPoints / 2 ) )
				{
					if(hearts[i] != null)
					{
						((GameObject)hearts[i].gameObject).GetComponent<tk2dSprite>().SetSprite("HeartSprite1");
					}
				}
			}
		}
	}
	
	void SpawnHearts( int numToSpawn )
	{
		List<Transform> heartList = new List<Transform>( hearts );
		
		for( int i = 0; i < numToSpawn; i++ )
		{
			// Clones copy hearts[0], including its sprite and active state, and sit at the origin
			// until AlignHearts places them.
			GameObject obj = Instantiate( hearts[0].gameObject ) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.zero;
			heartList.Add( obj.transform );
		}
		
		hearts = heartList.ToArray();
	}
	
	public void AlignHearts( Health health, bool animate )
	{
		int row = -1;
		Vector2 rowStartPosition = new Vector2( 0.005f, 0.003f );
		Vector2 heartOffset = new Vector2( 0.1378f, -.1159f );
		for( int i = 0; i < hearts.Length; i++ )
		{	
			if( i % 3 == 0 )
			{
				row++;
			}
			
			// A row with fewer than three shown hearts starts further right; with 5 hearts, row 1
			// holds 2 and starts at x 0.0668.
			if( Mathf.Ceil( health.MaximumHitPoints / 2 ) - ( row * 3 ) < 3 )
			{
				rowStartPosition.x = 0.0668f;
			}
			else
			{
				rowStartPosition.x = 0.005f;
			}
			// With 5 hearts, i = 4 is row 1, column 1: x = 0.0668 + 0.1378 = 0.2046, y = 0.003 -
			// 0.1159 = -0.1129.
			Vector3 newPosition = new Vector3( rowStartPosition.x + ( heartOffset.x * ( i % 3 ) ), rowStartPosition.y + ( heartOffset.y * row ) );
			if( hearts[i] != null )
			{
				if( animate )
				{
					StartCoroutine( MoveHeartTo( hearts[i], newPosition ) );
				}
				else
				{
					hearts[i].localPosition = newPosition;
				}
			}
		}
	}
	
	IEnumerator MoveHeartTo( Transform obj, Vector3 endPosition )
	{
		float currentLerp = 0.0f;
		float lerpTime = 0.15f;
		float t = 0;
		Vector3 startingPos = obj.localPosition;
		while( t < 1.0f )
		{
			currentLerp += Time.deltaTime;
			// Clamping makes the last frame land exactly on t = 1, ending the loop at the target.
			if (currentLerp > lerpTime) 
			{
				currentLerp = lerpTime;
			}
			t = currentLerp / lerpTime;
			
			obj.SetLocalPosition( Mathf.Lerp( startingPos.x, endPosition.x, t ), Mathf.Lerp( startingPos.y, endPosition.y, t ), 0 );		
			
			yield return null;
		}
	}

	IEnumerator EnterHeart( Transform heart )
	{
		float currentLerp = 0.0f;
		float lerpTime = 0.33f;
		float t = 0;
		
		heart.gameObject.SetActive(true);
		
		while( t < 1.0f )
		{
			currentLerp += Time.deltaTime;
			if (currentLerp >= lerpTime) 
			{
				currentLerp = lerpTime;
			}
			t = currentLerp / lerpTime;
			
			// The spin runs 1.5 times faster, so the full turn ends at two thirds of 0.33 s.
			float t1 = t * 1.5f;
            t1 = Mathf.Clamp01(t1);
			heart.SetRotZ( Mathf.Lerp( 0, 360, t1) );
			
			// Scale overshoots before settling; at t = 0.5 it is about 1.5.
			float scale1Heart = TheBerpSpecial( 0, 1, t );
			
			heart.SetScale( scale1Heart, scale1Heart, 1.0f );
			
			
			yield return null;
		}
		heart.SetRotZ(0);
		heart.SetScale(1f,1f,1f);
	}
	IEnumerator ExitHeart( Transform heart )
	{
		float currentLerp = 0.0f;
		float lerpTime = 0.33f;
		float t = 0;
		while( t < 1.0f )
		{
			currentLerp += Time.deltaTime;
			if (currentLerp >= lerpTime) 
			{
				currentLerp = lerpTime;
			}
			t = currentLerp / lerpTime;
			
			// The spin back to 1 degree ends halfway, while the scale shrinks over the full time.
			float t1 = t * 2.0f;
            t1 = Mathf.Clamp01(t1);
			heart.SetRotZ( Mathf.Lerp( 360, 1, t1 ) );
			float scale = ( Mathfx.Sinerp(1.0f, 0.0f, ( t ) ) );
			
			heart.SetScale( scale, scale, 1.0f );
			yield return null;
		}
		heart.gameObject.SetActive(false);
	}
	
	public static float TheBerpSpecial (float start, float end, float value) {
		value = Mathf.Clamp01 (value);
		// The sine term is multiplied by (1 - value)^1.75, so value 1 returns exactly end and
		// value 0 returns start.
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 1.75f) + value) * (1f + (2.2f) * (1f - value));
		return start + (end - start) * value;
	}
}
