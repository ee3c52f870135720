/*
 * Stand-in for Unity's MissingComponentException and MissingReferenceException, and the
 * SendMessageOptions that say whether a message needs a receiver.
 */
using System;

namespace UnityEngine
{
	public class MissingComponentException : Exception
	{
		public MissingComponentException(string message) : base(message)
		{
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
