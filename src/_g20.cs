/*
 * Holds application-wide state: runtime details, the display DPI category, console mode, the
 * latest-version lookup, Free Edition line limits and the registration code. The static
 * constructor decodes the limits, detects the framework and removes a desktop shortcut. At
 * startup, _g44 reads or asks for a registration code, validates it through ValidateRegCode and
 * keeps the registration date in the user settings. _g46 compares that date with the current time
 * to decide whether _g47 shows the update dialog through _g45. The checks _g38, _g40 and _g42
 * apply the line limits only when _g22 is REGULAR_VERSION.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using CS_ToCPPConverter;
using DpiSetting = CSharpToVBConverter.Entity.Enums.DpiSetting;
using Language;
using frmMain = cs2cpp.frmMain;

internal static class _g20
{
	private const string RegDateKey = "Build Date on Reg Code Entry";
	private const string RegCodeKey = "Standard Reg Code";
	internal static bool _g21;
	private static string regCode;
	private static string regName;
	/// <summary>
	/// DateTime ticks used as the registration date when a code is accepted or no date was stored.
	/// If this is zero, _g44 replaces it with the current time.
	/// </summary>
	private static long buildTicks;
	/// <summary>
	/// Ticks of the registration date. While this is zero or less, _g46 never reports that an
	/// update is due.
	/// </summary>
	private static long registrationTicks;
	/// <summary>
	/// Edition marker. REGULAR_VERSION turns on the line limits and the "(Free Edition)" title.
	/// </summary>
	internal static _g2 _g22;
	private const int ExpectedSnippetLineLimit = 100;
	/// <summary>
	/// Decoded in the static constructor and compared with ExpectedSnippetLineLimit by _g38. A
	/// mismatch blocks conversion and shows the registration notice instead.
	/// </summary>
	private static readonly int snippetLineLimit;
	private const int ExpectedFolderLineLimit = 1000;
	private static readonly int folderLineLimit;
	/// <summary>
	/// True when the source/target pair is C# to C++ or C++ to C#.
	/// </summary>
	private static readonly bool convertsCSharp;
	private static DpiSetting dpiCategory;
	private static bool consoleMode;
	private const string NotAvailable = "<not available>";
	private static string currentVersionText;
	private static string latestVersionText;
	private static readonly string frameworkDirectory;
	private static readonly string clrVersion;
	private static readonly bool framework4Installed;
	private static Form mainForm;
	static _g20()
	{
		_g21 = false;
		regCode = "";
		regName = "";
		buildTicks = 635351850885849980L;
		dpiCategory = DpiSetting.DPIRegular;
		consoleMode = false;
		currentVersionText = "";
		latestVersionText = "";
		frameworkDirectory = "";
		// Both limits come from encoded text rather than from the constants, and the limit checks
		// compare the two.
		snippetLineLimit = Int32.Parse (CommonUtilities.EncodeDigits (CommonUtilities.DecodeKey ("goezWzaotioD")));
		folderLineLimit = Int32.Parse (CommonUtilities.EncodeDigits (CommonUtilities.DecodeKey ("moeznztzaociop")));
		clrVersion = System.Environment.Version.ToString ();
		// _g33 reads clrVersion, so clrVersion must be assigned before this line.
		if (_g33)
			framework4Installed = true;
		else
			framework4Installed = false;
		frameworkDirectory = "";
		try
		{
			AppDomain domain = AppDomain.CurrentDomain;
			Assembly[] assemblies = domain.GetAssemblies ();
			foreach (Assembly assembly in assemblies)
			{
				// The framework directory is found from where mscorlib.dll was loaded, with the
				// file name cut off the end.
				if (OrdinalStringExtensions.EndsWithOrdinal (assembly.Location, "mscorlib.dll"))
				{
					frameworkDirectory = assembly.Location.Substring (0, assembly.Location.Length - ("mscorlib.dll").Length);
					if (_g33)
						break;
					// On an older runtime, framework 4 still counts as installed if this mscorlib
					// reports version 4. Failing that, it counts if a sibling folder whose name
					// starts with "v4" exists. For example, a folder ending in v2.0.50727 has its
					// parent searched, and a v4.0.30319 folder found there sets the flag.
					if (assembly.FullName.Contains ("Version=4."))
					{
						framework4Installed = true;
						break;
					}
					DirectoryInfo parent;
					parent = Directory.GetParent (frameworkDirectory.TrimEnd ('\\'));
					foreach (DirectoryInfo directory in parent.GetDirectories ())
					{
						if (OrdinalStringExtensions.StartsWithOrdinal (directory.Name, "v4"))
							framework4Installed = true;
					}
					break;
				}
			}
		}
		catch
		{
		}

		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode && CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
            convertsCSharp = true;
		else if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode && CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
            convertsCSharp = true;
		else
            convertsCSharp = false;

		_g23 ();
	}

	/// <summary>
	/// Deletes a desktop shortcut named after the product with a .url extension, if present. Errors
	/// from finding the desktop or deleting the file are ignored.
	/// </summary>
	internal static void _g23 ()
	{
		try
		{
			string desktop = System.Environment.GetFolderPath (System.Environment.SpecialFolder.DesktopDirectory);
			if (desktop != null && desktop.Length > 0)
			{
				string shortcut = desktop + @"\" + Application.ProductName + ".url";
				if (File.Exists (shortcut))
				{
					try
					{
						File.Delete (shortcut);
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
	}

	internal static DpiSetting _g24 { get { return dpiCategory; } }

	/// <summary>
	/// Sorts the form's horizontal DPI into three bands: 96 is regular, 120 is large and 144 is
	/// extra large. Until this runs, the category stays regular.
	/// </summary>
	internal static void _g25 (frmMain form)
	{
		using (Graphics graphics = form.CreateGraphics ())
		{
			float dpiX = graphics.DpiX;
			if (dpiX <= 110)
				dpiCategory = DpiSetting.DPIRegular;
			else if (dpiX <= 130)
				dpiCategory = DpiSetting.DPILarge;
			else
				dpiCategory = DpiSetting.DPIExtraLarge;
		}
	}

	internal static bool _g26
	{
		get
		{
			return consoleMode;
		}
		set
		{
			consoleMode = value;
			// Attaching the parent console lets _g28 write its messages to the console that
			// started the program.
			if (consoleMode)
				CommonUtilities.AttachParentConsole ();
		}
	}

	/// <summary>
	/// The replacement tables are loaded before the log is shown.
	/// </summary>
	internal static void _g27 (frmMain form)
	{
		StringReplacements.Load ();
		LorriVik.TypeReplacementDictionary.InitializeDictionary ();
		MemberReplacements.LoadFromSettings ();

		TypeOverrides.Load ();

		form.ShowLog ();
	}

	/// <summary>
	/// The message box uses the form stored through _g36 as its owner.
	/// </summary>
	internal static void _g28 (string message)
	{
		if (consoleMode)
			Console.WriteLine (message);
		else
			MessageBox.Show (_g36, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
	}

	internal static string _g29
	{
		get
		{
			if (currentVersionText.Length == 0)
				return NotAvailable;
			return currentVersionText;
		}
		set
		{
			currentVersionText = value;
		}
	}

	internal static string _g30
	{
		// The lookup is repeated on every read while the value is empty or "<not available>". Each
		// read made while offline can therefore block for two download attempts.
		get
		{
			if (latestVersionText.Length == 0 || latestVersionText == NotAvailable)
				FetchLatestVersion ();
			if (latestVersionText.Length == 0)
				latestVersionText = NotAvailable;
			return latestVersionText;
		}
	}

	/// <summary>
	/// Tries to download the support page twice, two seconds apart. If both attempts fail, it
	/// returns with latestVersionText unchanged, and the finally block still removes the wait
	/// cursor.
	/// </summary>
	private static void FetchLatestVersion ()
	{
		WaitCursor.Add ();
		try
		{
			string page = "";
			using (WebClient client = new WebClient ())
			{
				// A null proxy makes the WebClient connect directly.
				client.Proxy = null;
				try
				{
					page = client.DownloadString (VendorSite + "/Support.html");
				}
				catch
				{
					System.Threading.Thread.Sleep (2000);
					try
					{
						page = client.DownloadString (VendorSite + "/Support.html");
					}
					catch
					{
						return;
					}
				}
			}

			int start = CommonUtilities.GetLatestBuildIndex (page, Application.ProductName);
			if (start > -1)
			{
				// The version text runs from the index found for the product name up to the next
				// '.'. It is shown as a long date if it parses as one, and as the raw text
				// otherwise.
				int end = OrdinalStringExtensions.IndexOfChar (page, '.', start);
				if (end > -1)
				{
					string text = page.Substring (start, end - start);
					try
					{
						latestVersionText = DateTime.Parse (text).ToLongDateString ();
					}
					catch
					{
						latestVersionText = text;
					}
				}
			}
		}
		catch
		{
		}
		finally
		{
			WaitCursor.Remove ();
		}
	}

	internal static string _g31 { get { return frameworkDirectory; } }

	internal static string _g32 { get { return clrVersion; } }

	/// <summary>
	/// True when the runtime version string begins with "4".
	/// </summary>
	internal static bool _g33 { get { return OrdinalStringExtensions.StartsWithOrdinal (clrVersion, "4"); } }

	internal static bool _g34 { get { return true; } }

	internal static bool _g35 { get { return framework4Installed; } }

	internal static Form _g36
	{
		get
		{
			return mainForm;
		}
		// Assigning the main form also sets its title, adding "(Free Edition)" for
		// REGULAR_VERSION.
		set
		{
			mainForm = value;
			if (_g22 == _g2.REGULAR_VERSION)
				mainForm.Text = Application.ProductName + " (Free Edition)";
			else
				mainForm.Text = Application.ProductName;
		}
	}

	internal static bool _g37 { get { return convertsCSharp; } }

	/// <summary>
	/// Counts the lines that are not blank and do not start with "//" after leading whitespace, and
	/// fails as soon as the count passes the limit. With a limit of 100, 100 code lines plus any
	/// number of comment lines pass, but the 101st code line fails. A null list passes once the
	/// limit check succeeds.
	/// </summary>
	internal static bool _g38 (List<string> lines)
	{
		if (_g22 == _g2.REGULAR_VERSION)
		{
			if (snippetLineLimit != ExpectedSnippetLineLimit)
			{
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.RegistrationNotice);
				return false;
			}
			if (lines == null)
				return true;

			int count = 0;
			for (int i = 0; i < lines.Count; i++)
			{
				if (lines [i].Trim ().Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal (lines [i].TrimStart (), "//"))
				{
					count++;
					if (count > snippetLineLimit)
					{
						new _g917 ("The Free Edition of " + Application.ProductName + " doesn't allow conversion of snippets with more than " + snippetLineLimit + " lines at a time.");
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Checks a line count the caller has already computed against the folder limit.
	/// </summary>
	internal static bool _g40 (int lineCount, int fileCount)
	{
		if (_g22 == _g2.REGULAR_VERSION)
		{
			if (folderLineLimit != ExpectedFolderLineLimit)
			{
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.RegistrationNotice);
				return false;
			}
			if (lineCount > folderLineLimit)
			{
				new _g917 ("The Free Edition of " + Application.ProductName + " doesn't allow folder conversion of more than " + folderLineLimit + " lines in source code files.");
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Reads every file and counts qualifying lines across all of them together. kind only chooses
	/// the wording of the message.
	/// </summary>
	internal static bool _g42 (List<string> files, _g41 kind)
	{
		if (_g22 == _g2.REGULAR_VERSION)
		{
			if (folderLineLimit != ExpectedFolderLineLimit)
			{
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.RegistrationNotice);
				return false;
			}

			int count = 0;
			for (int fileIndex = 0; fileIndex < files.Count; fileIndex++)
			{
				string content;
				FileHelper.ReadFile (files [fileIndex], out content);
				string [] lines = StringFunctions.SplitLines (content);
				for (int i = 0; i < lines.Length; i++)
				{
					if (lines [i].Trim ().Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal (lines [i].TrimStart (), "//"))
					{
						count++;
						if (count > folderLineLimit)
						{
							string kindText;
							if (kind == _g20._g41.Folders)
								kindText = "folders";
							else if (kind == _g20._g41.Projects)
								kindText = "projects";
							else if (kind == _g20._g41.ProjectsOrFolders)
								kindText = "projects or folders";
							else
								kindText = "";
							new _g917 ("The Free Edition of " + Application.ProductName + " doesn't allow conversion of " + kindText + " with more than " + folderLineLimit + " lines.");
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	internal static string _g43 { get { return regCode; } }

	/// <summary>
	/// A stored code is read only if the settings file existed at startup; otherwise the code
	/// dialog is shown. Cancelling that dialog returns false. Entered text is split into code and
	/// name, and only a newly entered code is checked with InitializeFlags and saved.
	/// </summary>
	internal static bool _g44 ()
	{
		if (DorbevoSettings.SettingsFileFoundOnStartup)
			regCode = DorbevoSettings.GetUserValue (RegCodeKey, "missing");
		else
			regCode = "missing";
		bool newEntry = false;
		if (regCode == "missing")
		{
			string enteredText;
			bool entered;
			new frmRegCode (false, out entered, out enteredText).Dispose();
			if (entered)
			{
				CommonUtilities.SplitQualifiedName (enteredText, out regCode, out regName);
				newEntry = true;
			}
			else
				return false;
		}

		if (buildTicks == 0)
			buildTicks = DateTime.Now.Ticks;

		bool codeExpired;
		bool codeRejected;
		// An expired code, a rejected code and a failed format check each produce their own
		// message.
		if (!ValidateRegCode (newEntry, out codeExpired, out codeRejected))
		{
			if (codeExpired)
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.NoConnection + ". " + ConverterWarningsNotes.X86Only + " for a new registration code. " + ConverterWarningsNotes.NoDotNetConverter + ConverterWarningsNotes.EllipsisWillBeSeen);
			else if (codeRejected)
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.UnableToVerifyNoInternet + ". " + ConverterWarningsNotes.X86Only + ". " + ConverterWarningsNotes.NoDotNetConverter + ConverterWarningsNotes.EllipsisWillBeSeen);
			else
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.UnableToVerify + ". " + ConverterWarningsNotes.X86Only + ". " + ConverterWarningsNotes.NoDotNetConverter + ConverterWarningsNotes.EllipsisWillBeSeen);
			return false;
		}
		// An existing code that passes needs its stored registration date for _g46.
		if (!newEntry)
			LoadRegistrationDate ();
		return true;
	}

	/// <summary>
	/// Every code must pass IsValidRegistrationKey. A new entry must also come back from
	/// InitializeFlags neither expired nor rejected. It then becomes registered at buildTicks, and
	/// both the code and the date are saved. When the format check fails, both flags stay false.
	/// </summary>
	[System.Diagnostics.DebuggerHidden]
	private static bool ValidateRegCode (bool newEntry,
				out bool codeExpired, out bool codeRejected)
	{
		codeExpired = false;
		codeRejected = false;
		if (CommonUtilities.IsValidRegistrationKey (regCode))
		{
			if (newEntry)
			{
				CommonUtilities.InitializeFlags (regCode, regName, out codeExpired, out codeRejected);
				if (codeExpired || codeRejected)
					return false;
				registrationTicks = buildTicks;
				DorbevoSettings.SetUserValue (RegCodeKey, regCode);
				DorbevoSettings.SetUserValue (RegDateKey, registrationTicks.ToString ());
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A missing or zero stored date is replaced by buildTicks and saved, so later runs read the
	/// same date.
	/// </summary>
	private static void LoadRegistrationDate ()
	{
		if (DorbevoSettings.SettingsFileFoundOnStartup)
			registrationTicks = Dorbevo.NumericConverter.ParseLong (DorbevoSettings.GetUserValue (RegDateKey, "0"));
		else
			registrationTicks = 0;

		if (registrationTicks == 0)
		{
			registrationTicks = buildTicks;
			DorbevoSettings.SetUserValue (RegDateKey, registrationTicks.ToString ());
		}
	}

	/// <summary>
	/// Chooses the update and order pages for the known product names and moves them onto
	/// VendorSite. Any other product name returns without showing a dialog.
	/// </summary>
	internal static void _g45 (bool automatic)
	{
		string updateUrl;
		string upgradeUrl;
		switch (Application.ProductName)
		{
			case "C++ to VB Converter":
				updateUrl = "http://www.vendor.example/Updates/CPlus_to_VB_Converter_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_CPlus_to_VB_Converter.htm";
				break;
			case "C++ to C# Converter":
				updateUrl = "http://www.vendor.example/Updates/CPlus_to_CSharp_Converter_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_CPlus_to_CSharp_Converter.htm";
				break;
			case "C++ to Java Converter":
				updateUrl = "http://www.vendor.example/Updates/CPlus_to_Java_Converter_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_CPlus_to_Java_Converter.htm";
				break;
			case "C# to C++ Converter":
				updateUrl = "http://www.vendor.example/Updates/CSharp_to_CPlus_Converter_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_CSharp_to_CPlus_Converter.htm";
				break;
			case "VB to C++ Converter":
				updateUrl = "http://www.vendor.example/Updates/VB_to_CPlus_Converter_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_VB_to_CPlus_Converter.htm";
				break;
			case "Java to C++ Converter":
				updateUrl = "http://www.vendor.example/Updates/Java_to_CPlus_Converter_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_Java_to_CPlus_Converter.htm";
				break;
			case "Java to C# Converter":
				updateUrl = "http://www.vendor.example/Updates/Java_to_CSharp_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_Java_to_CSharp_Converter.htm";
				break;
			case "Java to VB Converter":
				updateUrl = "http://www.vendor.example/Updates/Java_to_VB_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_Java_to_VB_Converter.htm";
				break;
			case "C# to Java Converter":
				updateUrl = "http://www.vendor.example/Updates/CSharp_to_Java_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_CSharp_to_Java_Converter.htm";
				break;
			case "VB to Java Converter":
				updateUrl = "http://www.vendor.example/Updates/VB_to_Java_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_VB_to_Java_Converter.htm";
				break;
			case "Instant C#":
				updateUrl = "http://www.vendor.example/Updates/Instant_CSharp_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_Instant_CSharp.htm";
				break;
			case "Instant VB":
				updateUrl = "http://www.vendor.example/Updates/Instant_VB_Update.htm";
				upgradeUrl = "http://www.vendor.example/Order/Order_Upgrade_Instant_VB.htm";
				break;
			default:
				return;
		}

		new frmUpdateAndUpgrade (mainForm, Application.ProductName, _g46, regCode, VendorAddress(updateUrl), VendorAddress(upgradeUrl), automatic).Dispose();
	}

	/// <summary>
	/// Due only in window mode, outside REGULAR_VERSION and with a registration date set. An update
	/// is due once more than one calendar year plus seven days have passed since registration. Both
	/// lengths are measured forward from now, so a leap day in the coming year adds a day.
	/// </summary>
	internal static bool _g46
	{
		get
		{
			if (!consoleMode && _g22 != _g2.REGULAR_VERSION && registrationTicks > 0)
			{
				long now;
				long oneYear;
				long oneWeek;
				now = DateTime.Now.Ticks;
				oneYear = DateTime.Now.AddYears (1).Ticks - now;
				oneWeek = DateTime.Now.AddDays (7).Ticks - now;
				return now > registrationTicks + oneYear + oneWeek;
			}
			return false;
		}
	}

	/// <summary>
	/// The automatic update notice is skipped when the options ask to bypass notifications.
	/// </summary>
	internal static void _g47 ()
	{
		if (_g46 && !OptionsManager.BypassNotification)
			_g45 (true);
	}

	/// <summary>
	/// Validates the given code as a new entry, so on success the code and registration date are
	/// saved. On failure the previous code is put back, and the message matches _g44's.
	/// </summary>
	internal static void _g48 (string code, string name, bool showUpdate)
	{
		string previousCode = regCode;
		regCode = code;
		regName = name;
		bool codeExpired;
		bool codeRejected;
		if (ValidateRegCode (true, out codeExpired, out codeRejected))
		{
			if (showUpdate)
				_g45 (false);
		}
		else
		{
			regCode = previousCode;
			if (codeExpired)
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.NoConnection + ". " + ConverterWarningsNotes.X86Only + " for a new registration code. " + ConverterWarningsNotes.NoDotNetConverter + ConverterWarningsNotes.EllipsisWillBeSeen);
			else if (codeRejected)
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.UnableToVerifyNoInternet + ". " + ConverterWarningsNotes.X86Only + ". " + ConverterWarningsNotes.NoDotNetConverter + ConverterWarningsNotes.EllipsisWillBeSeen);
			else
				ConverterWarningsNotes.ShowErrorMessage (ConverterWarningsNotes.UnableToVerify + ". " + ConverterWarningsNotes.X86Only + ". " + ConverterWarningsNotes.NoDotNetConverter + ConverterWarningsNotes.EllipsisWillBeSeen);
		}
	}

	/// <summary>
	/// Used only to word the _g42 message.
	/// </summary>
	internal enum _g41 : int { Projects = 0, Folders = 1, ProjectsOrFolders = 2 }

	/// <summary>
	/// The vendor's web site, from the user settings ("Vendor site"); unless it is set there it
	/// points at this machine. The support page and the update and order pages are read from it.
	/// </summary>
	internal static string VendorSite
	{
		get
		{
			// Surrounding spaces and trailing slashes are removed, so appending a path that begins
			// with "/" gives a single slash.
			return DorbevoSettings.GetUserValue (VendorSiteKey, DefaultVendorSite).Trim ().TrimEnd ('/');
		}
	}

	private const string VendorSiteKey = "Vendor site";
	private const string DefaultVendorSite = "http://localhost";

	/// <summary>
	/// Moves an address on the vendor's site to the same path on VendorSite; any other address is
	/// returned as it is.
	/// </summary>
	internal static string VendorAddress (string address)
	{
		Uri uri;
		// An absolute address on the vendor host keeps its path and query, placed after
		// VendorSite. For example, a path of /Updates/X.htm becomes VendorSite followed by
		// /Updates/X.htm.
		if (Uri.TryCreate (address, UriKind.Absolute, out uri) && uri.Host == "www.vendor.example")
			return VendorSite + uri.PathAndQuery;
		return address;
	}
}
