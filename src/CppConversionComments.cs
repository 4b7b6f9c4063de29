/*
 * Registers the message text, category and flags for a set of C++ conversion warnings in a
 * dictionary supplied by the caller, keyed by CodeCommentWarning. AddComments adds its entries
 * directly, and some of their texts are built at call time from App.SourceLanguageName,
 * App.ProductName or Application.ProductName. Fill hands the same dictionary to
 * LorriVik.RequiredConversions2.AddUserConversions and adds nothing itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

using System.Windows.Forms;
using CSharpToVBConverter.Entity.Enums;
using CommentCategory = CommentKind;
using CommentDefinition = ConversionNoteOption;

    static partial class CppConversionComments
    {
        internal static void AddComments(Dictionary<CodeCommentWarning, CommentDefinition> comments)
        {
            comments.Add(CodeCommentWarning.OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType, new CommentDefinition("Operator overloads are only converted if the first parameter type is the same as the enclosing type:", CommentCategory.ToDo, false));
            comments.Add(CodeCommentWarning.StandardExceptionConstructorHasNoParameters, new CommentDefinition("The std::exception constructor has no parameters:", CommentCategory.ToDo, true));
            comments.Add(CodeCommentWarning.StandardExceptionConstructorRequiresAnArgument, new CommentDefinition("This exception's constructor requires an argument:", CommentCategory.ToDo, true));
            comments.Add(CodeCommentWarning.StandardExceptionConstructorRequiresOnlyOneArgument, new CommentDefinition("This exception's constructor requires only one argument:", CommentCategory.ToDo, true));
            comments.Add(CodeCommentWarning.NoEquivalentToCompareParameterOfSort, new CommentDefinition("The 'Compare' parameter of std::sort produces a boolean value, while the .NET Comparison parameter produces a tri-state result:", CommentCategory.ToDo, true));
            comments.Add(CodeCommentWarning.NoEquivalentToTheGenericStructConstraint, new CommentDefinition("There is no native C++ template equivalent to the generic 'struct' constraint:", CommentCategory.ToDo, true));
            // The source language and product names are read when this method runs, so these texts
            // reflect whatever App holds at that moment rather than when the dictionary is later
            // read.
            comments.Add(CodeCommentWarning.Finalizer, new CommentDefinition("Unlike " + App.SourceLanguageName + ", there is no automatic call to this finalizer method in native C++:", CommentCategory.Warning, false));
            comments.Add(CodeCommentWarning.ClassFieldInitialization, new CommentDefinition("Native C++ does not allow initialization of static non-const/integral fields in their declarations - choose the conversion option for separate .h and .cpp files:", CommentCategory.ToDo, false));
            comments.Add(CodeCommentWarning.ArrayConvertedToPointer, new CommentDefinition(App.ProductName + " has converted this array to a pointer. You will need to call 'delete[]' where appropriate:", CommentCategory.Warning, true));
            comments.Add(CodeCommentWarning.NoEquivalentToFinallyClause, new CommentDefinition("There is no native C++ equivalent to the exception 'finally' clause:", CommentCategory.ToDo, false));
            comments.Add(CodeCommentWarning.CantUseSharedThisPointerInConstructor, new CommentDefinition("You cannot use 'shared_from_this' in a constructor:", CommentCategory.ToDo, false));
            comments.Add(CodeCommentWarning.ForwardClassDeclarations, new CommentDefinition("Forward class declarations:", CommentCategory.Note, false));
            comments.Add(CodeCommentWarning.RectangularVectorInitialization, new CommentDefinition("The following call to the 'RectangularVectors' helper class reproduces the rectangular array initialization that is automatic in " + App.SourceLanguageName + ":", CommentCategory.Note, true));
            // Notes on nullable values as operands, added when the 'Note nullable operations' option is
            // on.
            comments.Add(CodeCommentWarning.ArithmeticOperationInvolvingNullableTypeInstances, new CommentDefinition("C++ does not support usage of the arithmetic operators on nullable types:", CommentCategory.ToDo, true));
            // Nullable comparisons have separate keys for C++/CLI and native targets, each with
            // its own wording; nothing in this method chooses between them.
            comments.Add(CodeCommentWarning.ComparisonInvolvingNullableTypeInstancesCLITarget, new CommentDefinition("C++/CLI does not support comparisons involving nullable type instances:", CommentCategory.ToDo, true));
            comments.Add(CodeCommentWarning.ComparisonInvolvingNullableTypeInstancesNativeTarget, new CommentDefinition("Comparisons involving C++ optional values do not follow the rules of C# comparisons involving nullable type instances:", CommentCategory.ToDo, true));
            comments.Add(CodeCommentWarning.StaticConstructor, new CommentDefinition("Static constructors are not allowed in native C++:", CommentCategory.ToDo, false));
            // The wording holds no ellipsis: an ellipsis in a note is a slot for extra text.
            comments.Add(CodeCommentWarning.VarArgs, new CommentDefinition("The C# 'params' parameter is converted to a C-style variable argument list, whose arguments are not received as an array:", CommentCategory.ToDo, true));
            // This entry passes a fifth argument, so it uses a different CommentDefinition
            // constructor from the others. Its text starts with Application.ProductName, the
            // Windows Forms product name, and its three literals join into one sentence.
            comments.Add(CodeCommentWarning.MemoryAllocationDelete, new CommentDefinition(Application.ProductName + " converted the original 'null' assignment to a call " + "to 'delete', but you should review memory allocation of all " + "pointer variables in the converted code:", CommentCategory.Warning, true, false));
        }

        /// <summary>
        /// Fills the notes table of ConverterWarningsNotes with every registered message:
        /// RequiredConversions2 adds this half, the half in CppConversionComments.2.cs, the
        /// App_Initialization entries and its own.
        /// </summary>
        internal static void Fill(Dictionary<CodeCommentWarning, CommentDefinition> comments)
        {
            // Fill does not call AddComments; which entries end up in the dictionary depends on
            // AddUserConversions.
            LorriVik.RequiredConversions2.AddUserConversions(comments);
        }
    }
