/*
 * Tells the inventory what kind of pickup this is. It sits beside a Collectable, which calls Send
 * when the player takes the pickup; Send broadcasts the kind on the "CollectItem" message that the
 * Inventory listens to.
 */
using UnityEngine;

public class SendMessageCollectable : MonoBehaviour, ISendMessage
{
	public Collectables collectable;

	public void Send()
	{
		Messenger.Broadcast<Collectables>("CollectItem", collectable);
	}
}
