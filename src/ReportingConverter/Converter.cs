/*
 * Plain data holders: a conversion job's paths and options, a pair of a report-type string and an
 * item index, and a header of four strings. Conversion copies its constructor arguments into
 * public fields and also derives CsSettings from some of them.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ReportingConverter
{
    using ConversionSettings = global::AnonymousMethodInfo;

    internal class Conversion
    {
        internal string SrcFile;
        internal string OutputFile;
        internal string OutputFileNew;
        internal bool AsInclude;
        internal bool Merge;
        internal bool ForceOverwrite;
        internal bool HasConfiguration;
        internal int IndentReduction;
        internal int EndIndentReductionLine;
        internal List<ConversionPair> ConversionDefinitions;
        internal bool Error;
        internal bool OutputSubDirs;
        internal ConversionSettings CsSettings;
        internal Conversion(string srcFile, string outputFile, string outputFileNew, bool asInclude, bool merge, bool forceOverwrite, bool hasConfiguration, int indentReduction, int endIndentReductionLine, List<ConversionPair> conversionDefinitions, bool outputSubDirs, bool error)
        {
            SrcFile = srcFile;
            OutputFile = outputFile;
            OutputFileNew = outputFileNew;
            AsInclude = asInclude;
            Merge = merge;
            ForceOverwrite = forceOverwrite;
            HasConfiguration = hasConfiguration;
            IndentReduction = indentReduction;
            EndIndentReductionLine = endIndentReductionLine;
            // The list is stored by reference, so later changes by the caller to that list are
            // seen through ConversionDefinitions.
            ConversionDefinitions = conversionDefinitions;
            Error = error;
            OutputSubDirs = outputSubDirs;
            // Built once from the arguments, so later edits to Merge, IndentReduction or Error
            // leave CsSettings unchanged. The fourth argument is true only for a positive
            // reduction; for example, indentReduction 0 passes false and indentReduction 4 passes
            // true.
            CsSettings = new ConversionSettings(merge, false, false, (indentReduction > 0), indentReduction, endIndentReductionLine, error);
        }
    }
}
/// <summary>
/// Joins a report-type string with an integer item index.
/// </summary>
internal class ConversionPair
{
    internal string RepType;
    internal int ItemIndex;
    internal ConversionPair(string repType, int itemIndex)
    {
        RepType = repType;
        ItemIndex = itemIndex;
    }
}

/// <summary>
/// Holds an output encoding, a target version, a namespace and a class name, each stored exactly as
/// given.
/// </summary>
internal class Header
{
    public string OutputEncoding;
    public string TargetVersion;
    public string Namespace;
    public string Class;
    public Header(string outputEncoding, string targetVersion, string nameSpace, string className)
    {
        OutputEncoding = outputEncoding;
        TargetVersion = targetVersion;
        Namespace = nameSpace;
        Class = className;
    }
}
