/*
 * Shows one character's health on their portrait as a row of hearts, each worth two hit points.
 * Awake finds the character whose characterName matches characterType, applies its health
 * upgrades, caches its Health, then sizes and fills the hearts. It registers this container with
 * GameHUD.manager before running the base setup. ChangeHearts sets each heart to full, half or
 * empty, shows only as many hearts as maximum health needs, then calls AlignHearts. OnDisable is
 * overridden to do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PortraitHeartContainer : HeartContainer
{

	public override void Awake ()
	{
		foreach (KeyValuePair<CharacterName, GameObject> item in BadServiceLocator.GetPlayerInfo().GetCharacterList())
		{
			if( item.Value.GetComponent<CharacterActor>().characterName == characterType )
			{
				// Upgrades are applied before Health is read, so the heart count reflects the
				// upgraded maximum.
				item.Value.GetComponent<CharacterActor>().ApplyHealthUpgrades(); //the health can be upgraded at any times so toss into here too
				targetCharacterHealth = item.Value.GetComponent<Health>();

				UpdateHeartCount( targetCharacterHealth, false, true );
				ChangeHearts( targetCharacterHealth );
			}
		}

		// The Contains check keeps this container in the shared list only once.
		if (!GameHUD.manager.portraitHeartContainers.Contains(this))
		{
			GameHUD.manager.portraitHeartContainers.Add(this);
		}

		base.Awake();
	}

	public override void OnDisable(){}

	public override void ChangeHearts(Health health)
	{
		if( health.GetComponent<CharacterActor>().characterName != characterType ) //Cancel if health script is part of a different character
		return;
		
		// With 7 maximum hit points this covers ceil(3.5) = 4 hearts, the last of them worth a
		// single point.
		for( int i=0; i<Mathf.Ceil(health.MaximumHitPoints/2f) ; i++ ) //go through only the available heart spaces
		{
			int m = 1;
			
			// i+m is the heart's 1-based number. For example, 5 current points gives ceil(2.5) =
			// 3, so hearts 1 and 2 are full, heart 3 is half because 5 is odd, and later hearts
			// are empty.
			if (i+m < Mathf.Ceil(health.CurrentHitPoints/2f)) //if the heart index is less than current heart count
			{
				if (hearts[i] != null)
				{
					hearts[i].GetComponent<tk2dSprite>().SetSprite("HeartSprite3"); //set to full heart
				}
				
			}
			
			else if (i+m == Mathf.Ceil(health.CurrentHitPoints/2f)) //if the heart index is equal to current heart count
			{
				if(health.CurrentHitPoints%2f != 0) //If the number is odd, half heart
				{
					if (hearts[i] != null)
					{
						hearts[i].GetComponent<tk2dSprite>().SetSprite("HeartSprite2"); //set to half heart
					}
				}
				else //If its an even number
				{       
					
					if (hearts[i] != null)
					{
						hearts[i].GetComponent<tk2dSprite>().SetSprite("HeartSprite3"); //set to full heart
					}
				}
				
			}
			
			else if (i+m > Mathf.Ceil(health.CurrentHitPoints/2f)) //if the heart index is more than current heart count
			{
				if (hearts[i] != null)
				{
					hearts[i].GetComponent<tk2dSprite>().SetSprite("HeartSprite1"); //set to empty heart
				}
				
			}
			
		}
		
		// For example, 6 maximum points with 10 heart slots keeps indexes 0 to 2 active and hides
		// 3 to 9.
		for ( int j=0; j<hearts.Length; j++ ) //go through only the available heart spaces and set their active
		{
			if ( j < Mathf.CeilToInt(health.MaximumHitPoints/2f)) 
			{
				hearts[j].gameObject.SetActive( true );
			}
			else if ( j >= Mathf.CeilToInt(health.MaximumHitPoints/2f))
			{
				hearts[j].gameObject.SetActive( false );
			}
		}
		
		
		AlignHearts( health, false );
		
	}
	
}
