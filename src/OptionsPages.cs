/*
 * Maps options page titles to the forms that edit them. Pages lists the pages in display order,
 * some with an image, and builds a new list on each read. CreateForm makes a new form for a title
 * by matching it against the same constants, and every title in Pages has a form there. The titles
 * serve as both display text and lookup keys, so a title changed in one place must also match in
 * the other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

internal static class OptionsPages { const string StringReplacements = "Custom String Replacements";
 const string CodeFormatting = "Code Formatting Options";
 const string NewLines = "New Line Options";
 const string ConversionMessages = "Conversion Message Options";
 const string FileEncoding = "File Encoding Options";
 const string Diagnostics = "Diagnostic Options";
 /// <summary>
 /// A doubled ampersand shows as one literal ampersand in Windows Forms text, but the key keeps
 /// both characters, so callers must pass the title exactly as stored.
 /// </summary>
 const string TypeMemberReplacements = "Type && Member Replacements";
 const string OverrideTypeHandling = "Override Type Handling";
 const string Cpp11 = "C++11 Options";
 const string HeaderFiles = "Header File Options";
 const string StringConversion = "String Conversion Options for Native C++ Output";
 const string PropertyConversion = "Property Conversion Options for Native C++ Output";
 const string RegionOptions = "Preprocessor #region Options for Native C++ Output";
 const string ProjectConversionGroups = "Project Conversion Groups";
 const string Miscellaneous = "Miscellaneous Options";
 const string PrePostAdjustments = "Pre && Post Conversion Adjustments";
 const string MiscNativeOptions = "Misc. Conversion Options for Native C++ Output";
 const string LegacyEnumValues = "Legacy Enum Values for Native C++ Output";
 /// <summary>
 /// Matching is exact and case-sensitive. An unknown title gives null, so callers must check the
 /// result before showing the form.
 /// </summary>
 internal static Form CreateForm(string title)
 {
  string page = title;
  switch (page)
  {
   case Diagnostics:
    return new Copyright_LorriVik_g840();
   case StringReplacements:
    return new Copyright_LorriVik_g835();
   case TypeMemberReplacements:
    return new _g908();
   case CodeFormatting:
    return new _g844();
   case NewLines:
    return new _g853();
   case ConversionMessages:
    return new _g848();
   case FileEncoding:
    return new _g842(false);
   case Cpp11:
    return new _g827();
   case OverrideTypeHandling:
    return new Copyright_LorriVik_g830();
   case HeaderFiles:
    return new _g828();
   case StringConversion:
    return new _g829();
   case PropertyConversion:
    return new _g831();
   case RegionOptions:
    return new _g832();
   case ProjectConversionGroups:
    return new Copyright_LorriVik_g860();
   case Miscellaneous:
    return new _g1942();
   case PrePostAdjustments:
    return new _g1943();
   case MiscNativeOptions:
    return new _g852();
   case LegacyEnumValues:
    return new _g1941();
   default:
    return null;
  }
 }
 /// <summary>
 /// The order here is the display order and does not depend on the order of cases in CreateForm.
 /// </summary>
 internal static List<OptionsPage> Pages
 {
  get
  {
   return new List<OptionsPage>()
   {
    new OptionsPage(CodeFormatting, CSharpToCPlus.Properties.Resources.FormattingPng),
    new OptionsPage(NewLines, null),
    new OptionsPage(TypeMemberReplacements, null),
    new OptionsPage(StringReplacements, CSharpToCPlus.Properties.Resources.StringReplacementsPng),
    new OptionsPage(Cpp11, null),
    new OptionsPage(ConversionMessages, CSharpToCPlus.Properties.Resources.MessagesPng),
    new OptionsPage(HeaderFiles, null),
    new OptionsPage(FileEncoding, CSharpToCPlus.Properties.Resources.FileEncodingPng),
    new OptionsPage(OverrideTypeHandling, null),
    new OptionsPage(MiscNativeOptions, null),
    new OptionsPage(StringConversion, null),
    new OptionsPage(PropertyConversion, null),
    new OptionsPage(RegionOptions, null),
    new OptionsPage(ProjectConversionGroups, CSharpToCPlus.Properties.Resources.ProjectConversionGroupsPng),
    new OptionsPage(LegacyEnumValues, null),
    new OptionsPage(PrePostAdjustments, null),
    new OptionsPage(Diagnostics, null),
    new OptionsPage(Miscellaneous, CSharpToCPlus.Properties.Resources.MiscellaneousOptionsPng),
   };
  }
 }
 internal static bool IsProjectConversionGroups(string title)
 {
  return title == ProjectConversionGroups;
 }
 /// <summary>
 /// Only the file encoding and project conversion groups pages report false; every other title,
 /// including an unknown one, reports true.
 /// </summary>
 internal static bool IsStandardPage(string title)
 {
  switch (title)
  {
   case FileEncoding:
   case ProjectConversionGroups:
    return false;
  }
  return true;
 }
}
