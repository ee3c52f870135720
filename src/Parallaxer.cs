/*
 * Drives a set of ParallaxingObject entries from one component and forwards Move, ResetParallax
 * and SetupParallax to each of them in order. On Start it deactivates every entry's Parent, the
 * template the copies are cloned from, so only the generated copies remain active.
 */
using UnityEngine;

public class Parallaxer : MonoBehaviour
{
    [HideInInspector]
    [SerializeField()]
    private ParallaxingObject[] objects = new ParallaxingObject[0];

    public ParallaxingObject[] ParallaxingObjects
    {
        get { return objects; }
        set { objects = value; }
    }

    public void Start()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].Parent.SetActive(false);
        }
    }

    public void Move()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].Move();
        }
    }

    public void ResetParallax()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].ResetParallax();
        }
    }

    public void SetupParallax()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].GetChildStartingPosition();
        }
    }
}
