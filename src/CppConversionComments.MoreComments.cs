using CSharpToVBConverter.Entity.Enums;
using CommentDefinition = ConversionNoteOption;

internal static partial class CppConversionComments
{
	/// <summary>
	/// Dictionary.Add throws ArgumentException on a key already present. The dictionary passed in
	/// must therefore hold none of these warnings, and this method can run only once per
	/// dictionary.
	/// </summary>
	internal static void AddMoreComments(global::System.Collections.Generic.Dictionary<CodeCommentWarning, CommentDefinition> comments)
	{
		// The only entry here whose last flag is true.
		comments.Add(CodeCommentWarning.AttributeForNativeOutput, new CommentDefinition(global::CppConversionComments.AttributeWithoutEquivalentComment, CommentKind.Note, true, true));
		comments.Add(CodeCommentWarning.StringCompareNotConverted, new CommentDefinition("The following .NET 'String.Compare' reference is not converted:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.CannotSpecifySeparateIndexerSetLogic, new CommentDefinition("You cannot specify separate 'set' logic for indexers in native C++:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.NoEquivalentToConvertClassMethod, new CommentDefinition("There is no native C++ equivalent to this .NET Convert class method:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.NoEquivalentToToString, new CommentDefinition("There is no native C++ equivalent to 'ToString':", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.NoEquivalentToDotNetStringMethod, new CommentDefinition("There is no direct native C++ equivalent to this .NET String method:", CommentKind.ToDo, true, false));
		// The only entry in this set registered with the Warning kind.
		comments.Add(CodeCommentWarning.NoGarbageCollector, new CommentDefinition("There is no garbage collector in native C++:", CommentKind.Warning, true, false));
		comments.Add(CodeCommentWarning.NoEvents, new CommentDefinition("There is no direct equivalent to .NET events in native C++:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.DllImportConversion, new CommentDefinition("The following .NET DllImport attribute was converted using the Microsoft-specific __declspec(dllimport):", CommentKind.Note, true, false));
		comments.Add(CodeCommentWarning.ArrayUpperBound, new CommentDefinition("Native C++ has no direct way to determine the length or upper bound of a specific dimension of an array:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.ArrayLowerBound, new CommentDefinition("Native C++ arrays always have a lower bound of zero:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType, new CommentDefinition("C++ cast operators must convert from the enclosing type to another type:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.NoNativeEquivalentForStringInsertUnlessAssigningToString, new CommentDefinition("There is no native C++ equivalent to the .NET String 'Insert' method unless assigning to the string instance:", CommentKind.ToDo, true, false));
		comments.Add(CodeCommentWarning.NoNativeEquivalentForStringRemoveUnlessAssigningToString, new CommentDefinition("There is no native C++ equivalent to the .NET String 'Remove' method unless assigning to the string instance:", CommentKind.ToDo, true, false));
	}
	/// <summary>
	/// Constant text shared with the AttributeForNativeOutput entry above.
	/// </summary>
	internal static string AttributeWithoutEquivalentComment
	{
		get
		{
			return "The following .NET attribute has no direct equivalent in native C++:";
		}
	}
}
