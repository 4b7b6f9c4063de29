/*
 * Defines the display names of the option sections, a fixed list of sections, and a filter that
 * hides some sections depending on product edition flags. AllSections does not call
 * IsSectionAvailable, so its entries are not filtered by edition.
 */
using System.Collections.Generic;

namespace CSharpToCPlusPlus
{
    internal static class OptionsSectionNames
    {
        /// <summary>
        /// These values are display text and also what IsSectionAvailable compares against, so a
        /// section name passed in must match the string exactly, including case.
        /// </summary>
        public const string CustomStringReplacements = "Custom String Replacements";
        public const string WhiteSpaceFormattingOptions = "White Space Formatting Options";
        public const string ConversionMessageOptions = "Conversion Message Options";
        public const string AdditionsAndOmissions = "Additions and Omissions";
        public const string TypeAndMemberReplacements = "Type and Member Replacements";
        public const string NamingConventions = "Naming Conventions";
        public const string PackageAndFileOptions = "Package and File Options";
        public const string LibraryFreeFunctionReplacements = "Library Free Function Replacements";
        public const string HeaderFileOptions = "Header File Options";
        public const string SystemHeaders = "System Headers";
        public const string AdditionalStackAllocationTypes = "Additional Stack Allocation Types";
        /// <summary>
        /// Has the same text as HeaderFileOptions, so the two constants compare equal.
        /// </summary>
        public const string HeaderFileSettings = "Header File Options";
        public const string MemoryManagement = "Memory Management";
        public const string StandardLibraryOptions = "Standard Library Options";
        public const string ProjectConversionGroups = "Project Conversion Groups";
        public const string SnippetAndFolderConversionAssemblies = "Snippet and Folder Conversion Assemblies";
        public const string AssumedImportedNamespacesForSnippets = "Assumed Imported Namespaces for Snippets";
        public const string IgnoredAssembliesForProjectConversion = "Ignored Assemblies for Project Conversion";
        public const string ProjectConversionOptions = "Project Conversion Options";
        public const string OmitTypesFromConversion = "Omit Types from Conversion";
        public const string MiscellaneousOptions = "Miscellaneous Options";
        public const string CPlusPlusTypesToConvertToCSharpStructs = "C++ Types to Convert to C# Structs";
        public const string DotNetToJavaClassLibraryOptions = ".NET to Java Class Library Options";
        public const string JavaClassLibraryToDotNetOptions = "Java Class Library to .NET Options";
        public const string VBSyntaxOptions = "VB Syntax Options";
        public const string PreprocessorRegionOptions = "Preprocessor #region Options";
        public const string EnhancementOptions = "Enhancement Options";
        public const string MicrosoftVisualBasicNamespaceOptions = "Microsoft.VisualBasic Namespace Options";

        /// <summary>
        /// Builds a new read-only list on every access, in alphabetical order of the names; it
        /// holds 17 of the constants and leaves out others such as PackageAndFileOptions,
        /// SystemHeaders and ProjectConversionOptions.
        /// </summary>
        public static IReadOnlyList<string> AllSections
        {
            get
            {
                return new ReadOnlyArrayList<string>( new string[]
                {
                    AdditionalStackAllocationTypes,
                    AdditionsAndOmissions,
                    AssumedImportedNamespacesForSnippets,
                    ConversionMessageOptions,
                    CustomStringReplacements,
                    HeaderFileOptions,
                    IgnoredAssembliesForProjectConversion,
                    MemoryManagement,
                    MiscellaneousOptions,
                    NamingConventions,
                    OmitTypesFromConversion,
                    PreprocessorRegionOptions,
                    ProjectConversionGroups,
                    SnippetAndFolderConversionAssemblies,
                    StandardLibraryOptions,
                    TypeAndMemberReplacements,
                    WhiteSpaceFormattingOptions
                } );
            }
        }

        /// <summary>
        /// Starts from available and returns false at the first rule that hides the section; a name
        /// that matches no rule, including one that is none of the constants, returns true.
        /// Example: in a C++ to C# product, ProjectConversionGroups and
        /// IgnoredAssembliesForProjectConversion both return false, while MemoryManagement returns
        /// true.
        /// </summary>
        public static bool IsSectionAvailable( string sectionName )
        {
            // The package and system header sections are hidden only when the product flags mark
            // those features as absent.
            if ( ProductInfo.noPackageOptions && sectionName == PackageAndFileOptions )
                return false;

            if ( ProductInfo.noSystemHeaders && sectionName == SystemHeaders )
                return false;

            // C++ to C# and C++ to Java products hide the conversion groups section here, and the
            // later check on the same flags hides the ignored assemblies section.
            if ( ProductInfo.isCPlusPlusToCSharp || ProductInfo.isCPlusPlusToJava )
            {
                if ( sectionName == ProjectConversionGroups )
                    return false;
            }

            // Snippet and free editions hide the project conversion options section.
            if ( ProductInfo.isSnippetEdition || ProductInfo.isFreeEdition )
            {
                if ( sectionName == ProjectConversionOptions )
                    return false;
            }

            if ( ProductInfo.isCPlusPlusToCSharp || ProductInfo.isCPlusPlusToJava )
            {
                if ( sectionName == IgnoredAssembliesForProjectConversion )
                    return false;
            }

            return true;
        }
    }
}
