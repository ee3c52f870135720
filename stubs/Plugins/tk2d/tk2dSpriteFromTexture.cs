/*
 * Stand-in for 2D Toolkit's tk2dSpriteFromTexture: a sprite made from one texture. The game only
 * reaches its renderer, which the engine's Component gives.
 */
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
}
