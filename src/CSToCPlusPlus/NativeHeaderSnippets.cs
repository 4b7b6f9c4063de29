namespace CSToCPlusPlus
{
	/// <summary>
	/// Called by the ConverterSettings setters whose options change an emitted header, and after a
	/// settings import. The Dictionary entries of NativeTypeConversion's type table are filled once
	/// by its static constructor, so they are set again here from the option's current value. The
	/// optional options keep nothing of their own: they are read where they are used (ArgumentTypeConverter).
	/// </summary>
	internal static class NativeHeaderSnippets
	{
		internal static void RefreshOptionalHeader()
		{
		}

		internal static void RefreshUnorderedMapHeader()
		{
			NativeTypeConversion.SetDictionaryReplacement();
		}
	}
}
