namespace CSToCPlusPlus
{
	/// <summary>
	/// Called by the ConverterSettings setters whose options change an emitted header. This
	/// program keeps no cached header text: IncludeFileManager builds the includes from the current
	/// option values at each conversion, so there is nothing to rebuild here.
	/// </summary>
	internal static class NativeHeaderSnippets
	{
		internal static void RefreshOptionalHeader()
		{
		}

		internal static void RefreshUnorderedMapHeader()
		{
		}
	}
}
