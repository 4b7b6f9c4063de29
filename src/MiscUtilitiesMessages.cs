/*
 * Registers each message type raised by the miscellaneous conversion code into a shared dictionary
 * keyed by MessageType. Each entry holds the message's lead-in text, its category and a flag.
 */
using System.Collections.Generic;

/**
 * This class registers the conversion messages used by the miscellaneous
 * conversion methods.
 */
static class MiscUtilitiesMessages
{
	/// <summary>
	/// Uses Dictionary.Add, so this throws ArgumentException if any of these types is already in
	/// the dictionary. It must run only once per dictionary.
	/// </summary>
	internal static void AddMessages(Dictionary<MessageType, MessageDefinition> messages)
	{
		// Only this entry passes true as the last argument. Its text is taken from the property
		// below, which can also be read without the dictionary.
		messages.Add(MessageType.AttributeForNativeOutput, new MessageDefinition(AttributeForNativeOutputText, MessageCategory.Note, true));
		messages.Add(MessageType.StringCompareNotConverted, new MessageDefinition("The following .NET 'String.Compare' reference is not converted:", MessageCategory.ToDo, false));
		messages.Add(MessageType.CannotSpecifySeparateIndexerSetLogic, new MessageDefinition("You cannot specify separate 'set' logic for indexers in native C++:", MessageCategory.ToDo, false));
		messages.Add(MessageType.NoEquivalentToConvertClassMethod, new MessageDefinition("There is no native C++ equivalent to this .NET Convert class method:", MessageCategory.ToDo, false));
		messages.Add(MessageType.NoEquivalentToToString, new MessageDefinition("There is no native C++ equivalent to 'ToString':", MessageCategory.ToDo, false));
		messages.Add(MessageType.NoEquivalentToDotNetStringMethod, new MessageDefinition("There is no direct native C++ equivalent to this .NET String method:", MessageCategory.ToDo, false));
		messages.Add(MessageType.NoGarbageCollector, new MessageDefinition("There is no garbage collector in native C++:", MessageCategory.Warning, false));
		messages.Add(MessageType.DllImportConversion, new MessageDefinition("The following .NET DllImport attribute was converted using the Microsoft-specific __declspec(dllimport):", MessageCategory.Note, false));
		messages.Add(MessageType.ArrayUpperBound, new MessageDefinition("Native C++ has no direct way to determine the length or upper bound of a specific dimension of an array:", MessageCategory.ToDo, false));
		messages.Add(MessageType.ArrayLowerBound, new MessageDefinition("Native C++ arrays always have a lower bound of zero:", MessageCategory.ToDo, false));
		messages.Add(MessageType.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType, new MessageDefinition("C++ cast operators must convert from the enclosing type to another type:", MessageCategory.ToDo, false));
		messages.Add(MessageType.NoNativeEquivalentForStringInsertUnlessAssigningToString, new MessageDefinition("There is no native C++ equivalent to the .NET String 'Insert' method unless assigning to the string instance:", MessageCategory.ToDo, false));
		messages.Add(MessageType.NoNativeEquivalentForStringRemoveUnlessAssigningToString, new MessageDefinition("There is no native C++ equivalent to the .NET String 'Remove' method unless assigning to the string instance:", MessageCategory.ToDo, false));
	}

	/// <summary>
	/// Returns the same fixed sentence on every read.
	/// </summary>
	internal static string AttributeForNativeOutputText
	{
		get
		{
			return "The following .NET attribute has no direct equivalent in native C++:";
		}
	}
}
