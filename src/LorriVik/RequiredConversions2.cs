using System;
using System.Collections.Generic;
using System.Linq;
using CodeIssueType = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using UnconvertedCodeMessage = ConversionNoteOption;
using UnconvertedCodeMessageStyles = CommentKind;

namespace LorriVik
{
    static class RequiredConversions2
    {
        /// <summary>
        /// Entries are written into the caller's dictionary in place and nothing is returned. One
        /// dictionary therefore collects the messages from the helpers and from the list below.
        /// </summary>
        internal static void AddUserConversions(Dictionary<CodeIssueType, UnconvertedCodeMessage> userConversions)
        {
            // Add the conversions that must be completed that are hard-coded:

            CppConversionComments.AddComments(userConversions);
            // The helpers run before the list below. If a helper has already registered an issue
            // type that is added again below, Dictionary.Add throws ArgumentException and the rest
            // of the list is not added.
            CppConversionComments.AddMoreComments(userConversions);
            App_Initialization.Converter_Notifications(userConversions);

            // Add the conversions that must be completed:

            userConversions.Add(CodeIssueType.NoEquivalentToVolatileVariables,
                new UnconvertedCodeMessage("'volatile' has a different meaning in C++:", UnconvertedCodeMessageStyles.ToDo, true));
            // The key picks the message, so changing a text here changes it for every place that
            // reports this issue type.
            userConversions.Add(CodeIssueType.EventCannotBeConvertedToCPlus,
                new UnconvertedCodeMessage("This event cannot be converted to C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.ObjectInitializerHasNoEquivalent,
                new UnconvertedCodeMessage("This type of object initializer has no direct C++ equivalent:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.PragmaWarning,
                new UnconvertedCodeMessage("C++ #pragma warning numbers are different from C# #pragma warning numbers:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.DynamicKeyword,
                new UnconvertedCodeMessage("There is no C++ equivalent to the C# 'dynamic' keyword:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.UsingBlockReplaced,
                new UnconvertedCodeMessage("The following 'using' block is replaced by its C++ equivalent:", UnconvertedCodeMessageStyles.Note, true));
            userConversions.Add(CodeIssueType.LockBlock,
                new UnconvertedCodeMessage("The following 'lock' block is replaced by its C++ equivalent:", UnconvertedCodeMessageStyles.Note, false));
            userConversions.Add(CodeIssueType.DestructorOutsideOfClass,
                new UnconvertedCodeMessage("This method is a C++ destructor, but the class cannot be determined:", UnconvertedCodeMessageStyles.ToDo, false));
            // This is the only entry in this list that uses the Warning kind.
            userConversions.Add(CodeIssueType.ConstructorOutsideOfClass,
                new UnconvertedCodeMessage("The following constructor is declared outside of its associated class:", UnconvertedCodeMessageStyles.Warning, true));
            userConversions.Add(CodeIssueType.NoEquivalentToOverloadingTrueOperator,
                new UnconvertedCodeMessage("There is no equivalent to overloading the 'true' operator in C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NoEquivalentToOverloadingFalseOperator,
                new UnconvertedCodeMessage("There is no equivalent to overloading the 'false' operator in C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NoBaseClassDetermined,
                new UnconvertedCodeMessage("No base class can be determined:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NoCurrentClassDetermined,
                new UnconvertedCodeMessage("No current class can be determined:", UnconvertedCodeMessageStyles.ToDo, false));
            // The text names an option that decides whether same-class constructor calls are
            // converted, but this entry is registered whether or not that option is set.
            userConversions.Add(CodeIssueType.CallsToSameClassConstructor,
                new UnconvertedCodeMessage("Calls to same-class constructors are not converted unless the option to preserve same-class constructor chaining is selected:", UnconvertedCodeMessageStyles.ToDo, true));
            userConversions.Add(CodeIssueType.ArgListKeyword,
                new UnconvertedCodeMessage("There is no equivalent to the undocumented C# '__arglist' keyword in C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.OptionalParametersNotConvertedToCLI,
                new UnconvertedCodeMessage("C# optional parameters are not converted to C++/CLI:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NamedParameters,
                new UnconvertedCodeMessage("C# to C++ Converter does not resolve named parameters in method calls:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NoCallToBaseClassDestructor,
                new UnconvertedCodeMessage("There is no explicit call to the base class destructor in C++:", UnconvertedCodeMessageStyles.Note, false));
            userConversions.Add(CodeIssueType.LambdaExpressionsCouldNotBeConverted,
                new UnconvertedCodeMessage("The following lambda expression could not be converted:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NoFixedBlockEquivalent,
                new UnconvertedCodeMessage("There is no direct C++ equivalent to 'fixed' blocks, but the 'pin_ptr' keyword may be helpful:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.NoExternAlias,
                new UnconvertedCodeMessage("There is no equivalent to 'extern alias' in C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.PartialMethods,
                new UnconvertedCodeMessage("C++ does not support 'partial' methods:", UnconvertedCodeMessageStyles.ToDo, false));
            // Note is used because the text says the switch was rewritten as if-else logic rather
            // than left for the user.
            userConversions.Add(CodeIssueType.SwitchOnString,
                new UnconvertedCodeMessage("The following 'switch' operated on a string variable and was converted to C++ 'if-else' logic:", UnconvertedCodeMessageStyles.Note, false));
            // Locking in general and locking on 'this' are separate keys, so each can carry its
            // own message and comment kind.
            userConversions.Add(CodeIssueType.MultithreadLocking,
                new UnconvertedCodeMessage("Multithread locking is not converted to native C++ unless you choose one of the options on the 'Miscellaneous Options' dialog:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.MultithreadLockingOnThis,
                new UnconvertedCodeMessage("Multithread locking on 'this' is not converted to native C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.StackAllocKeyword,
                new UnconvertedCodeMessage("There is no equivalent to 'stackalloc' in C++:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.YieldKeyword,
                new UnconvertedCodeMessage("C++ does not have an equivalent to the C# 'yield' keyword:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.UsageOfBitwiseOperatorsOnNullableTypes,
                new UnconvertedCodeMessage("C++ does not support usage of the bitwise operators on nullable types:", UnconvertedCodeMessageStyles.ToDo, false));
            userConversions.Add(CodeIssueType.UsingStaticCannotBeConverted,
                new UnconvertedCodeMessage("The C# 'using static' statement  cannot be converted to C++:", UnconvertedCodeMessageStyles.ToDo, false));
            // This entry has the same text as the NoCallToBaseClassDestructor entry. The two
            // differ in their key, in the third argument, and in the extra fourth argument.
            userConversions.Add(CodeIssueType.NoCallToBaseClassDispose,
                new UnconvertedCodeMessage("There is no explicit call to the base class destructor in C++:", UnconvertedCodeMessageStyles.Note, true, false));
            // This entry and the one above are the only calls in this list that use the
            // four-argument constructor, both passing false last. Every earlier Add in this method
            // passes three arguments.
            userConversions.Add(CodeIssueType.NoMultithreading,
                new UnconvertedCodeMessage("There is no built-in support for multithreading in native C++:", UnconvertedCodeMessageStyles.ToDo, true, false));
        }
    }
}
