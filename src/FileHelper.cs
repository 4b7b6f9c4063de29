/*
 * Static file-system and path helpers for the converter: reading text with byte-order-mark
 * detection, writing UTF-8 with or without a mark per OptionsManager.IncludeUTF8BOM, copying files
 * and folder trees, recursive searches and path-string arithmetic. Writes and copies clear a
 * read-only target and delete it first, so the following write can succeed. CreateDirectoryTree
 * and DeleteEmptyDirectories can be paired through one list: the first records only folders it
 * created, and the second removes only listed folders with no files beneath them. User-facing
 * methods report problems with message boxes owned by _g20._g36, and the target-folder check
 * prints to the console instead in console mode.
 */
using CS_ToCPPConverter;
internal static class FileHelper
{
	/// <summary>
	/// Strips everything up to the last backslash or slash, then the last extension. For example,
	/// "C:\src\app.designer.cs" gives "app.designer", "readme" stays "readme", and ".gitignore"
	/// gives an empty string because its only dot is at index 0. Trimming applies only when a
	/// separator was found.
	/// </summary>
	internal static string GetBaseFileName(string path)
	{
		string fileName;
		int slashIndex = path.LastIndexOfAny(new char[] { '\\', '/' });
		if (slashIndex > -1)
		{
			fileName = path.Substring(slashIndex + 1).Trim();
		}
		else
		{
			fileName = path;
		}
		int dotIndex = global::OrdinalStringExtensions.LastIndexOfChar(fileName, '.');
		if (dotIndex > -1)
		{
			return fileName.Substring(0, dotIndex);
		}
		return fileName;
	}
	/// <summary>
	/// The reader falls back to UTF-8 and switches if it finds a byte order mark. CurrentEncoding
	/// is read after ReadToEnd because detection happens on the first read.
	/// </summary>
	internal static void ReadFile(string path, out string contents, out global::System.Text.Encoding encoding)
	{
		using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(path, global::System.Text.Encoding.UTF8, true))
		{
			contents = reader.ReadToEnd();
			encoding = reader.CurrentEncoding;
			reader.Close();
		}
	}
	/// <summary>
	/// Same read as the overload above, without reporting the detected encoding.
	/// </summary>
	internal static void ReadFile(string path, out string contents)
	{
		using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(path, global::System.Text.Encoding.UTF8, true))
		{
			contents = reader.ReadToEnd();
			reader.Close();
		}
	}
	/// <summary>
	/// A read-only existing file has its flag cleared and is deleted, since StreamWriter cannot
	/// open it for writing. A missing file gets its parent folder created. The text is always
	/// written as UTF-8, with a byte order mark only when OptionsManager.IncludeUTF8BOM is set, and
	/// it replaces any earlier contents.
	/// </summary>
	internal static void WriteFile(string path, string contents, global::System.Text.Encoding encoding)
	{
		global::System.IO.FileInfo fileInfo;
		string directory;
		if (global::System.IO.File.Exists(path))
		{
			fileInfo = new global::System.IO.FileInfo(path);
			if (fileInfo.IsReadOnly)
			{
				fileInfo.IsReadOnly = false;
				global::System.IO.File.Delete(path);
			}
		}
		else
		{
			directory = global::System.IO.Path.GetDirectoryName(path);
			if (!global::System.IO.Directory.Exists(directory))
			{
				global::System.IO.Directory.CreateDirectory(directory);
			}
		}
		global::System.Text.Encoding fileEncoding = new global::System.Text.UTF8Encoding(global::OptionsManager.IncludeUTF8BOM);
		using (global::System.IO.StreamWriter writer = new global::System.IO.StreamWriter(path, false, fileEncoding))
		{
			writer.Write(contents);
			writer.Close();
		}
	}
	/// <summary>
	/// Creates the file if it is missing. StreamWriter writes a byte order mark only at the start
	/// of an empty stream, so appending to an existing file does not put one mid-file.
	/// </summary>
	internal static void AppendToFile(string path, string text, global::System.Text.Encoding encoding)
	{
		global::System.Text.Encoding fileEncoding = new global::System.Text.UTF8Encoding(global::OptionsManager.IncludeUTF8BOM);
		using (global::System.IO.StreamWriter writer = new global::System.IO.StreamWriter(path, true, fileEncoding))
		{
			writer.Write(text);
			writer.Close();
		}
	}
	internal static void CopyFile(string sourcePath, string targetPath)
	{
		// Skips empty paths, identical strings and different spellings of one file such as
		// "out.cs" and ".\out.cs". File.Copy fails when a file is copied onto itself.
		if (sourcePath.Length == 0 || targetPath.Length == 0 || sourcePath == targetPath)
		{
			return;
		}
		if (global::System.IO.Path.GetFullPath(sourcePath) == global::System.IO.Path.GetFullPath(targetPath))
		{
			return;
		}
		// File.Copy with overwrite still fails on a read-only destination, so that file is
		// unlocked and removed first.
		if (global::System.IO.File.Exists(targetPath))
		{
			global::System.IO.FileInfo targetInfo = new global::System.IO.FileInfo(targetPath);
			if (targetInfo.IsReadOnly)
			{
				targetInfo.IsReadOnly = false;
				global::System.IO.File.Delete(targetPath);
			}
		}
		global::System.IO.File.Copy(sourcePath, targetPath, true);
	}
	/// <summary>
	/// Recurses depth-first, creating each target folder as needed. Files are copied without
	/// overwrite, so any file already at the target raises IOException and stops the copy part-way.
	/// </summary>
	internal static void CopyDirectory(string sourceDirectory, string targetDirectory)
	{
		if (sourceDirectory.Length == 0 || targetDirectory.Length == 0 || sourceDirectory == targetDirectory)
		{
			return;
		}
		if (!global::System.IO.Directory.Exists(targetDirectory))
		{
			global::System.IO.Directory.CreateDirectory(targetDirectory);
		}
		foreach (string sourceFile in global::System.IO.Directory.GetFiles(sourceDirectory))
		{
			string targetFile = global::System.IO.Path.Combine(targetDirectory, global::System.IO.Path.GetFileName(sourceFile));
			global::System.IO.File.Copy(sourceFile, targetFile);
		}
		foreach (string sourceSubdirectory in global::System.IO.Directory.GetDirectories(sourceDirectory))
		{
			string targetSubdirectory = global::System.IO.Path.Combine(targetDirectory, global::System.IO.Path.GetFileName(sourceSubdirectory));
			global::FileHelper.CopyDirectory(sourceSubdirectory, targetSubdirectory);
		}
	}
	/// <summary>
	/// Appends to the caller's list. Each folder's own matches come before those of its subfolders,
	/// which are searched depth-first.
	/// </summary>
	internal static void FindFiles(string directory, string pattern, global::System.Collections.Generic.List<string> files)
	{
		string[] foundFiles = global::System.IO.Directory.GetFiles(directory, pattern);
		files.AddRange(foundFiles);
		foreach (string subdirectory in global::System.IO.Directory.GetDirectories(directory))
		{
			global::FileHelper.FindFiles(subdirectory, pattern, files);
		}
	}
	/// <summary>
	/// Takes the first match in the folder itself before searching any subfolder, depth-first in
	/// GetDirectories order. path stays empty when nothing matches.
	/// </summary>
	internal static void FindFirstFile(string directory, string pattern, out string path)
	{
		path = "";
		string[] foundFiles = global::System.IO.Directory.GetFiles(directory, pattern);
		if (foundFiles.Length > 0)
		{
			path = foundFiles[0];
			return;
		}
		foreach (string subdirectory in global::System.IO.Directory.GetDirectories(directory))
		{
			global::FileHelper.FindFirstFile(subdirectory, pattern, out path);
			if (path.Length > 0)
			{
				return;
			}
		}
		return;
	}
	/// <summary>
	/// Mirrors the folder structure without copying files. Each target subfolder is the source
	/// subfolder's full path with every occurrence of oldText replaced by newText. For example,
	/// with oldText "C:\src" and newText "D:\out", the subfolder "C:\src\lib" becomes "D:\out\lib".
	/// Only subfolders use the replacement; the top target is taken as given.
	/// </summary>
	internal static void CreateDirectoryTree(string sourceDirectory, string targetDirectory, string oldText, string newText)
	{
		if (!global::System.IO.Directory.Exists(targetDirectory))
		{
			global::System.IO.Directory.CreateDirectory(targetDirectory);
		}
		string[] subdirectories = global::System.IO.Directory.GetDirectories(sourceDirectory);
		for (int index = 0; index < subdirectories.Length; index++)
		{
			string targetSubdirectory = subdirectories[index].Replace(oldText, newText);
			global::FileHelper.CreateDirectoryTree(subdirectories[index], targetSubdirectory, oldText, newText);
		}
	}
	/// <summary>
	/// Same walk, but createdDirectories receives only folders that did not exist before. A later
	/// DeleteEmptyDirectories given this list then leaves pre-existing folders alone.
	/// </summary>
	internal static void CreateDirectoryTree(string sourceDirectory, string targetDirectory, string oldText, string newText, global::System.Collections.Generic.List<string> createdDirectories)
	{
		if (!global::System.IO.Directory.Exists(targetDirectory))
		{
			global::System.IO.Directory.CreateDirectory(targetDirectory);
			createdDirectories.Add(targetDirectory);
		}
		string[] subdirectories = global::System.IO.Directory.GetDirectories(sourceDirectory);
		for (int index = 0; index < subdirectories.Length; index++)
		{
			string targetSubdirectory = subdirectories[index].Replace(oldText, newText);
			global::FileHelper.CreateDirectoryTree(subdirectories[index], targetSubdirectory, oldText, newText, createdDirectories);
		}
	}
	/// <summary>
	/// A folder with no files anywhere beneath it is deleted along with its empty subfolders, and
	/// deletion errors are ignored. Otherwise each subfolder is examined the same way. The "*.*"
	/// pattern also matches names without a dot, so any file keeps its folder.
	/// </summary>
	internal static void DeleteEmptyDirectories(string directory)
	{
		string[] files = global::System.IO.Directory.GetFiles(directory, "*.*", global::System.IO.SearchOption.AllDirectories);
		if (files.Length == 0)
		{
			try
			{
				global::System.IO.Directory.Delete(directory, true);
			}
			catch
			{
			}
		}
		else
		{
			foreach (string subdirectory in global::System.IO.Directory.GetDirectories(directory))
			{
				global::FileHelper.DeleteEmptyDirectories(subdirectory);
			}
		}
	}
	/// <summary>
	/// Deletes a file-less folder only when its exact path string is in createdDirectories. A
	/// file-less folder that is not listed is left alone and its subfolders are not visited, so a
	/// listed empty folder inside it survives.
	/// </summary>
	internal static void DeleteEmptyDirectories(string directory, global::System.Collections.Generic.List<string> createdDirectories)
	{
		string[] files = global::System.IO.Directory.GetFiles(directory, "*.*", global::System.IO.SearchOption.AllDirectories);
		if (files.Length == 0)
		{
			if (createdDirectories.Contains(directory))
			{
				try
				{
					global::System.IO.Directory.Delete(directory, true);
				}
				catch
				{
				}
			}
		}
		else
		{
			foreach (string subdirectory in global::System.IO.Directory.GetDirectories(directory))
			{
				global::FileHelper.DeleteEmptyDirectories(subdirectory, createdDirectories);
			}
		}
	}
	internal static void SaveResults(string filePath, string results)
	{
		global::FileHelper.SaveResults(filePath, results, false);
	}
	/// <summary>
	/// Empty or whitespace-only results are refused with a message. Without a path, the user is
	/// asked for one, and cancelling ends the save. Any existing file is moved aside as a backup,
	/// then the trimmed text is written with each line feed replaced by StringFunctions.NewLine.
	/// When _g20._g26 is set, the done message is printed and the application exits.
	/// </summary>
	internal static void SaveResults(string filePath, string results, bool isAspNet)
	{
		if (results.Trim().Length == 0)
		{
			global::System.Windows.Forms.MessageBox.Show(global::_g20._g36, "There are no conversion results to save at this time", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			return;
		}
		if (filePath.Length == 0)
		{
			global::System.Windows.Forms.SaveFileDialog saveDialog = new global::System.Windows.Forms.SaveFileDialog();
			if (isAspNet)
			{
				saveDialog.Title = "Save ASP.NET Results";
				string aspNetExtension = ".aspx";
				saveDialog.Filter = ("ASP.NET Code Files (*" + aspNetExtension + ")|*" + aspNetExtension + "|All Files (*.*)|*.*");
			}
			else
			{
				saveDialog.Title = ("Save " + global::CSharpSource.TargetLanguageName + " Results");
				string extension = global::CSharpSource.HeaderFileExtension;
				saveDialog.DefaultExt = extension;
				saveDialog.Filter = (global::CSharpSource.TargetLanguageName + " Code Files (*" + extension + ")|*." + extension + "|All Files (*.*)|*.*");
				saveDialog.AddExtension = true;
			}
			saveDialog.RestoreDirectory = true;
			saveDialog.OverwritePrompt = true;
			// The dialog starts in the last folder saved to if it still exists. RestoreDirectory
			// keeps the process's current directory unchanged after the dialog closes.
			if (global::HistoryManager.LastSnippetFolder.Length > 0 && global::System.IO.Directory.Exists(global::HistoryManager.LastSnippetFolder))
			{
				saveDialog.InitialDirectory = global::HistoryManager.LastSnippetFolder;
			}
			if (saveDialog.ShowDialog(global::_g20._g36) == global::System.Windows.Forms.DialogResult.OK)
			{
				filePath = saveDialog.FileName;
			}
			else
			{
				return;
			}
		}
		if (global::System.IO.File.Exists(filePath))
		{
			// The first backup is named name.bak; after that, the loop takes the lowest free
			// number starting at 1. For example, with "out.cpp.bak" and "out.cpp.bak1" present,
			// "out.cpp" becomes "out.cpp.bak2". Existing backups are never overwritten.
			if (!global::System.IO.File.Exists(filePath + ".bak"))
			{
				global::System.IO.File.Move(filePath, filePath + ".bak");
			}
			else
			{
				int backupNumber;
				for (backupNumber = 1; global::System.IO.File.Exists(filePath + ".bak" + backupNumber.ToString()); backupNumber++)
				{
				}
				global::System.IO.File.Move(filePath, filePath + ".bak" + backupNumber.ToString());
			}
		}
		// The folder is remembered before the write, so it is recorded even if writing then fails.
		global::HistoryManager.LastSnippetFolder = global::System.IO.Path.GetDirectoryName(filePath);
		global::FileHelper.WriteFile(filePath, (results.Trim()).Replace('\n'.ToString(), global::StringFunctions.NewLine), new global::System.Text.UTF8Encoding(global::OptionsManager.IncludeUTF8BOM));
		if (global::_g20._g26)
		{
			global::System.Console.WriteLine(global::ConverterWarningsNotes.Done);
			global::System.Windows.Forms.Application.Exit();
		}
	}
	/// <summary>
	/// Each ".." found consumes three characters of relativePath and moves up one level, first from
	/// basePath and then from the previous result. For example, basePath "C:\a\b\c" with
	/// "..\..\x.cs" first leaves "..\x.cs" at "C:\a\b", then "x.cs" at "C:\a", giving "C:\a\x.cs".
	/// At a root, GetParent returns null and the current result is kept. With no ".." at all,
	/// basePath is never used and the result is a backslash followed by relativePath.
	/// </summary>
	internal static string ResolveRelativePath(string basePath, string relativePath)
	{
		string resolvedPath = "";
		while (global::OrdinalStringExtensions.IndexOfOrdinal(relativePath, "..", 0) > -1)
		{
			if (relativePath == "..")
			{
				relativePath = "";
			}
			else
			{
				relativePath = relativePath.Substring(3);
			}
			global::System.IO.DirectoryInfo parent = null;
			if (resolvedPath.Length == 0)
			{
				parent = global::System.IO.Directory.GetParent(basePath);
			}
			else
			{
				parent = global::System.IO.Directory.GetParent(resolvedPath);
			}
			if (parent != null)
			{
				resolvedPath = parent.FullName;
			}
		}
		if (relativePath.Length == 0)
		{
			return resolvedPath;
		}
		return resolvedPath + "\\" + relativePath;
	}
	/// <summary>
	/// Returns the text after the last backslash (or slash), or the whole path when there is none.
	/// </summary>
	internal static string GetLastPathPart(string path)
	{
		int slashIndex = path.LastIndexOfAny(new char[] { '\\', '/' });
		if (slashIndex == -1)
		{
			return path;
		}
		return path.Substring(slashIndex + 1);
	}
	/// <summary>
	/// Splits only on backslash, unlike GetLastPathPart. "C:\a\b.cs" gives "C:\a", while "a/b.cs"
	/// is returned unchanged.
	/// </summary>
	internal static string RemoveLastPathPart(string path)
	{
		int slashIndex = global::OrdinalStringExtensions.LastIndexOfOrdinal(path, "\\");
		if (slashIndex == -1)
		{
			return path;
		}
		return path.Substring(0, slashIndex);
	}
	/// <summary>
	/// Passes the folder path to Process.Start so the shell opens it; a missing folder gets a
	/// message instead.
	/// </summary>
	internal static void OpenFolder(string directory)
	{
		if (global::System.IO.Directory.Exists(directory))
		{
			global::System.Diagnostics.Process process = new global::System.Diagnostics.Process();
			process.StartInfo = new global::System.Diagnostics.ProcessStartInfo(directory);
			process.Start();
			return;
		}
		global::System.Windows.Forms.MessageBox.Show(global::_g20._g36, "The path " + directory + " could not be found.", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
	}
	internal static void OpenContainingFolder(string path)
	{
		// A missing file and a missing containing folder get separate messages, each naming the
		// path that was not found.
		if (global::System.IO.File.Exists(path))
		{
			string directory = global::System.IO.Path.GetDirectoryName(path);
			if (global::System.IO.Directory.Exists(directory))
			{
				global::System.Diagnostics.Process process = new global::System.Diagnostics.Process();
				process.StartInfo = new global::System.Diagnostics.ProcessStartInfo(directory);
				process.Start();
				return;
			}
			global::System.Windows.Forms.MessageBox.Show(global::_g20._g36, "The path " + directory + " could not be found.", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
		}
		else
		{
			global::System.Windows.Forms.MessageBox.Show(global::_g20._g36, "The file " + path + " could not be found.", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
		}
	}
	/// <summary>
	/// Returns true only when a file is chosen and its text loaded into textBox. fileName then
	/// holds the bare name and directory holds its folder. Cancelling leaves both outputs empty and
	/// returns false. The initial folder is applied only if it exists.
	/// </summary>
	internal static bool OpenSourceFile(string defaultExtension, string filePattern, global::System.Windows.Forms.RichTextBox textBox, string initialDirectory, out string fileName, out string directory)
	{
		fileName = "";
		directory = "";
		global::System.Windows.Forms.OpenFileDialog openDialog = new global::System.Windows.Forms.OpenFileDialog();
		if (global::System.IO.Directory.Exists(initialDirectory))
		{
			openDialog.InitialDirectory = initialDirectory;
		}
		openDialog.DefaultExt = defaultExtension;
		openDialog.Filter = ("Source Code Files (" + filePattern + ")|" + filePattern + "|All Files (*.*)|*.*");
		openDialog.Title = "Select a Code File to Convert";
		openDialog.RestoreDirectory = true;
		openDialog.CheckFileExists = true;
		openDialog.CheckPathExists = true;
		openDialog.AddExtension = true;
		if (openDialog.ShowDialog(global::_g20._g36) == global::System.Windows.Forms.DialogResult.OK)
		{
			string selectedFile = openDialog.FileName;
			if (!global::System.IO.File.Exists(selectedFile))
			{
				global::System.Windows.Forms.MessageBox.Show(global::_g20._g36, "The source code file selected does not exist.", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
				return false;
			}
			directory = global::System.IO.Path.GetDirectoryName(selectedFile);
			fileName = global::System.IO.Path.GetFileName(selectedFile);
			string contents;
			global::FileHelper.ReadFile(selectedFile, out contents);
			textBox.Text = contents;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Rejects an empty target folder, the source folder itself, or any folder inside it. The
	/// trailing separator keeps a sibling such as "C:\src2" from matching "C:\src". A missing target is
	/// created here, and a failed creation is reported rather than thrown.
	/// </summary>
	internal static bool ValidateTargetFolder(string targetFolder, string sourceFolder)
	{
		if (targetFolder.Length == 0)
		{
			ShowTargetFolderMessage("Select a folder for the converted files.", global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			return false;
		}
		// This is an exact, case-sensitive string comparison, so paths that differ only in case or
		// in a trailing separator pass this test.
		if (targetFolder == sourceFolder)
		{
			ShowTargetFolderMessage("The target folder cannot be the same as the " + global::CSharpSource.SourceLanguageName + " folder.", global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			return false;
		}
		// A match at position 0 means the target starts with the source path plus a separator, so
		// the target lies inside the source folder.
		if (global::StringFunctions.IndexOfOutsideLiterals(targetFolder, sourceFolder + global::System.IO.Path.DirectorySeparatorChar, 0, true, false) == 0)
		{
			ShowTargetFolderMessage("The target folder cannot be within the " + global::CSharpSource.SourceLanguageName + " folder.", global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			return false;
		}
		if (!global::System.IO.Directory.Exists(targetFolder))
		{
			try
			{
				global::System.IO.Directory.CreateDirectory(targetFolder);
			}
			catch
			{
			}
			// Existence is checked again after the attempt, so a thrown exception and a silent
			// failure end in the same message.
			if (!global::System.IO.Directory.Exists(targetFolder))
			{
				ShowTargetFolderMessage("The target folder specified could not be created.", global::System.Windows.Forms.MessageBoxIcon.Exclamation);
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// The refusals of ValidateTargetFolder: a message box, or in a command-line run a line on the
	/// console (a message box would wait there for an answer nobody can give) and a failing exit
	/// code.
	/// </summary>
	private static void ShowTargetFolderMessage(string message, global::System.Windows.Forms.MessageBoxIcon icon)
	{
		if (global::AppUI.IsConsoleMode)
		{
			global::System.Console.WriteLine(message);
			global::AppUI.SetErrorExitCode();
			return;
		}
		global::System.Windows.Forms.MessageBox.Show(global::_g20._g36, message, global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, icon);
	}
	/// <summary>
	/// Compares two paths part by part and returns what follows their common leading parts. Each
	/// remainder is written as a backslash followed by every remaining part and a backslash, even
	/// for paths that use '/'. Paths equal apart from case give two empty strings, as does a first
	/// path with no separator. The separator is taken from the first path only, and parts are
	/// compared case-sensitively.
	/// </summary>
	internal static void GetDifferingPathParts(string firstPath, string secondPath, out string firstRemainder, out string secondRemainder)
	{
		firstRemainder = "";
		secondRemainder = "";
		if (firstPath.ToUpper() == secondPath.ToUpper())
		{
			return;
		}
		char separator = '\0';
		if (global::OrdinalStringExtensions.IndexOfOrdinal(firstPath, "\\") > -1)
		{
			separator = '\\';
		}
		else if (global::OrdinalStringExtensions.IndexOfChar(firstPath, '/') > -1)
		{
			separator = '/';
		}
		if (separator != 0)
		{
			string[] firstParts = global::StringFunctions.SplitOutsideNesting(firstPath, separator);
			string[] secondParts = global::StringFunctions.SplitOutsideNesting(secondPath, separator);
			firstRemainder = "\\";
			secondRemainder = "\\";
			// For example, "C:\a\b\c" against "C:\a\x" first differs at index 2, giving "\b\c\"
			// and "\x\". When one path is a prefix of the other, the longer one gets the extra
			// parts and the shorter keeps a lone backslash: "C:\a" against "C:\a\b" gives "\" and
			// "\b\".
			for (int index = 0; index < firstParts.Length; index++)
			{
				if (index == secondParts.Length)
				{
					for (int firstIndex = index; firstIndex < firstParts.Length; firstIndex++)
					{
						firstRemainder = firstRemainder + firstParts[firstIndex] + "\\";
					}
					return;
				}
				else if (firstParts[index] != secondParts[index])
				{
					for (int firstIndex = index; firstIndex < firstParts.Length; firstIndex++)
					{
						firstRemainder = firstRemainder + firstParts[firstIndex] + "\\";
					}
					for (int secondIndex = index; secondIndex < secondParts.Length; secondIndex++)
					{
						secondRemainder = secondRemainder + secondParts[secondIndex] + "\\";
					}
					return;
				}
				else if (index == firstParts.Length - 1 && index < secondParts.Length - 1)
				{
					for (int secondIndex = index + 1; secondIndex < secondParts.Length; secondIndex++)
					{
						secondRemainder = secondRemainder + secondParts[secondIndex] + "\\";
					}
					return;
				}
			}
		}
	}
}
