/*
 * Holds a Type string set in the inspector; Start and Update do nothing.
 */
using UnityEngine;

public class Thing : MonoBehaviour
{
    public string Type;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
