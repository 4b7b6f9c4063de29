/*
 * Reads and writes the font family and size for four code panes through the settings service:
 * snippet input, snippet output, project original source and project converted target. Each pane
 * has its own pair of keys, and each Get method passes a platform default family and a size of 14
 * as fallback arguments. The matching Save method writes the same two keys, so a value saved for
 * one pane is read back only by that pane's Get method.
 */
using System;
using SettingsService = DorbevoSettings;

namespace CSharpToCPlusPlus
{
    internal static class FontSettings
    {
        /// <summary>
        /// Set once in the static constructor and passed as the family fallback by all four Get
        /// methods.
        /// </summary>
        private static string _defaultFontFamilyName;
        /// <summary>
        /// Passed as the size fallback by all four Get methods.
        /// </summary>
        private const float _defaultFontSize = 14;

        /// <summary>
        /// Keys come in family and size pairs, one pair per pane; renaming a key stops the matching
        /// Get from reading values stored under the old name.
        /// </summary>
        private const string _snippetSourceFontFamilyKey = "snippet_source_font_family_name";
        private const string _snippetSourceFontSizeKey = "snippet_source_font_size_avalonia";
        private const string _snippetTargetFontFamilyKey = "snippet_target_font_family_name";
        private const string _snippetTargetFontSizeKey = "snippet_target_font_size_avalonia";
        private const string _originalCodeFontFamilyKey = "original_code_font_family_name";
        private const string _originalCodeFontSizeKey = "original_code_font_size_avalonia";
        private const string _convertedCodeFontFamilyKey = "converted_code_font_family_name";
        private const string _convertedCodeFontSizeKey = "converted_code_font_size_avalonia";

        static FontSettings()
        {
            // Any platform reported as Unix gets Noto Mono; every other value, Windows included,
            // gets Consolas.
            if ( Environment.OSVersion.Platform == PlatformID.Unix )
                _defaultFontFamilyName = "Noto Mono";
            else
                _defaultFontFamilyName = "Consolas";
        }

        /// <summary>
        /// Family and size are read separately, so a stored family can pair with the default size,
        /// and the reverse.
        /// </summary>
        public static void GetSnippetInputSettings( out string fontFamilyName, out float fontSize )
        {
            fontFamilyName = SettingsService.GetString( _snippetSourceFontFamilyKey, _defaultFontFamilyName );
            fontSize = SettingsService.GetFloat( _snippetSourceFontSizeKey, _defaultFontSize );
        }

        public static void GetSnippetOutputSettings( out string fontFamilyName, out float fontSize )
        {
            fontFamilyName = SettingsService.GetString( _snippetTargetFontFamilyKey, _defaultFontFamilyName );
            fontSize = SettingsService.GetFloat( _snippetTargetFontSizeKey, _defaultFontSize );
        }

        public static void GetConvertProjectsOriginalSourceSettings( out string fontFamilyName, out float fontSize )
        {
            fontFamilyName = SettingsService.GetString( _originalCodeFontFamilyKey, _defaultFontFamilyName );
            fontSize = SettingsService.GetFloat( _originalCodeFontSizeKey, _defaultFontSize );
        }

        public static void GetConvertProjectsConvertedTargetSettings( out string fontFamilyName, out float fontSize )
        {
            fontFamilyName = SettingsService.GetString( _convertedCodeFontFamilyKey, _defaultFontFamilyName );
            fontSize = SettingsService.GetFloat( _convertedCodeFontSizeKey, _defaultFontSize );
        }

        /// <summary>
        /// Writes the family and then the size under the snippet input keys that
        /// GetSnippetInputSettings reads.
        /// </summary>
        public static void SaveSnippetInputSettings( string fontFamilyName, float fontSize )
        {
            SettingsService.SetString( _snippetSourceFontFamilyKey, fontFamilyName );
            SettingsService.SetFloat( _snippetSourceFontSizeKey, fontSize );
        }

        public static void SaveSnippetOutputSettings( string fontFamilyName, float fontSize )
        {
            SettingsService.SetString( _snippetTargetFontFamilyKey, fontFamilyName );
            SettingsService.SetFloat( _snippetTargetFontSizeKey, fontSize );
        }

        public static void SaveConvertProjectsOriginalSourceSettings( string fontFamilyName, float fontSize )
        {
            SettingsService.SetString( _originalCodeFontFamilyKey, fontFamilyName );
            SettingsService.SetFloat( _originalCodeFontSizeKey, fontSize );
        }

        public static void SaveConvertProjectsConvertedTargetSettings( string fontFamilyName, float fontSize )
        {
            SettingsService.SetString( _convertedCodeFontFamilyKey, fontFamilyName );
            SettingsService.SetFloat( _convertedCodeFontSizeKey, fontSize );
        }
    }
}
