/*
 * Stand-in for NGUI's UIPopupList: the game only keeps a reference to one.
 */
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
}
