/*
 * Tracks which C++ helper classes the converted code needs and emits their source, either appended
 * to one output string or written as separate header files. A static dictionary keyed by helper
 * kind holds each helper's file name, fixed text and two flags. IsUsed lasts across files until
 * emitted or reset, while IsUsedInCurrentFile is cleared by ResetCurrentFile at each file
 * boundary. Conversion code calls MarkUsed, then AppendHelperClasses or WriteHelperClassFiles
 * produces the text. Several helpers take their text at emit time from converter settings rather
 * than from the stored Text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CSToCPlusPlus;
using CS_ToCPPConverter;
using HelperClassType = HelperClass;
using TextUtilities = StringFunctions;
using StringExtensions = OrdinalStringExtensions;

internal static class HelperClassRegistry
{
	/// <summary>
	/// Per-helper record; FileName doubles as the "//name:" banner in appended output and as the
	/// header guard seed when written to disk.
	/// </summary>
	private class HelperClassInfo
	{
		internal bool IsUsed;
		internal bool IsUsedInCurrentFile;
		internal string FileName;
		internal string Text;

		internal HelperClassInfo(string fileName, string text)
		{
			FileName = fileName;
			Text = text;
		}
	}

	/// <summary>
	/// Runs before any member is touched, so every method sees the six registered entries without
	/// an explicit setup call.
	/// </summary>
	static HelperClassRegistry()
	{
		helperClasses = new Dictionary<HelperClassType, HelperClassInfo>();
		Initialize();
	}
	private static Dictionary<HelperClassType, HelperClassInfo> helperClasses;

	/// <summary>
	/// Clear comes first so calling this again cannot hit a duplicate-key exception from Add, and
	/// it also drops all used flags. Four entries store empty Text because their text depends on
	/// settings read at emit time.
	/// </summary>
	internal static void Initialize()
	{
		helperClasses.Clear();

		helperClasses.Add(HelperClassType.CSharpToCPlusEventSimulation, new HelperClassInfo(CPlusTargetHelperClasses.EventSimulationClassFileName, CPlusTargetHelperClasses.EventSimulationClassText));
		helperClasses.Add(HelperClassType.StringHelper, new HelperClassInfo(CPlusTargetHelperClasses.StringHelperClassFileName, ""));
		helperClasses.Add(HelperClassType.StringBuilderHelper, new HelperClassInfo(CPlusTargetHelperClasses.StringBuilderHelperClassFileName, ""));
		helperClasses.Add(HelperClassType.FileSystem, new HelperClassInfo(CPlusTargetHelperClasses.FileSystemHelperClassFileName, ""));
		helperClasses.Add(HelperClassType.ExceptionHelper, new HelperClassInfo(CPlusTargetHelperClasses.ExceptionHelperFileName, ""));
		helperClasses.Add(HelperClassType.FloatingPointToIntegerHelper, new HelperClassInfo(CPlusTargetHelperClasses.FloatingPointToIntegerHelperClassFileName, CPlusTargetHelperClasses.FloatingPointToIntegerHelperClassText));
	}

	/// <summary>
	/// Sets both flags at once; a kind not in the dictionary is silently ignored, and IsUsed and
	/// IsUsedInCurrentFile then report false for it.
	/// </summary>
	internal static void MarkUsed(HelperClassType helperClass)
	{
		if (helperClasses.ContainsKey(helperClass))
		{
			helperClasses[helperClass].IsUsed = true;
			helperClasses[helperClass].IsUsedInCurrentFile = true;
		}
	}

	internal static bool IsUsed(HelperClassType helperClass)
	{
		return helperClasses.ContainsKey(helperClass) && helperClasses[helperClass].IsUsed;
	}

	internal static bool IsUsedInCurrentFile(HelperClassType helperClass)
	{
		return helperClasses.ContainsKey(helperClass) && helperClasses[helperClass].IsUsedInCurrentFile;
	}

	/// <summary>
	/// Clears both flags for every helper, unlike ResetCurrentFile, which leaves IsUsed intact so
	/// helpers needed by earlier files are still emitted.
	/// </summary>
	internal static void ResetAll()
	{
		foreach (HelperClassType key in helperClasses.Keys)
		{
			helperClasses[key].IsUsed = false;
			helperClasses[key].IsUsedInCurrentFile = false;
		}
	}

	internal static void ResetCurrentFile()
	{
		foreach (HelperClassType key in helperClasses.Keys)
			helperClasses[key].IsUsedInCurrentFile = false;
	}

	/// <summary>
	/// Appends, in dictionary enumeration order, two newlines, a "//FileName:" banner, two newlines
	/// and the helper text for each used helper. If FileSystemLibrary is neither Boost nor Std,
	/// nothing is appended for the file-system helper, but its flag is still cleared below.
	/// </summary>
	internal static void AppendHelperClasses(ref string output)
	{
		foreach (HelperClassType key in helperClasses.Keys)
		{
			if (helperClasses[key].IsUsed)
			{
				if (key == HelperClassType.StringHelper)
					output += TextUtilities.NewLine + TextUtilities.NewLine + "//" + CPlusTargetHelperClasses.StringHelperClassFileName + ":" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.StringHelperClassText(ConverterSettings.UseWStringForNative);
				else if (key == HelperClassType.StringBuilderHelper)
					output += TextUtilities.NewLine + TextUtilities.NewLine + "//" + CPlusTargetHelperClasses.StringBuilderHelperClassFileName + ":" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.StringBuilderHelperClassText(ConverterSettings.UseWStringForNative);
				else if (key == HelperClassType.ExceptionHelper)
					output += TextUtilities.NewLine + TextUtilities.NewLine + "//" + CPlusTargetHelperClasses.ExceptionHelperFileName + ":" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.ExceptionHelperText;
				else if (key == HelperClassType.FileSystem)
				{
					if (ConverterSettings.FileSystemLibrary == FileSystemOption.BoostFileSystem)
						output += TextUtilities.NewLine + TextUtilities.NewLine + "//" + CPlusTargetHelperClasses.FileSystemHelperClassFileName + ":" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.FileSystemBoostOptionHelperClassText(ConverterSettings.UseWStringForNative);
					else if (ConverterSettings.FileSystemLibrary == FileSystemOption.StdFileSystem)
						output += TextUtilities.NewLine + TextUtilities.NewLine + "//" + CPlusTargetHelperClasses.FileSystemHelperClassFileName + ":" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.FileSystemStdOptionHelperClassText(ConverterSettings.UseWStringForNative);
				}
				else
					output += TextUtilities.NewLine + TextUtilities.NewLine + "//" + helperClasses[key].FileName + ":" + TextUtilities.NewLine + TextUtilities.NewLine + helperClasses[key].Text;

				// Runs over the whole output string, including text present before this call, once
				// per appended helper.
				if (ConverterSettings.UseUnixLineEndings)
					TextUtilities.ReplaceWord(ref output, "\r\n", "\n", true, false, true);

				// Clearing IsUsed means a second call appends nothing until MarkUsed is called
				// again, and AnyUsed turns false; IsUsedInCurrentFile is left unchanged.
				helperClasses[key].IsUsed = false;
			}
		}
	}

	/// <summary>
	/// Writes one header per used helper into the folder. Unlike AppendHelperClasses it leaves the
	/// IsUsed flags set, so repeated calls rewrite the same files.
	/// </summary>
	internal static void WriteHelperClassFiles(string folder)
	{
		// Only one kind of trailing separator is stripped, so "out\\" becomes "out" and the join
		// below yields "out" + separator + name instead of a doubled separator.
		if (StringExtensions.EndsWithChar(folder, '\\'))
			folder = folder.TrimEnd('\\');
		else if (StringExtensions.EndsWithChar(folder, '/'))
			folder = folder.TrimEnd('/');

		foreach (HelperClassType key in helperClasses.Keys)
		{
			if (helperClasses[key].IsUsed)
			{
				string filename = folder + global::System.IO.Path.DirectorySeparatorChar + helperClasses[key].FileName;

				string content;
				if (ConverterSettings.IncludeGuardUsePragmaOnce)
				{
					if (key == HelperClassType.StringHelper)
					{
						content = "#pragma once" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.StringHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine;
					}
					else if (key == HelperClassType.StringBuilderHelper)
					{
						content = "#pragma once" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.StringBuilderHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine;
					}
					else if (key == HelperClassType.ExceptionHelper)
					{
						content = "#pragma once" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.ExceptionHelperText + TextUtilities.NewLine;
					}
					else if (key == HelperClassType.FileSystem)
					{
						if (ConverterSettings.FileSystemLibrary == FileSystemOption.BoostFileSystem)
							content = "#pragma once" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.FileSystemBoostOptionHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine;
						else
							content = "#pragma once" + TextUtilities.NewLine + TextUtilities.NewLine + CPlusTargetHelperClasses.FileSystemStdOptionHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine;
					}
					else
						content = "#pragma once" + TextUtilities.NewLine + TextUtilities.NewLine + helperClasses[key].Text + TextUtilities.NewLine;
				}
				else
				{
					if (key == HelperClassType.StringHelper)
						content = CppConversionHelper.AddHeaderGuard(CPlusTargetHelperClasses.StringHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine, CPlusTargetHelperClasses.StringHelperClassFileName);
					else if (key == HelperClassType.StringBuilderHelper)
						content = CppConversionHelper.AddHeaderGuard(CPlusTargetHelperClasses.StringBuilderHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine, CPlusTargetHelperClasses.StringBuilderHelperClassFileName);
					else if (key == HelperClassType.ExceptionHelper)
						content = CppConversionHelper.AddHeaderGuard(CPlusTargetHelperClasses.ExceptionHelperText + TextUtilities.NewLine, CPlusTargetHelperClasses.ExceptionHelperFileName);
					else if (key == HelperClassType.FileSystem)
					{
						if (ConverterSettings.FileSystemLibrary == FileSystemOption.BoostFileSystem)
							content = CppConversionHelper.AddHeaderGuard(CPlusTargetHelperClasses.FileSystemBoostOptionHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine, CPlusTargetHelperClasses.FileSystemHelperClassFileName);
						else
							content = CppConversionHelper.AddHeaderGuard(CPlusTargetHelperClasses.FileSystemStdOptionHelperClassText(ConverterSettings.UseWStringForNative) + TextUtilities.NewLine, CPlusTargetHelperClasses.FileSystemHelperClassFileName);
					}
					else
						content = CppConversionHelper.AddHeaderGuard(helperClasses[key].Text + TextUtilities.NewLine, helperClasses[key].FileName);
				}

				// Conversion happens after the guard is added, so the guard lines get Unix endings
				// too.
				if (ConverterSettings.UseUnixLineEndings)
					TextUtilities.ReplaceWord(ref content, "\r\n", "\n", true, false, true);

				// The byte order mark is written only when OptionsManager.IncludeUTF8BOM is
				// set.
				FileHelper.WriteFile(filename, content, new System.Text.UTF8Encoding(OptionsManager.IncludeUTF8BOM));
			}
		}
	}

	/// <summary>
	/// True while at least one helper is marked used; after AppendHelperClasses has run it is false
	/// until MarkUsed is called again.
	/// </summary>
	internal static bool AnyUsed
	{
		get
		{
			foreach (HelperClassType key in helperClasses.Keys)
			{
				if (helperClasses[key].IsUsed)
					return true;
			}
			return false;
		}
	}
}
