/*
 * Sets an NGUI label to the given text plus a caption translated by boxType's name.
 */
using UnityEngine;
using System;

public class FollowBox : MonoBehaviour 
{
	public Type boxType;
	
	public UILabel followLabel;
	
	public enum Type
	{
		Followers,
		Following,
	}

	public string label 
	{
      get { return followLabel.text; }
      // The key is the upper-cased enum name, such as FOLLOWERS.
      set { followLabel.text = value + " " + Language.Get(boxType.ToString().ToUpper(), "CREATE, ACCOUNTS, ARCADE"); }
   	}
	
	public string type 
	{
      get { return boxType.ToString(); }
   	}
	
	void Awake(){
		
	}
	
}
