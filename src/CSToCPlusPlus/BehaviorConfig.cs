/*
 * Scans converted C++ text for standard and boost library names, such as std::map,
 * boost::trim_copy or std::mutex, and records each name found in a public boolean flag.
 * SpecialHandlingNoteCheckText does the scanning and can be called on many pieces of text in turn.
 * Because it only ever sets flags to true, the flags accumulate across calls. Several checks also
 * read ConverterSettings, so the same text can raise different flags under different settings. The
 * lookups go through StringFunctions.IndexOfOutsideLiterals, where a result above -1 counts as a
 * match.
 */
using System;
using NativeLockConversion = LockOption;
using NativeStringLiteralMacroChoices = StringLiteralMacro;
using NativeSmartFlavors = SmartPointerOption;

namespace CSToCPlusPlus
{
	internal class BehaviorConfig
	{
		/// <summary>
		/// Each flag starts false. SpecialHandlingNoteCheckText sets some of them and never clears
		/// any. It does not touch FStreamUsed, StringStreamUsed, MathUsed, LimitsUsed,
		/// FunctionalUsed, the two exception flags, CStringUsed, AlgorithmUsed or ThreadUsed, which
		/// are left to whatever code assigns these public fields.
		/// </summary>
		public bool StringUsed;
		public bool DictionaryUsed;
		public bool UnorderedMapUsed;
		public bool ArrayUsed;
		public bool ListUsed;
		public bool DequeUsed;
		public bool StackUsed;
		public bool SetUsed;
		public bool FStreamUsed;
		public bool StringStreamUsed;
		public bool MathUsed;
		public bool LimitsUsed;
		public bool FunctionalUsed;
		public bool ThrowingExceptionUsed;
		public bool CatchingExceptionUsed;
		public bool StringLiteralMacroUsed;
		public bool BoostStringUsed;
		public bool BoostTrimUsed;
		public bool BoostStartsEndsWithUsed;
		public bool BoostCaseConversionUsed;
		public bool BoostReplaceAllUsed;
		public bool BoostOptionalUsed;
		public bool BoostPointerUsed;
		public bool CStringUsed;
		public bool AlgorithmUsed;
		public bool PairUsed;
		public bool TupleUsed;
		public bool BoostCriticalSection;
		public bool MutexUsed;
		public bool ThreadUsed;
		/// <summary>
		/// Runs a fixed series of independent checks over text and returns nothing. Each check is
		/// skipped when its flag is already true, so once a feature has been seen, later calls do
		/// not search for it again.
		/// </summary>
		internal void SpecialHandlingNoteCheckText(string text)
		{
			// ArrayUsed can be raised in two ways: here by "array<", only while
			// ConvertArraysToVectors is on, and again below by "std::vector" whatever that setting
			// is.
			if (ArrayUsed == false && ConverterSettings.ConvertArraysToVectors && (StringFunctions.IndexOfOutsideLiterals(text, "array<", 0, false, true) > -1))
			{
				ArrayUsed = true;
			}
			if (StringUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::wstring", 0, false, true) > -1))
			{
				StringUsed = true;
			}
			if (DictionaryUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::map", 0, false, true) > -1))
			{
				DictionaryUsed = true;
			}
			if (UnorderedMapUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::unordered_map", 0, false, true) > -1))
			{
				UnorderedMapUsed = true;
			}
			if (ArrayUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::vector", 0, false, true) > -1))
			{
				ArrayUsed = true;
			}
			if (ListUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::list", 0, false, true) > -1))
			{
				ListUsed = true;
			}
			if (DequeUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::deque", 0, false, true) > -1))
			{
				DequeUsed = true;
			}
			if (StackUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::stack", 0, false, true) > -1))
			{
				StackUsed = true;
			}
			if (SetUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::set", 0, false, true) > -1))
			{
				SetUsed = true;
			}
			// Either the type name or its make_ helper is enough; text holding only
			// std::make_pair(a, b) still sets PairUsed, and the tuple check below works the same
			// way.
			if ((PairUsed == false) && (StringFunctions.IndexOfOutsideLiterals(text, "std::pair", 0, false, true) > -1 || (StringFunctions.IndexOfOutsideLiterals(text, "std::make_pair", 0, false, true) > -1)))
			{
				PairUsed = true;
			}
			if ((TupleUsed == false) && (StringFunctions.IndexOfOutsideLiterals(text, "std::tuple", 0, false, true) > -1 || (StringFunctions.IndexOfOutsideLiterals(text, "std::make_tuple", 0, false, true) > -1)))
			{
				TupleUsed = true;
			}
			// Unlike the other checks, this one uses plain Contains, so any double quote in text
			// counts, inside a literal or not. It applies only while the StringLiteralMacro
			// setting is UnderscoreTMacro.
			if (StringLiteralMacroUsed == false && text.Contains("\"") && ConverterSettings.StringLiteralMacro == NativeStringLiteralMacroChoices.UnderscoreTMacro)
			{
				StringLiteralMacroUsed = true;
			}
			// Only the mutex name that matches the chosen locking conversion is searched for:
			// StdLockGuard checks std::mutex, BoostScopedLock checks boost::mutex, and any other
			// setting checks neither.
			if (ConverterSettings.LockingConversion == NativeLockConversion.StdLockGuard)
			{
				if (MutexUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "std::mutex", 0, false, true) > -1))
				{
					MutexUsed = true;
				}
			}
			else if (ConverterSettings.LockingConversion == NativeLockConversion.BoostScopedLock)
			{
				if (BoostCriticalSection == false && (StringFunctions.IndexOfOutsideLiterals(text, "boost::mutex", 0, false, true) > -1))
				{
					BoostCriticalSection = true;
				}
			}
			if (BoostOptionalUsed == false)
			{
				if ((StringFunctions.IndexOfOutsideLiterals(text, "boost::optional", 0, false, true) > -1 || (StringFunctions.IndexOfOutsideLiterals(text, "boost::none", 0, false, true) > -1)))
				{
					BoostOptionalUsed = true;
				}
			}
			if (BoostTrimUsed == false)
			{
				// Any one of the three trim names is enough. Each boost string check sets the
				// shared BoostStringUsed flag along with its own, so BoostStringUsed becomes true
				// once any trim, starts/ends-with, case conversion or replace_all name has been
				// seen.
				if ((StringFunctions.IndexOfOutsideLiterals(text, "boost::trim_copy", 0, false, true) > -1 || (StringFunctions.IndexOfOutsideLiterals(text, "boost::trim_left_copy", 0, false, true) > -1)) || (StringFunctions.IndexOfOutsideLiterals(text, "boost::trim_right_copy", 0, false, true) > -1))
				{
					BoostStringUsed = true;
					BoostTrimUsed = true;
				}
			}
			if (BoostStartsEndsWithUsed == false)
			{
				if ((StringFunctions.IndexOfOutsideLiterals(text, "boost::starts_with", 0, false, true) > -1 || (StringFunctions.IndexOfOutsideLiterals(text, "boost::ends_with", 0, false, true) > -1)))
				{
					BoostStringUsed = true;
					BoostStartsEndsWithUsed = true;
				}
			}
			if (BoostCaseConversionUsed == false)
			{
				if ((StringFunctions.IndexOfOutsideLiterals(text, "boost::to_upper_copy", 0, false, true) > -1 || (StringFunctions.IndexOfOutsideLiterals(text, "boost::to_lower_copy", 0, false, true) > -1)))
				{
					BoostStringUsed = true;
					BoostCaseConversionUsed = true;
				}
			}
			if (BoostReplaceAllUsed == false && (StringFunctions.IndexOfOutsideLiterals(text, "boost::replace_all_copy", 0, false, true) > -1))
			{
				BoostStringUsed = true;
				BoostReplaceAllUsed = true;
			}
			// BoostPointerUsed is checked only while UseNativeSmartPtr is on. shared_from_this
			// sets it whatever the flavor; otherwise the names searched follow
			// NativeSmartPointerFlavor, so with the StdSmartPtr flavor, std::shared_ptr or
			// std::make_shared also set this flag.
			if (BoostPointerUsed == false && ConverterSettings.UseNativeSmartPtr)
			{
				if ((StringFunctions.IndexOfOutsideLiterals(text, "shared_from_this", 0, false, true) > -1))
				{
					BoostPointerUsed = true;
				}
				else
				{
					if (ConverterSettings.NativeSmartPointerFlavor == NativeSmartFlavors.StdSmartPtr)
					{
						if ((StringFunctions.IndexOfOutsideLiterals(text, "std::shared_ptr", 0, false, true) > -1) || (StringFunctions.IndexOfOutsideLiterals(text, "std::make_shared", 0, false, true) > -1))
						{
							BoostPointerUsed = true;
						}
					}
					else if (ConverterSettings.NativeSmartPointerFlavor == NativeSmartFlavors.BoostSmartPtr)
					{
						if ((StringFunctions.IndexOfOutsideLiterals(text, "boost::shared_ptr", 0, false, true) > -1) || (StringFunctions.IndexOfOutsideLiterals(text, "boost::make_shared", 0, false, true) > -1))
						{
							BoostPointerUsed = true;
						}
					}
				}
			}
		}
	}
}
