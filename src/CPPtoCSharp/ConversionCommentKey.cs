/*
 * Builds the lookup from conversion-comment keys to the message, category and flag of each
 * comment. Four shared key groups fill the caller's dictionary first, and then the keys specific
 * to this conversion are added. Nothing is returned, so the entries exist only after AddKeys has
 * run on the dictionary passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorriVik;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Media;
using System.Reflection.Emit;
using Microsoft.CSharp;

namespace CPPtoCSharp
{
	/// <summary>
	/// Holds no state; its only job is to fill a dictionary that the caller owns.
	/// </summary>
	static class ConversionCommentKey
	{
		/// <summary>
		/// Fills keys in place. Dictionary.Add throws ArgumentException on a key that is already
		/// present, so the dictionary must start without any of these keys. No two groups may add
		/// the same key, and calling AddKeys twice on one dictionary throws at the first repeated
		/// key.
		/// </summary>
		internal static void AddKeys(Dictionary<CommentKey, CommentValue> keys)
		{
			// The grouped helpers run before the local entries. If one of them already adds a key
			// listed below, the local Add call is the one that throws, so a key moved between
			// places must be removed from one of them.
			CommonConversionCommentKeys.AddKeys(keys);
			KeywordConversionCommentKeys.AddKeys(keys);
			PreprocessorConversionCommentKeys.AddKeys(keys);
			LanguageConversionCommentKeys.AddKeys(keys);

			keys.Add(CommentKey.LockBlockToCLI, new CommentValue("The following 'lock' block is replaced by its C++/CLI equivalent:", CommentValue.ValueCategory.Note, false));
			keys.Add(CommentKey.MultithreadLocking, new CommentValue("Multithread locking is not converted to native C++ unless you choose one of the options on the 'Misc Options for Native C++ Output' dialog:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.MultithreadLockingOnThis, new CommentValue("Multithread locking on 'this' is not converted to native C++:", CommentValue.ValueCategory.ToDo, false));
			// Entries with true as the third argument, such as this one, differ from the false
			// ones only in that flag. What the flag does is decided inside CommentValue.
			keys.Add(CommentKey.DecompositionDeclarationRequiresCPlus17, new CommentValue("The following 'decomposition declaration' requires C++17:", CommentValue.ValueCategory.Note, true));
			keys.Add(CommentKey.NoEquivalentToVolatileVariables, new CommentValue("'volatile' has a different meaning in C++:", CommentValue.ValueCategory.ToDo, true));
			keys.Add(CommentKey.EventCannotBeConvertedToCPlus, new CommentValue("This event cannot be converted to C++:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.ObjectInitializerHasNoEquivalent, new CommentValue("This type of object initializer has no direct C++ equivalent:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.PragmaWarning, new CommentValue("C++ #pragma warning numbers are different from C# #pragma warning numbers:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.DynamicKeyword, new CommentValue("There is no C++ equivalent to the C# 'dynamic' keyword:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.UsingBlockReplaced, new CommentValue("The following 'using' block is replaced by its C++ equivalent:", CommentValue.ValueCategory.Note, true));
			keys.Add(CommentKey.DestructorOutsideOfClass, new CommentValue("This method is a C++ destructor, but the class cannot be determined:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.ConstructorOutsideOfClass, new CommentValue("The following constructor is declared outside of its associated class:", CommentValue.ValueCategory.Warning, true));
			keys.Add(CommentKey.NoEquivalentToOverloadingTrueOperator, new CommentValue("There is no equivalent to overloading the 'true' operator in C++:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.NoEquivalentToOverloadingFalseOperator, new CommentValue("There is no equivalent to overloading the 'false' operator in C++:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.NoBaseClassDetermined, new CommentValue("No base class can be determined:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.NoCurrentClassDetermined, new CommentValue("No current class can be determined:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.CallsToSameClassConstructor, new CommentValue("Calls to same-class constructors are not converted unless the option to preserve same-class constructor chaining is selected:", CommentValue.ValueCategory.ToDo, true));
			keys.Add(CommentKey.ArgListKeyword, new CommentValue("There is no equivalent to the undocumented C# '__arglist' keyword in C++:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.OptionalParametersNotConvertedToCLI, new CommentValue("C# optional parameters are not converted to C++/CLI:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.CouldNotResolveNamedParameters, new CommentValue("C# to C++ Converter could not resolve the named parameters in the following line:", CommentValue.ValueCategory.ToDo, true));
			keys.Add(CommentKey.NoCallToBaseClassDestructor, new CommentValue("There is no explicit call to the base class destructor in C++:", CommentValue.ValueCategory.Note, false));
			keys.Add(CommentKey.LambdaExpressionsCouldNotBeConverted, new CommentValue("The following lambda expression could not be converted:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.NoFixedBlockEquivalent, new CommentValue("There is no direct C++ equivalent to 'fixed' blocks, but the 'pin_ptr' keyword may be helpful:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.NoExternAlias, new CommentValue("There is no equivalent to 'extern alias' in C++:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.PartialMethods, new CommentValue("C++ does not support 'partial' methods:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.SwitchOnString, new CommentValue("The following 'switch' operated on a string variable and was converted to C++ 'if-else' logic:", CommentValue.ValueCategory.Note, false));
			keys.Add(CommentKey.StackAllocKeyword, new CommentValue("There is no equivalent to 'stackalloc' in C++:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.YieldKeyword, new CommentValue("C++ does not have an equivalent to the C# 'yield' keyword:", CommentValue.ValueCategory.ToDo, false));
			keys.Add(CommentKey.UsingStaticCannotBeConverted, new CommentValue("The C# 'using static' statement  cannot be converted to C++:", CommentValue.ValueCategory.ToDo, false));
		}
	}

}
