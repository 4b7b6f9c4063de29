/*
 * Fills a caller-supplied dictionary with the fixed text, category and flag for each conversion
 * message ID, so later code can look up what to emit for a given situation by its ID.
 */
using System;
using System.Collections.Generic;

static class Notes
{
    /// <summary>
    /// Registers thirteen entries with Dictionary.Add, which throws ArgumentException on a
    /// duplicate key. This may therefore run only once per dictionary, and the dictionary must not
    /// already hold any of these IDs.
    /// </summary>
    static public void addMessageIDs(Dictionary<MessageID, NoteMessageAndTag> allTheMessages)
    {
        allTheMessages.Add(MessageID.OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType, new NoteMessageAndTag("Operator overloads are only converted if the first parameter type is the same as the enclosing type:", ConvertNoteType.ToDo, false));
        allTheMessages.Add(MessageID.StandardExceptionConstructorHasNoParameters, new NoteMessageAndTag("The std::exception constructor has no parameters:", ConvertNoteType.ToDo, true));
        allTheMessages.Add(MessageID.StandardExceptionConstructorRequiresAnArgument, new NoteMessageAndTag("This exception's constructor requires an argument:", ConvertNoteType.ToDo, true));
        allTheMessages.Add(MessageID.StandardExceptionConstructorRequiresOnlyOneArgument, new NoteMessageAndTag("This exception's constructor requires only one argument:", ConvertNoteType.ToDo, true));
        allTheMessages.Add(MessageID.NoEquivalentToCompareParameterOfSort, new NoteMessageAndTag("The 'Compare' parameter of std::sort produces a boolean value, while the .NET Comparison parameter produces a tri-state result:", ConvertNoteType.ToDo, true));
        allTheMessages.Add(MessageID.NoEquivalentToTheGenericStructConstraint, new NoteMessageAndTag("There is no native C++ template equivalent to the generic 'struct' constraint:", ConvertNoteType.ToDo, true));
        // Texts built from CSharp.NameWithMark or App.ProductName are concatenated when this
        // method runs, so they hold those values as they were at that moment.
        allTheMessages.Add(MessageID.Finalizer, new NoteMessageAndTag("Unlike " + CSharp.NameWithMark + ", there is no automatic call to this finalizer method in native C++:", ConvertNoteType.Warning, false));
        allTheMessages.Add(MessageID.ClassFieldInitialization, new NoteMessageAndTag("Native C++ does not allow initialization of static non-const/integral fields in their declarations:", ConvertNoteType.ToDo, false));
        allTheMessages.Add(MessageID.ArrayConvertedToPointer, new NoteMessageAndTag(App.ProductName + " has converted this array to a pointer. You will need to call 'delete[]' where appropriate:", ConvertNoteType.Warning, true));
        allTheMessages.Add(MessageID.NoEquivalentToFinallyClause, new NoteMessageAndTag("There is no native C++ equivalent to the exception 'finally' clause:", ConvertNoteType.ToDo, false));
        allTheMessages.Add(MessageID.CantUseSharedThisPointerInConstructor, new NoteMessageAndTag("You cannot use 'shared_from_this' in a constructor:", ConvertNoteType.ToDo, false));
        allTheMessages.Add(MessageID.ForwardClassDeclarations, new NoteMessageAndTag("Forward class declarations:", ConvertNoteType.Note, false));
        allTheMessages.Add(MessageID.RectangularVectorInitialization, new NoteMessageAndTag("The following call to the 'RectangularVectors' helper class reproduces the rectangular array initialization that is automatic in " + CSharp.NameWithMark + ":", ConvertNoteType.Note, true));
    }
}
