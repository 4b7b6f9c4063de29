/*
 * Loads a built-in C# sample, converts it, and can show both the input and the result in the main
 * form; it also registers the sample menu entries. LoadSample fetches the source, resets the
 * conversion support state, runs the conversion passes, and then joins the header and
 * implementation text into one string unless single-file output is set.
 */
using System;
using System.Text;
using System.Windows.Forms;

static class SampleLoader
{
	public static void LoadSample(bool showInEditor, Sample sample)
	{
		// Returns at once, doing nothing, when App.Licensed is true.
		if (App.Licensed)
			return;

		string csharp;
		Samples.GetSource(sample, out csharp, AppUI.MainForm.SingleFileOutput);
		ConversionSupport.ResetAll();
		string cp, cpp;

		ConversionPasses.ConvertSource(csharp, true, "", "", !AppUI.MainForm.SingleFileOutput, out cp, out cpp);
		string code;
		// With split output and a non-blank cpp, the result is the .h marker, a blank line, cp,
		// two line breaks, the .cpp marker, a blank line, then cpp; if cpp is blank, cp is used
		// alone.
		if (AppUI.MainForm.SingleFileOutput || cpp.Trim().Length == 0)
			code = cp;
		else
			code = "//.h file code:" + StringFunctions.NewLine + StringFunctions.NewLine + cp + StringFunctions.NewLine + StringFunctions.NewLine + "//.cpp file code:" + StringFunctions.NewLine + StringFunctions.NewLine + cpp;

		// The conversion runs even when showInEditor is false; only the display is skipped.
		if (showInEditor)
		{
			AppUI.MainForm.InputCode = csharp;
			AppUI.MainForm.SetOutputCode(code);
		}
	}
	public static void AddSampleMenuItems()
	{
		AppUI.MainForm.AddSampleMenuItem("Arrays", Sample.Arrays);
		AppUI.MainForm.AddSampleMenuItem("Casting", Sample.Casting);
		AppUI.MainForm.AddSampleMenuItem("Collections", Sample.Collections);
		AppUI.MainForm.AddSampleMenuItem("Conditional Compilation", Sample.ConditionalCompilation);
		AppUI.MainForm.AddSampleMenuItem("Enums", Sample.Enums);
		// In WinForms menu text, a doubled ampersand shows as one literal & rather than marking an
		// access key.
		AppUI.MainForm.AddSampleMenuItem("Events && Delegates", Sample.EventsAndDelegates);
		AppUI.MainForm.AddSampleMenuItem("Generic Classes", Sample.GenericClasses);
		AppUI.MainForm.AddSampleMenuItem("Generic Methods", Sample.GenericMethods);
		AppUI.MainForm.AddSampleMenuItem("Inheritance", Sample.Inheritance);
		AppUI.MainForm.AddSampleMenuItem("Interfaces", Sample.Interfaces);
		AppUI.MainForm.AddSampleMenuItem("Operator Overloading", Sample.OperatorOverloading);
		AppUI.MainForm.AddSampleMenuItem("Properties", Sample.Properties);
		AppUI.MainForm.AddSampleMenuItem("Try-Catch-Finally", Sample.TryCatchFinally);
		AppUI.MainForm.AddSampleMenuItem("Variable Declarations", Sample.VariableDeclarations);
	}
}
