/*
 * Adds no type mappings; the given dictionary is left unchanged.
 */
using System.Collections.Generic;

internal static class PlatformTypeMappings
{
	internal static void AddMappings(Dictionary<MappedType, TypeMapping> mappings)
	{
	}
}
