using System;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// Marks a field that each placed copy of a prefab sets for itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class PreFabOverride : Attribute
	{
	}
}
