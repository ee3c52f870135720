/*
 * A PageController that also exposes a LevelBuilder reference.
 */
using UnityEngine;

public class GameplayController : PageController
{
    public LevelBuilder levelBuilder;
}
