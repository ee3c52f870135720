/*
 * Orders page records by their local y position, lowest first. CompareTo casts its argument, so
 * comparing with anything other than a RecordPage throws InvalidCastException.
 */
using UnityEngine;

public class RecordPage : MonoBehaviour, System.IComparable
{
	public int pageId;
	public int CompareTo(object obj)
	{
		RecordPage page = (RecordPage)obj;
		if(gameObject.transform.localPosition.y < page.gameObject.transform.localPosition.y)
		{
			return -1;
		}
		else if(gameObject.transform.localPosition.y > page.gameObject.transform.localPosition.y)
		{
			return 1;
		}
		
		return 0;
	}
	
	void Start ()
	{
	
	}
}
