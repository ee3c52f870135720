/*
 * Stand-in for the After Effects importer's AEFootageTk2dNew: one footage layer of an imported
 * animation. Nothing is drawn and the game only names the type.
 */
using UnityEngine;

public class AEFootageTk2dNew : MonoBehaviour
{
}
