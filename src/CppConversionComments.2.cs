internal static class CppConversionComments
{
	/// <summary>
	/// Registers the explanatory comments that C++ output can carry, keyed by _g1074. Only the
	/// attribute entry passes true for the fourth constructor argument; every other entry passes
	/// false.
	/// </summary>
	internal static void AddComments(global::System.Collections.Generic.Dictionary<global::_g1074, global::_g1067> comments)
	{
		// Each entry's key must be new to the dictionary, since Add throws on a duplicate key.
		// Calling this twice on the same dictionary therefore fails on the first entry.
		comments.Add(global::_g1074.AttributeForNativeOutput, new global::_g1067(global::CppConversionComments.AttributeWithoutEquivalentComment, global::_g1066.Note, true, true));
		comments.Add(global::_g1074.StringCompareNotConverted, new global::_g1067("The following .NET 'String.Compare' reference is not converted:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.CannotSpecifySeparateIndexerSetLogic, new global::_g1067("You cannot specify separate 'set' logic for indexers in native C++:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.NoEquivalentToConvertClassMethod, new global::_g1067("There is no native C++ equivalent to this .NET Convert class method:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.NoEquivalentToToString, new global::_g1067("There is no native C++ equivalent to 'ToString':", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.NoEquivalentToDotNetStringMethod, new global::_g1067("There is no direct native C++ equivalent to this .NET String method:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.NoGarbageCollector, new global::_g1067("There is no garbage collector in native C++:", global::_g1066.Warning, true, false));
		comments.Add(global::_g1074.NoEvents, new global::_g1067("There is no direct equivalent to .NET events in native C++:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.DllImportConversion, new global::_g1067("The following .NET DllImport attribute was converted using the Microsoft-specific __declspec(dllimport):", global::_g1066.Note, true, false));
		comments.Add(global::_g1074.ArrayUpperBound, new global::_g1067("Native C++ has no direct way to determine the length or upper bound of a specific dimension of an array:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.ArrayLowerBound, new global::_g1067("Native C++ arrays always have a lower bound of zero:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType, new global::_g1067("C++ cast operators must convert from the enclosing type to another type:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.NoNativeEquivalentForStringInsertUnlessAssigningToString, new global::_g1067("There is no native C++ equivalent to the .NET String 'Insert' method unless assigning to the string instance:", global::_g1066.ToDo, true, false));
		comments.Add(global::_g1074.NoNativeEquivalentForStringRemoveUnlessAssigningToString, new global::_g1067("There is no native C++ equivalent to the .NET String 'Remove' method unless assigning to the string instance:", global::_g1066.ToDo, true, false));
	}
	/// <summary>
	/// Exposed on its own so callers can match or reuse the exact text that is stored under
	/// AttributeForNativeOutput.
	/// </summary>
	internal static string AttributeWithoutEquivalentComment
	{
		get
		{
			return "The following .NET attribute has no direct equivalent in native C++:";
		}
	}
}
