/*
 * Declares three lens flare styles: Ghosting, Anamorphic and Combined, zero to two.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting = 0,
		Anamorphic = 1,
		Combined = 2,
	}
}
