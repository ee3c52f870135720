/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using Object = UnityEngine.Object;
using System;
using UnityEngine;



public class PauseMenu: MonoBehaviour
{
}
