/*
 * Shows an animated row of dots in this object's UILabel.
 */
using UnityEngine;
using System.Collections;

public class Chaser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// The label shows "" and then "." right away, and ".." after half a second. drawDots first
	/// clears the label and then writes howMany dots.
	/// </summary>
	public void chase()
	{
		float dotDelay = 0.5f;
		drawDots(0);
		StartCoroutine(delayDot(dotDelay, 2));
		drawDots(1);

	}
	
	// Update is called once per frame
	void Update () {
	
	}	

	void drawDots(int howMany=0)
	{
		string dots = string.Empty;
		this.gameObject.GetComponent<UILabel>().text = dots;
		if (howMany != 0)
		{
			for (int i = 0; i < howMany; i++)
			{
				dots += ".";
			}
		}
		this.gameObject.GetComponent<UILabel>().text = dots;
	}

    IEnumerator delayDot(float dotDelay, int dots) {
        yield return new WaitForSeconds(dotDelay);
		drawDots(dots);
    }
}
