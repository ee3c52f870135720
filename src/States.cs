/*
 * Holds an actor's current StateFlags as one set of bits. Add sets a flag, Remove clears it, and
 * CurrentHas tells whether it is set, so movement, jumping, climbing and knockback can share and
 * test one state.
 */
using UnityEngine;

public class States : MonoBehaviour
{
	private StateFlags current;

	public void Add(StateFlags flag)
	{
		current |= flag;
	}

	public void Remove(StateFlags flag)
	{
		current &= ~flag;
	}

	public bool CurrentHas(StateFlags flag)
	{
		return (current & flag) == flag;
	}
}
