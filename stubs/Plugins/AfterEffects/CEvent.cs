/*
 * Stand-in for the After Effects importer's event object, which its dispatchers hand to
 * DataEventHandlerFunction listeners (Fan.cs). The game reads nothing from it.
 */
public class CEvent
{
}
