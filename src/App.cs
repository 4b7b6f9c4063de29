/// <summary>
/// The state of the conversion that is running.
/// </summary>
internal static partial class App
{
	/// <summary>
	/// Set when the user asks to stop the running conversion (the Cancel button, or Ctrl+C in
	/// console mode); the conversion loops check it and the drivers clear it when they end.
	/// </summary>
	internal static bool CancelRequested;

	/// <summary>
	/// The product name shown in messages and notes (the assembly's product name).
	/// </summary>
	internal static string ProductName
	{
		get
		{
			return System.Windows.Forms.Application.ProductName;
		}
	}

	/// <summary>
	/// The name of the language converted to ("C++"), used in the notes that say it has no
	/// equivalent of a C# feature.
	/// </summary>
	internal static string ToName
	{
		get
		{
			return CSharpSource.TargetLanguageName;
		}
	}

	/// <summary>
	/// The name of the language converted from ("C#").
	/// </summary>
	internal static string SourceLanguageName
	{
		get
		{
			return CSharpSource.SourceLanguageName;
		}
	}
}
