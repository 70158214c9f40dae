/*
 * Sets only a material's alpha; Color is a struct, so it's reassigned.
 */
using UnityEngine;

public static class ExtensionMethods 
{
	public static void SetAlpha(this Material material, float value)
	{
		Color color = material.color;
		color.a = value;
		material.color = color;
	}
}
