/// <summary>
/// How Functions.ReplacePropertyWithFunction and ReplaceStaticPropertyWithGetter match the
/// class name: VBFunction matches only the named class (or any class for ConvAny); None matches
/// every qualifier.
/// </summary>
internal enum ReplaceType_t
{
	None = 0,
	VBFunction = 1,
}
