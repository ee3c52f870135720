/*
 * Contract that checks whether an object uses a given sprite collection and triggers its rebuild.
 */
using UnityEngine;

namespace tk2dRuntime 
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
