/*
 * Works out, for each converted C# file, which generated C++ headers must be fully included and
 * which types only need a forward declaration, then renders both as C++ text. AddTypenameFilename
 * and RemoveTypenameFilename record type references met during conversion, and FillTempHeaderFiles
 * classifies forward-declaration candidates by how a code string uses them. All three feed one set
 * of static collections, which Headers, ClassFileHeaders and TempHeaders read to emit #include
 * lines and class declarations. InitializeData and InitializeNamespaceData clear different parts
 * of that state, so whatever is not cleared carries into the next file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

internal static class ProjectHeaders
{
	/// <summary>
	/// Folder-plus-filename paths that need a full #include in the header; Headers turns each into
	/// a path relative to the current folder.
	/// </summary>
	private static HashSet<string> HeaderFilenames = new HashSet<string>();
	/// <summary>
	/// Folder-plus-filename paths that TempHeaders includes in the source file; AddFileReference
	/// takes a path back out when it becomes a header include.
	/// </summary>
	private static HashSet<string> FullTypenameFilenames = new HashSet<string>();
	/// <summary>
	/// Keyed by the dotted C# name ("Namespace.Name", or just the name); each entry becomes one
	/// class forward declaration in ClassFileHeaders, and the first TypeNameData stored for a key
	/// is the one kept.
	/// </summary>
	private static Dictionary<string, TypeNameData> ForwardDeclarationFileData = new Dictionary<string, TypeNameData>();
	/// <summary>
	/// Keyed by CPlusConversionState.CurrentTypenameFilename, so each file has its own set of type
	/// filenames that are forward-declared in its header and included from its source.
	/// </summary>
	private static Dictionary<string, HashSet<string>> NamespaceForwardDeclarationFilenames = new Dictionary<string, HashSet<string>>();
	/// <summary>
	/// Type filenames found to need a complete type; while a filename is here, AddTypenameFilename
	/// will not add it as a forward declaration.
	/// </summary>
	private static HashSet<string> TempHeaderFilenames = new HashSet<string>();

	/// <summary>
	/// Clears the per-file collections but leaves the per-typename forward-declaration map, which
	/// only InitializeNamespaceData resets.
	/// </summary>
	internal static void InitializeData()
	{
		HeaderFilenames.Clear();
		FullTypenameFilenames.Clear();
		ForwardDeclarationFileData.Clear();
		TempHeaderFilenames.Clear();
	}

	internal static void InitializeNamespaceData()
	{
		NamespaceForwardDeclarationFilenames.Clear();
	}

	/// <summary>
	/// Records a type reference as a forward-declaration candidate for the current file, and only
	/// when the output is split into multiple files. Predefined types, library methods, names with
	/// no parsed filename and filenames already needing a complete type are ignored.
	/// </summary>
	internal static void AddTypenameFilename(string SubstringValue, int OriginalLocation)
	{
		if (ProgramFiles.SplitIntoMultipleFiles)
		{
			if (PredefinedTypes.IsPredefinedType(SubstringValue))
			{
				return;
			}
			if (CSharpConverter.IsLibraryMethod(SubstringValue, OriginalLocation))
			{
				return;
			}

			string FilenameToAdd = CSharpProject.ParseFilenameFromTypename(SubstringValue);
			if (FilenameToAdd.Length > 0)
			{
				// A complete type is already required, so a forward declaration is not needed.
				if (TempHeaderFilenames.Contains(FilenameToAdd))
				{
					return;
				}
				// Skips the filters below when this file has already recorded the filename.
				if (!NamespaceForwardDeclarationFilenames.ContainsKey(CPlusConversionState.CurrentTypenameFilename) || !NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename].Contains(FilenameToAdd))
				{
					// Rejects C++ keywords, names that ResolvedNamespace resolves to a namespace,
					// the literal "var", and names for which FindMethod.ReplacedMethodParameters
					// returns true on the dotted form ("A::B" checked as "A.B").
					if (!CPlusKeywords.IsKeyword(FilenameToAdd) && ResolvedNamespace.GetName(SubstringValue).Length == 0 && SubstringValue != "var" && !FindMethod.ReplacedMethodParameters(SubstringValue.Replace("::", "."), OriginalLocation))
					{
						// Creates the set for the current file the first time it gets an entry.
						if (!NamespaceForwardDeclarationFilenames.ContainsKey(CPlusConversionState.CurrentTypenameFilename))
						{
							NamespaceForwardDeclarationFilenames.Add(CPlusConversionState.CurrentTypenameFilename, new HashSet<string>());
						}
						NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename].Add(FilenameToAdd);
					}
				}
			}
		}
	}

	/// <summary>
	/// Counterpart of AddTypenameFilename for a type that must be complete: its filename leaves the
	/// current file's forward-declaration set and goes into TempHeaderFilenames, which Headers
	/// emits as an #include. Because TempHeaderFilenames is not per file, it also blocks later
	/// forward declarations of that filename until InitializeData runs.
	/// </summary>
	internal static void RemoveTypenameFilename(string SubstringValue, int OriginalLocation)
	{
		if (ProgramFiles.SplitIntoMultipleFiles)
		{
			if (CSharpConverter.IsLibraryMethod(SubstringValue, OriginalLocation))
			{
				return;
			}
			// Names with these prefixes are never turned into includes.
			if (SubstringValue.StartsWith("DorbevoTemp") || SubstringValue.StartsWith("unknown::") || SubstringValue.StartsWith("std::"))
			{
				return;
			}
			string FilenameToRemove = CSharpProject.ParseFilenameFromTypename(SubstringValue);
			if (FilenameToRemove.Length > 0)
			{
				// The type is needed as a complete type here, so drop its forward declaration.
				if (NamespaceForwardDeclarationFilenames.ContainsKey(CPlusConversionState.CurrentTypenameFilename) && NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename].Contains(FilenameToRemove))
				{
					NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename].Remove(FilenameToRemove);
				}
				// Uses the same keyword, namespace and method-parameter filters as
				// AddTypenameFilename before adding the include.
				if (!TempHeaderFilenames.Contains(FilenameToRemove) && !CPlusKeywords.IsKeyword(FilenameToRemove) && ResolvedNamespace.GetName(SubstringValue).Length == 0 && !FindMethod.ReplacedMethodParameters(SubstringValue.Replace("::", "."), OriginalLocation))
				{
					TempHeaderFilenames.Add(FilenameToRemove);
				}
			}
		}
	}

	/// <summary>
	/// Classifies each forward-declaration candidate by looking for it in Code. A name that is
	/// excluded, not found, or used with a qualifier that does not match its namespace is skipped.
	/// For the rest it works out whether the use is through a pointer or reference and passes the
	/// result to AddInputTypenameFile. Only the occurrence returned by the search from index 0 is
	/// classified.
	/// </summary>
	internal static void FillTempHeaderFiles(string Code, string ClassName, bool StructClassesNative, bool Definitions, List<string> ExcludedTypenames, bool PreferNonPointerMembers)
	{
		foreach (TypeNameData TypeName in CPlusConversionState.ForwardDeclarationTypeNames)
		{
			if (ExcludedTypenames.Contains(TypeName.FullName))
			{
				continue;
			}

			// A candidate whose filename equals ClassName is the class being converted.
			bool IsCurrentClass = TypeName.Filename == ClassName;
			bool TempIsController;
			// TempIsController is true only outside snippets, for a type that has a filename, is
			// not the current class, and whose folder plus filename is not yet in HeaderFilenames.
			// For example, a type already promoted by AddFileReference gets false on later passes.
			if (ConversionScope.IsSnippet)
			{
				TempIsController = false;
			}
			else
			{
				if (TypeName.Filename.Length == 0 || IsCurrentClass || HeaderFilenames.Contains(TypeName.Folder + TypeName.Filename))
				{
					TempIsController = false;
				}
				else
				{
					TempIsController = true;
				}
			}
			// -1 means the name does not occur, so the candidate gets no include or declaration
			// from this call.
			int TypenameLocation = CommonLiterals.FindExactMatchMemberOfType(Code, TypeName.Name, 0, false, true, false);
			if (TypenameLocation > -1)
			{
				int QualifierLocation;
				// QualifierLocation marks where the qualifier ends, so the text before it is
				// handed to GetQualifier to read the namespace written in the code.
				bool SecondStepOperator = ConvertNamespaceOperator.IsQualifiedTypename(Code, TypenameLocation, out QualifierLocation);
				string TypenameNamespace;
				if (SecondStepOperator)
				{
					TypenameNamespace = ConvertNamespaceOperator.GetQualifier(Code.Substring(0, QualifierLocation));
				}
				else
				{
					TypenameNamespace = "";
				}
				bool TypeValid = false;
				// A type declared with no qualifier namespace is accepted only when the code uses
				// it unqualified. A qualified use must match the namespace exactly, and any other
				// case, including an unqualified use of a namespaced type, is decided by
				// ResolvedNamespace.IsSameNamespace.
				if (TypeName.QualifierNamespace.Length == 0)
				{
					if (SecondStepOperator)
					{
						// A qualified name can't refer to a type that is not in a namespace.
						continue;
					}
					TypeValid = true;
				}
				else if (SecondStepOperator && TypenameNamespace == TypeName.QualifierNamespace)
				{
					TypeValid = true;
				}
				else if (ResolvedNamespace.IsSameNamespace(TypenameNamespace, TypeName.QualifierNamespace))
				{
					TypeValid = true;
				}

				if (TypeValid)
				{
					bool UsedThroughPointer = false;
					// The character after the name is checked only if one exists and the type is
					// not file-scope only; otherwise the use counts as by value.
					if (TypenameLocation + TypeName.Name.Length < Code.Length && !TypeName.IsFileScopeOnly)
					{
						char CharacterAfterTypename = CommonLiterals.GetCharacter(Code, TypenameLocation + TypeName.Name.Length);
						switch (CharacterAfterTypename)
						{
							// A pointer, reference, C++/CLI handle or tracking reference right
							// after the name means a forward declaration is enough.
							case '%':
							case '&':
							case '*':
							case '^':
							{
								UsedThroughPointer = true;
								break;
							}
							// For a generic use, the matching '>' is found across nesting. For
							// "List<int>*" the character after '>' is '*', so the use counts as a
							// pointer; '&' after the type arguments does not count.
							case '<':
							{
								// Searching from the end of the name finds the '<' that was just
								// read.
								int LessLocation = Code.IndexOf('<', TypenameLocation + TypeName.Name.Length);
								int GreaterLocation = GenericTypeArguments.FindNestedLessGreaterEnd(Code, LessLocation);
								// If no matching '>' is found, or it is the last character of
								// Code, the use stays non-pointer.
								if (GreaterLocation > -1 && GreaterLocation + 1 < Code.Length)
								{
									char CharacterAfterTypeArguments = CommonLiterals.GetCharacter(Code, GreaterLocation + 1);
									UsedThroughPointer = CharacterAfterTypeArguments == '*' || CharacterAfterTypeArguments == '^';
								}
								break;
							}
							default:
							{
								// Any other following character leaves the decision to
								// FollowedByNestedTypeArguments with the angle-bracket barrier.
								UsedThroughPointer = GenericTypeArguments.FollowedByNestedTypeArguments(Code, TypenameLocation, SearchBarriers.Angle);
								break;
							}
						}

						if (!UsedThroughPointer)
						{
							// With native struct classes that do not prefer non-pointer members this
							// forces the pointer path, which routes the type into the forward
							// declaration map.
							UsedThroughPointer = StructClassesNative && !PreferNonPointerMembers;
						}
					}
					else
					{
						UsedThroughPointer = false;
					}

					AddInputTypenameFile(StructClassesNative, Definitions, TypeName, Code, UsedThroughPointer, TempIsController, IsCurrentClass);
				}
			}
		}
	}

	/// <summary>
	/// Routes a classified type into the shared collections. For the current class or native struct
	/// classes, definitions mode only adds TempIsController types to FullTypenameFilenames.
	/// Otherwise a pointer use records a forward declaration, plus a full-type include when
	/// TempIsController. A non-pointer TempIsController use becomes a header include. For other
	/// classes only TempIsController types are recorded: as a full-type include in definitions
	/// mode, otherwise as a header include.
	/// </summary>
	private static void AddInputTypenameFile(bool StructClassesNative, bool Definitions, TypeNameData Input, string Code, bool UsedThroughPointer, bool TempIsController, bool IsCurrentClass)
	{
		if (IsCurrentClass || StructClassesNative)
		{
			if (Definitions)
			{
				if (TempIsController)
				{
					AddForwardInputTypenameFile(Input);
				}
			}
			else
			{
				// Builds the dotted key, for example namespace "A.B" and name "Foo" give
				// "A.B.Foo". The key stays empty for file-scope-only types, so they never get a
				// class forward declaration.
				string FullTypename = "";
				if (!Input.IsFileScopeOnly)
				{
					if (Input.Namespace.Length > 0)
					{
						FullTypename = Input.Namespace + "." + Input.Name;
					}
					else
					{
						FullTypename = Input.Name;
					}
				}

				if (UsedThroughPointer && !Input.IsFileScopeOnly)
				{
					if (TempIsController)
					{
						AddForwardInputTypenameFile(Input);
					}
					// The first TypeNameData stored for a name wins; later pointer uses do not
					// replace it.
					if (FullTypename.Length > 0 && !ForwardDeclarationFileData.ContainsKey(FullTypename))
					{
						ForwardDeclarationFileData.Add(FullTypename, Input);
					}
				}
				else if (TempIsController)
				{
					// Passing FullTypename here removes a forward declaration that an earlier
					// pointer use of the same type added.
					AddFileReference(Input, FullTypename);
				}
			}
		}
		else if (TempIsController)
		{
			if (Definitions)
			{
				AddForwardInputTypenameFile(Input);
				return;
			}
			// An empty name leaves ForwardDeclarationFileData untouched for types of other
			// classes.
			AddFileReference(Input, "");
		}
	}

	/// <summary>
	/// Records the path that TempHeaders will include in the source file.
	/// </summary>
	private static void AddForwardInputTypenameFile(TypeNameData Input)
	{
		string FullTypename = Input.Folder + Input.Filename;
		if (!FullTypenameFilenames.Contains(FullTypename))
		{
			FullTypenameFilenames.Add(FullTypename);
		}
	}

	/// <summary>
	/// Promotes a type to a full header include: its source-file include and its forward
	/// declaration are dropped, then its path joins HeaderFilenames. This also makes
	/// TempIsController false for the type in later FillTempHeaderFiles calls.
	/// </summary>
	private static void AddFileReference(TypeNameData Input, string FullTypename)
	{
		string FileReference = Input.Folder + Input.Filename;
		if (FullTypenameFilenames.Contains(FileReference))
		{
			FullTypenameFilenames.Remove(FileReference);
		}
		if (!Input.IsFileScopeOnly && FullTypename.Length > 0 && ForwardDeclarationFileData.ContainsKey(FullTypename))
		{
			ForwardDeclarationFileData.Remove(FullTypename);
		}
		if (!HeaderFilenames.Contains(FileReference))
		{
			HeaderFilenames.Add(FileReference);
		}
	}

	/// <summary>
	/// Builds the header's include block. The _USE_MATH_DEFINES define comes first so that it
	/// precedes the &lt;cmath&gt; include, then project headers as relative paths, then split-file
	/// type headers, then library includes. A trailing blank line is added only when something was
	/// written.
	/// </summary>
	internal static string Headers(string CurrentFolder, LibraryUsage Libraries, bool UseMathDefines, bool StructClassesNative)
	{
		string Output = "";
		if (UseMathDefines)
		{
			Output = Output + "#define _USE_MATH_DEFINES" + CommonLiterals.NewLine;
		}
		if (HeaderFilenames.Count > 0)
		{
			string DesiredFilename;
			foreach (string HeaderFilename in HeaderFilenames)
			{
				DesiredFilename = ConvertFilenameToRelativePath(HeaderFilename, CurrentFolder);
				Output = Output + "#include \"" + DesiredFilename + "\"" + CommonLiterals.NewLine;
			}
		}
		// Type headers are written as "<filename>.h" without path conversion. The current file's
		// forward-declaration set is included here only when struct classes are not native.
		if (ProgramFiles.SplitIntoMultipleFiles)
		{
			foreach (string TypenameFilename in TempHeaderFilenames)
			{
				Output = Output + "#include \"" + TypenameFilename + ".h\"" + CommonLiterals.NewLine;
			}
			if (!StructClassesNative && NamespaceForwardDeclarationFilenames.ContainsKey(CPlusConversionState.CurrentTypenameFilename))
			{
				foreach (string TypenameFilename in NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename])
				{
					Output = Output + "#include \"" + TypenameFilename + ".h\"" + CommonLiterals.NewLine;
				}
			}
		}
		// Standard, Boost and helper-class includes are written only for native-only output; other
		// targets get none of them.
		if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
		{
			if (Libraries.UsesString)
			{
				Output = Output + "#include <string>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesMap)
			{
				Output = Output + "#include <map>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesUnorderedMap)
			{
				Output = Output + "#include <unordered_map>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesVector)
			{
				Output = Output + "#include <vector>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesList)
			{
				Output = Output + "#include <list>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesDeque)
			{
				Output = Output + "#include <deque>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesStack)
			{
				Output = Output + "#include <stack>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesSet)
			{
				Output = Output + "#include <set>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesAlgorithm)
			{
				Output = Output + "#include <algorithm>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesIOStream)
			{
				Output = Output + "#include <iostream>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesIOManip)
			{
				Output = Output + "#include <iomanip>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesCMath)
			{
				Output = Output + "#include <cmath>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesLimits)
			{
				Output = Output + "#include <limits>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesCCType)
			{
				Output = Output + "#include <cctype>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesStdExcept)
			{
				Output = Output + "#include <stdexcept>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesTChar)
			{
				Output = Output + "#include <tchar.h>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesAny)
			{
				Output = Output + "#include <any>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesTypeInfo)
			{
				Output = Output + "#include <typeinfo>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesFunctional)
			{
				Output = Output + "#include <functional>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesUtility)
			{
				Output = Output + "#include <utility>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesTuple)
			{
				Output = Output + "#include <tuple>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesBoostOptional)
			{
				Output = Output + "#include <boost/optional.hpp>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesOptional)
			{
				Output = Output + "#include <optional>" + CommonLiterals.NewLine;
			}
			// The Boost mutex header takes precedence, so at most one mutex include is written.
			if (Libraries.UsesBoostMutex)
			{
				Output = Output + "#include <boost/thread/mutex.hpp>" + CommonLiterals.NewLine;
			}
			else if (Libraries.UsesMutex)
			{
				Output = Output + "#include <mutex>" + CommonLiterals.NewLine;
			}
			if (Libraries.UsesExceptionHelper)
			{
				Output = Output + "#include \"" + CPlusTargetHelperClasses.ExceptionHelperFileName + "\"" + CommonLiterals.NewLine;
			}
			// Needs both the usage flag and the smart-pointer option; the library setting picks
			// <memory> or the three Boost headers, and any other value writes nothing.
			if (Libraries.UsesSmartPointers && ProgramFiles.UsingSmartPointers)
			{
				if (ProgramFiles.SmartPointerLibrary == SmartPointerType.StdSmartPtr)
				{
					Output = Output + "#include <memory>" + CommonLiterals.NewLine;
				}
				else if (ProgramFiles.SmartPointerLibrary == SmartPointerType.BoostSmartPtr)
				{
					Output = Output + "#include <boost/shared_ptr.hpp>" + CommonLiterals.NewLine;
					Output = Output + "#include <boost/make_shared.hpp>" + CommonLiterals.NewLine;
					Output = Output + "#include <boost/enable_shared_from_this.hpp>" + CommonLiterals.NewLine;
				}
			}
			if (Libraries.UsesTypeTraits)
			{
				Output = Output + "#include <type_traits>" + CommonLiterals.NewLine;
			}
			// Each helper class in use is included by its generated file name.
			if (HelperClasses.IsUsed(HelperClass.StringHelper))
			{
				Output = Output + "#include \"" + CPlusTargetHelperClasses.StringHelperClassFileName + "\"" + CommonLiterals.NewLine;
			}
			if (HelperClasses.IsUsed(HelperClass.StringBuilderHelper))
			{
				Output = Output + "#include \"" + CPlusTargetHelperClasses.StringBuilderHelperClassFileName + "\"" + CommonLiterals.NewLine;
			}
			if (HelperClasses.IsUsed(HelperClass.CSharpToCPlusEventSimulation))
			{
				Output = Output + "#include \"" + CPlusTargetHelperClasses.EventSimulationClassFileName + "\"" + CommonLiterals.NewLine;
			}
			if (HelperClasses.IsUsed(HelperClass.FileSystem))
			{
				Output = Output + "#include \"" + CPlusTargetHelperClasses.FileSystemHelperClassFileName + "\"" + CommonLiterals.NewLine;
			}
			if (HelperClasses.IsUsed(HelperClass.FloatingPointToIntegerHelper))
			{
				Output = Output + "#include \"" + CPlusTargetHelperClasses.FloatingPointToIntegerHelperClassFileName + "\"" + CommonLiterals.NewLine;
			}
		}
		if (Output.Length > 0)
		{
			Output += CommonLiterals.NewLine;
		}
		return Output;
	}

	/// <summary>
	/// Builds the forward-declaration block for a class header from ForwardDeclarationFileData, in
	/// either a compact one-line-per-type layout or a layout grouped by namespace, then appends the
	/// current file's forward-declaration set. The text that GlobalMethodAndFieldOutputFileData
	/// adds to Output goes in front, and is returned only when at least one forward declaration was
	/// written. Classes are declared as "class" for native-only output, otherwise as "ref class".
	/// </summary>
	internal static string ClassFileHeaders
	{
		get
		{
			string Output = "";
			GlobalMethodAndFieldOutputFileData.AddOutputFileData(ref Output, OutputFileForwardDeclarations.ForwardClassDeclarations);

			string Forwards = "";
			if (ForwardDeclarationFileData.Count > 0)
			{
				TypeNameData FileInfo;
				string FilenameAndNamespace;
				string ForwardDeclarationDef;
				// Compact layout, for example with namespace "A.B", name "Foo" and native output.
				// With the namespace operator it gives "namespace A.B { class Foo; }", with the
				// namespace string written as is. Without it, it gives "namespace A { namespace B
				// { class Foo; } }". A Prefix is placed just before the class keyword.
				if (ProgramFiles.CompactForwardDeclarations)
				{
					foreach (string FilenameWithoutNamespace in ForwardDeclarationFileData.Keys)
					{
						FileInfo = ForwardDeclarationFileData[FilenameWithoutNamespace];
						if (FileInfo.Namespace.Length > 0)
						{
							FilenameAndNamespace = FileInfo.Namespace;
							string FilenameOnly = FileInfo.Name;
							ForwardDeclarationDef = "";
							if (ProgramFiles.UsingNamespaceOperator)
							{
								ForwardDeclarationDef = ForwardDeclarationDef + "namespace " + FilenameAndNamespace + " { ";
								if (FileInfo.Prefix.Length > 0)
								{
									ForwardDeclarationDef = ForwardDeclarationDef + FileInfo.Prefix;
								}
								if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
								{
									ForwardDeclarationDef = ForwardDeclarationDef + "class " + FilenameOnly + ";";
								}
								else
								{
									ForwardDeclarationDef = ForwardDeclarationDef + "ref class " + FilenameOnly + ";";
								}
								ForwardDeclarationDef = ForwardDeclarationDef + " }";
							}
							else
							{
								string[] FilenameAndNamespaceParts = FilenameAndNamespace.Split('.');
								for (int Counter = 0; Counter < FilenameAndNamespaceParts.Length; Counter++)
								{
									ForwardDeclarationDef = ForwardDeclarationDef + "namespace " + FilenameAndNamespaceParts[Counter].Trim() + " { ";
								}
								if (FileInfo.Prefix.Length > 0)
								{
									ForwardDeclarationDef = ForwardDeclarationDef + FileInfo.Prefix;
								}
								if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
								{
									ForwardDeclarationDef = ForwardDeclarationDef + "class " + FilenameOnly + ";";
								}
								else
								{
									ForwardDeclarationDef = ForwardDeclarationDef + "ref class " + FilenameOnly + ";";
								}
								for (int Counter = FilenameAndNamespaceParts.Length - 1; Counter >= 0; Counter--)
								{
									ForwardDeclarationDef = ForwardDeclarationDef + " }";
								}
							}
							Forwards = Forwards + ForwardDeclarationDef + CommonLiterals.NewLine;
						}
						else
						{
							if (FileInfo.Prefix.Length > 0)
							{
								Forwards = Forwards + FileInfo.Prefix + CommonLiterals.NewLine;
							}
							if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
							{
								Forwards = Forwards + "class " + FilenameWithoutNamespace + ";" + CommonLiterals.NewLine;
							}
							else
							{
								Forwards = Forwards + "ref class " + FilenameWithoutNamespace + ";" + CommonLiterals.NewLine;
							}
						}
					}
				}
				else
				{
					// Group the forward declarations by namespace.
					Dictionary<string, List<TypeNameData>> Namespaces = new Dictionary<string, List<TypeNameData>>();
					// Groups by the text before the key's last dot, so "A.B.Foo" goes under "A.B".
					// A key with no dot, or with a dot at its start or end, goes under the empty
					// group.
					foreach (string FilenameWithoutNamespace in ForwardDeclarationFileData.Keys)
					{
						int LastDotLocation = FilenameWithoutNamespace.LastIndexOf('.');
						if (LastDotLocation > 0 && LastDotLocation < FilenameWithoutNamespace.Length - 1)
						{
							string NamespaceName = FilenameWithoutNamespace.Substring(0, LastDotLocation);
							if (!Namespaces.ContainsKey(NamespaceName))
							{
								Namespaces.Add(NamespaceName, new List<TypeNameData>());
							}
							Namespaces[NamespaceName].Add(ForwardDeclarationFileData[FilenameWithoutNamespace]);
						}
						else
						{
							if (!Namespaces.ContainsKey(""))
							{
								Namespaces.Add("", new List<TypeNameData>());
							}
							Namespaces[""].Add(ForwardDeclarationFileData[FilenameWithoutNamespace]);
						}
					}

					foreach (string NamespaceName in Namespaces.Keys)
					{
						// The empty group is declared at global scope without indentation and
						// followed by a blank line.
						if (NamespaceName == "")
						{
							foreach (TypeNameData TypeData in Namespaces[NamespaceName])
							{
								if (TypeData.Prefix.Length > 0)
								{
									Forwards = Forwards + TypeData.Prefix + CommonLiterals.NewLine;
								}
								if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
								{
									Forwards = Forwards + "class " + TypeData.Name + ";" + CommonLiterals.NewLine;
								}
								else
								{
									Forwards = Forwards + "ref class " + TypeData.Name + ";" + CommonLiterals.NewLine;
								}
							}
							Forwards = Forwards + CommonLiterals.NewLine;
							continue;
						}
						string[] NamespaceParts = NamespaceName.Split('.');
						string Indent;
						// Opens either one "namespace A.B" block or one nested block per part,
						// each indented by its depth; for "A.B", "namespace B" is indented once.
						if (ProgramFiles.UsingNamespaceOperator)
						{
							Forwards = Forwards + "namespace " + NamespaceName + CommonLiterals.NewLine;
							Forwards = Forwards + "{" + CommonLiterals.NewLine;
						}
						else
						{
							for (int Counter = 0; Counter < NamespaceParts.Length; Counter++)
							{
								if (Counter == 0)
								{
									Indent = "";
								}
								else
								{
									Indent = CommonLiterals.StrDup(Counter, OutputFormatting.IndentString);
								}
								Forwards = Forwards + Indent + "namespace " + NamespaceParts[Counter].Trim() + CommonLiterals.NewLine;
								Forwards = Forwards + Indent + "{" + CommonLiterals.NewLine;
							}
						}
						// Prefix lines are unindented. Declarations are indented once inside a
						// single block, or by the nesting depth inside nested blocks.
						foreach (TypeNameData TypeData in Namespaces[NamespaceName])
						{
							if (TypeData.Prefix.Length > 0)
							{
								Forwards = Forwards + TypeData.Prefix + CommonLiterals.NewLine;
							}
							if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
							{
								if (ProgramFiles.UsingNamespaceOperator)
								{
									Forwards = Forwards + OutputFormatting.IndentString + "class " + TypeData.Name + ";" + CommonLiterals.NewLine;
								}
								else
								{
									Forwards = Forwards + CommonLiterals.StrDup(NamespaceParts.Length, OutputFormatting.IndentString) + "class " + TypeData.Name + ";" + CommonLiterals.NewLine;
								}
							}
							else if (ProgramFiles.UsingNamespaceOperator)
							{
								Forwards = Forwards + OutputFormatting.IndentString + "ref class " + TypeData.Name + ";" + CommonLiterals.NewLine;
							}
							else
							{
								Forwards = Forwards + CommonLiterals.StrDup(NamespaceParts.Length, OutputFormatting.IndentString) + "ref class " + TypeData.Name + ";" + CommonLiterals.NewLine;
							}
						}
						if (ProgramFiles.UsingNamespaceOperator)
						{
							Forwards = Forwards + "}";
							Forwards = Forwards + CommonLiterals.NewLine;
						}
						else
						{
							// Closes the nested blocks innermost first, each at its own indent;
							// the last brace gets its line break at the end of the group.
							for (int Counter = NamespaceParts.Length - 1; Counter >= 0; Counter--)
							{
								if (Counter == 0)
								{
									Indent = "";
								}
								else
								{
									Indent = CommonLiterals.StrDup(Counter, OutputFormatting.IndentString);
								}
								Forwards = Forwards + Indent + "}";
								if (Counter > 0)
								{
									Forwards = Forwards + CommonLiterals.NewLine;
								}
							}
						}
						Forwards = Forwards + CommonLiterals.NewLine;
					}
				}
			}
			// The current file's forward-declaration set is declared at global scope, with each
			// filename used as the class name.
			if (ProgramFiles.SplitIntoMultipleFiles && NamespaceForwardDeclarationFilenames.ContainsKey(CPlusConversionState.CurrentTypenameFilename))
			{
				foreach (string TypeFilename in NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename])
				{
					if (CSharpConverter.ProgramLanguages.UsingNativeOnly)
					{
						Forwards = Forwards + "class " + TypeFilename + ";" + CommonLiterals.NewLine;
					}
					else
					{
						Forwards = Forwards + "ref class " + TypeFilename + ";" + CommonLiterals.NewLine;
					}
				}
			}
			if (Forwards.Length > 0)
			{
				if (Output.Length > 0)
				{
					Forwards = Output + CommonLiterals.NewLine + Forwards + CommonLiterals.NewLine;
				}
				else
				{
					Forwards = Forwards + CommonLiterals.NewLine;
				}
			}
			return Forwards;
		}
	}

	/// <summary>
	/// Builds the source file's include block: stdafx.h first when precompiled headers are on and
	/// this is not a snippet, then FilenameToRemove exactly as given, then the full-type includes
	/// as relative paths. Last come the headers of the types forward-declared in this file's
	/// header, so the source sees their complete definitions.
	/// </summary>
	internal static string TempHeaders(string FilenameToRemove, string CurrentFolder)
	{
		string Output = "";
		if (ProgramFiles.AddStdafxIncludeForPrecompiledHeaders && !ConversionScope.IsSnippet)
		{
			Output = Output + "#include \"stdafx.h\"" + CommonLiterals.NewLine;
		}
		string DesiredFilename;
		if (FilenameToRemove.Length > 0)
		{
			string TempString = Output;
			Output = TempString + "#include \"" + FilenameToRemove + "\"" + CommonLiterals.NewLine;
		}
		if (FullTypenameFilenames.Count > 0)
		{
			foreach (string TypenameFilename in FullTypenameFilenames)
			{
				DesiredFilename = ConvertFilenameToRelativePath(TypenameFilename, CurrentFolder);
				string TempString1 = Output;
				Output = TempString1 + "#include \"" + DesiredFilename + "\"" + CommonLiterals.NewLine;
			}
		}
		if (ProgramFiles.SplitIntoMultipleFiles)
		{
			if (NamespaceForwardDeclarationFilenames.ContainsKey(CPlusConversionState.CurrentTypenameFilename))
			{
				foreach (string TypenameFilename in NamespaceForwardDeclarationFilenames[CPlusConversionState.CurrentTypenameFilename])
				{
					string TempString2 = Output;
					Output = TempString2 + "#include \"" + TypenameFilename + ".h\"" + CommonLiterals.NewLine;
				}
			}
		}
		if (Output.Length > 0)
		{
			Output += CommonLiterals.NewLine;
		}
		return Output;
	}

	/// <summary>
	/// Makes Input relative to Current by climbing one "../" for each '/'. With Current "src/a/"
	/// and Input "src/a/Foo.h" the prefix is cut, giving "Foo.h". If the common root is "src/" and
	/// Current is "src/b/", the remainder "b/" has one slash, giving "../a/Foo.h". With no common
	/// root, every '/' in Current adds a "../". An empty Current returns Input unchanged.
	/// </summary>
	private static string ConvertFilenameToRelativePath(string Input, string Current)
	{
		if (Current.Length > 0)
		{
			if (CommonLiterals.StartsWith(Input, Current, false, false))
			{
				return Input.Substring(Current.Length);
			}
			string Common = ParseProjects.GetOutputFolderPathCommonRoot(Input, Current);
			if (Common.Length > 0)
			{
				string ReferenceRemainder = Current.Substring(Common.Length);
				// Each folder left in the current path needs a "../".
				int SlashCount = CommonLiterals.CountCharacter(ReferenceRemainder, '/', false);
				return CommonLiterals.StrDup(SlashCount, "../") + Input.Substring(Common.Length);
			}
			return CommonLiterals.StrDup(CommonLiterals.CountCharacter(Current, '/', false), "../") + Input;
		}
		return Input;
	}
}

/// <summary>
/// Holds a type name found at a position in the code, along with the namespace written for it.
/// </summary>
internal class TypenameReference
{
	internal string Name;
	internal string Namespace;
	internal int Location;
	internal bool IsPredefined;

	internal TypenameReference(string TypeName, string TypeNamespace, int TypeLocation)
	{
		Name = TypeName;
		Namespace = TypeNamespace;
		Location = TypeLocation;
		// Only an unqualified name can count as predefined: ("int", "", 5) is checked against
		// PredefinedTypes, while ("int", "System", 5) is always false.
		IsPredefined = TypeNamespace.Length == 0 && PredefinedTypes.IsPredefinedType(Name);
	}
}
