/*
 * Converts a set of source files into C++ output in passes that each cover the whole set. The
 * constructor fixes one output path per file. ConvertStatements then runs statement resolution,
 * header translation, four commenting passes and the final syntax-tree conversion, each over every
 * file before the next starts, and collects the text into allResults and allHeaderResults. Header
 * translation can drop files from the same work list that later passes walk and add generated
 * headers to it. AppCore.abortRequested is checked between files, and the finally block resets the
 * shared ConversionState and cleans up every remaining conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace CSharpToCPlusPlus
{
    internal sealed class ProjectConverter
    {
        private readonly string destinationRootDir;
        private readonly bool commentUntranslatableStatements;
        /// <summary>
        /// Sum of the pushed counts from statement resolution over all files; it only grows and is
        /// not reset between calls.
        /// </summary>
        public int neededFixupsCount { get; private set; }

        /// <summary>
        /// Work list for every pass; header translation may remove entries and append generated
        /// headers, and ContainsDestination searches it to keep output paths unique.
        /// </summary>
        private readonly List<ConversionSource> conversions = new List<ConversionSource>();

        public List<TranslationResultEntry> allResults { get; } = new List<TranslationResultEntry>();
        /// <summary>
        /// Filled only when commenting of untranslatable statements is on and a file produced
        /// declarations or omissions, so it can hold fewer entries than allResults.
        /// </summary>
        public List<TranslationResultEntry> allHeaderResults { get; } = new List<TranslationResultEntry>();

        public ProjectConverter( IReadOnlyList<string> sourceFullPaths, string sourceRootDir,
                                 string destinationRootDir, IReadOnlyList<string> sourceRelativePaths,
                                 bool preserveFolderStructure )
        {
            this.destinationRootDir = destinationRootDir;
            // Read once here, so changing the setting during a run does not affect this converter.
            this.commentUntranslatableStatements = ProjectConversionSettings.commentUntranslatableStatements;

            // sourceRelativePaths is indexed in parallel with sourceFullPaths and must have at
            // least as many entries when folder structure is not preserved.
            for ( int i = 0; i < sourceFullPaths.Count; i++ )
            {
                string destPath;
                string extension = ProjectConversionSettings.useHppExtension ?
                                   Options.Current.HppExtension : ".h";

                if ( preserveFolderStructure )
                {
                    destPath = SourceUtility.GetDestinationPath( sourceFullPaths[ i ], sourceRootDir, destinationRootDir, false, true );
                    // Replaces the trailing rename extension by cutting RenameExtension.Length
                    // characters and appending the header extension; for example, if that
                    // extension is three characters long, a path ending in Foo.cs becomes one
                    // ending in Foo.h. A name shorter than the cut throws from the range.
                    destPath = destPath[ 0..^ProductInfo.RenameExtension.Length ] + extension;
                }
                else if ( sourceRelativePaths[ i ] is null || sourceRelativePaths[ i ].Length == 0 )
                {
                    string headerFileName = Path.GetFileName( sourceFullPaths[ i ] )[ 0..^ProductInfo.RenameExtension.Length ] + extension;
                    destPath = destinationRootDir + Path.DirectorySeparatorChar + headerFileName;
                }
                else
                {
                    string subdir = destinationRootDir + Path.DirectorySeparatorChar + sourceRelativePaths[ i ];

                    if ( !Directory.Exists( subdir ) )
                        Directory.CreateDirectory( subdir );

                    string headerFileName = Path.GetFileName( sourceFullPaths[ i ] )[ 0..^ProductInfo.RenameExtension.Length ] + extension;
                    destPath = subdir + Path.DirectorySeparatorChar + headerFileName;
                }

                conversions.Add( new ConversionSource( sourceFullPaths[ i ], destPath, destinationRootDir ) );
            }
        }

        public async Task ConvertStatements()
        {
            bool fixUpsNeeded = false;
            bool displaceHeaders = false;
            string pathAfterUnusedSubdirectories = null;
            Encoding enc = null;

            ConversionState.conversionIsActive = true;

            try
            {
                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;

                    int pushed;
                    string str = StatementResolver.TryToResolveStatementsConversion( conversion.code, out pushed, false, false, conversion.originalDirectory, false );
                    neededFixupsCount += pushed;
                    conversion.SetConvertedCode( str, "" );
                }

                // One dictionary serves all files, so header state gathered from one file is seen
                // when the next is translated, and its keys later name the generated headers.
                Dictionary<string, HeaderState> dictionary = new Dictionary<string, HeaderState>();
                bool headerFixUpsNeeded = false;

                var list1 = new List<ConversionSource>();

                foreach ( ConversionSource conversion in conversions )
                {
                    string translation = conversion.code;
                    // fixUpsNeeded and displaceHeaders are passed by reference and not reset here,
                    // so whatever value TranslateHeaders leaves in them carries into the next
                    // file.
                    HeaderTranslation.TranslateHeaders( ref translation, Path.GetDirectoryName( conversion.destFullPath ), conversion.destination, dictionary,
                                                        ref fixUpsNeeded, ref displaceHeaders );
                    if ( AppCore.abortRequested )
                        return;

                    conversion.SetConvertedCode( translation, "" );

                    // headerFixUpsNeeded stays true once any file reports fix-ups, and list1
                    // gathers the files flagged for displacement.
                    if ( fixUpsNeeded )
                        headerFixUpsNeeded = true;
                    if ( displaceHeaders )
                        list1.Add( conversion );
                }

                // Displaced files are dropped and generated headers added only when some file
                // needed fix-ups; otherwise list1 is ignored.
                if ( headerFixUpsNeeded )
                {
                    foreach ( var conversion in list1 )
                    {
                        // Cleaned up here because once removed it is out of the finally block's
                        // reach.
                        conversion.Cleanup();
                        conversions.Remove( conversion );
                    }

                    foreach ( string key in dictionary.Keys )
                    {
                        // GenerateHeader may set the output subdirectory and encoding by
                        // reference; values from earlier keys carry into later ones.
                        string generatedCode = dictionary[ key ].GenerateHeader( key, ref pathAfterUnusedSubdirectories, ref enc );
                        string extension = ProjectConversionSettings.useHppExtension ? Options.Current.HppExtension : ".h";
                        string str1 = key + extension;
                        string str3;
                        if ( pathAfterUnusedSubdirectories.Length <= 0 )
                        {
                            str3 = str1;
                        }
                        else
                        {
                            var str2 = pathAfterUnusedSubdirectories;
                            char separator = Path.DirectorySeparatorChar;
                            str3 = str2.ToString() + separator.ToString() + str1.ToString();
                        }
                        string item = str3;
                        int num1 = 0;
                        string str6;
                        // Picks a path no conversion uses yet: the key plus extension first, then
                        // the key followed by " - 2", " - 3" and so on. Example: if Types.h is
                        // taken, num1 becomes 1 and Types - 2.h is tried, then Types - 3.h.
                        // Headers appended for earlier keys are in the list and are avoided too;
                        // the comparison is exact string equality.
                        for ( ; ContainsDestination( item ); item = str6 )
                        {
                            ++num1;
                            string str4 = key + " - " + ( num1 + 1 ).ToString() + extension;
                            string str5;
                            if ( pathAfterUnusedSubdirectories.Length <= 0 )
                            {
                                str5 = str4;
                            }
                            else
                            {
                                var str2 = pathAfterUnusedSubdirectories;
                                char separator = Path.DirectorySeparatorChar;
                                str5 = str2.ToString() + separator.ToString() + str4.ToString();
                            }
                            str6 = str5;
                        }
                        // The chosen path is both source and destination of the new entry, which
                        // gets the generated code directly, skips the two earlier passes and goes
                        // through all later ones.
                        ConversionSource conversionSource = new ConversionSource( item, item, destinationRootDir );
                        conversionSource.SetSourceEncoding( enc );
                        conversionSource.SetConvertedCode( generatedCode, "" );
                        conversions.Add( conversionSource );
                    }
                }
                dictionary.Clear();

                // Each commenting tier runs over every file before the next tier starts, in order
                // from FirstTier to FourthTier.
                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;
                    CommentHelper.CommentUntranslatableUsingSyntax( conversion.code, CommentingPass.FirstTier, false,
                                                                    conversion.sourceDir, conversion.fileName );
                }

                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;
                    CommentHelper.CommentUntranslatableUsingSyntax( conversion.code, CommentingPass.SecondTier, false,
                                                                    conversion.sourceDir, conversion.fileName );
                }

                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;
                    CommentHelper.CommentUntranslatableUsingSyntax( conversion.code, CommentingPass.ThirdTier, false,
                                                                    conversion.sourceDir, conversion.fileName );
                }

                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;
                    CommentHelper.CommentUntranslatableUsingSyntax( conversion.code, CommentingPass.FourthTier, false,
                                                                    conversion.sourceDir, conversion.fileName );
                }

                Utility.GCCollect();

                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;

                    // Awaiting a short delay yields once per file, letting the caller's context
                    // run between conversions.
                    await Task.Delay( 5 );

                    string translatedSource, declarationsAndOmissionsSource;
                    // The final conversion yields the translated code and separate
                    // declarations-and-omissions text, and both are stored back on the conversion.
                    SyntaxTreeToCPlusPlus.Convert( conversion.code, false, false, false,
                                                   commentUntranslatableStatements, out translatedSource, out declarationsAndOmissionsSource,
                                                   conversion.sourceDir, conversion.fileName );
                    conversion.SetConvertedCode( translatedSource, declarationsAndOmissionsSource );
                }

                foreach ( ConversionSource conversion in conversions )
                {
                    if ( AppCore.abortRequested )
                        return;

                    ConversionState.currentSourcePath = conversion.sourceFullPath;

                    // Loose file-scope fragments are cleared and leading line breaks trimmed; each
                    // file gives exactly one allResults entry.
                    string translated = TranslationUtility.ClearLooseFileScopeFragment( conversion.code, false, conversion.sourceDir, false ).TrimStart( '\n', '\r' );
                    allResults.Add( new TranslationResultEntry( translated, conversion.destination, conversion.destFullPath ) );
                    // A header entry aimed at the file's headerFullPath is added only when
                    // commenting is on and the declarations text is not empty.
                    if ( commentUntranslatableStatements && conversion.declarationsAndOmissions.Length > 0 )
                    {
                        string declarationsAndOmissionsTranslated = TranslationUtility.ClearLooseFileScopeFragment(
                            conversion.declarationsAndOmissions, true, conversion.sourceDir, false ).TrimStart( '\n', '\r' );
                        allHeaderResults.Add( new TranslationResultEntry(
                            declarationsAndOmissionsTranslated, conversion.destination,
                            conversion.headerFullPath ) );
                    }
                }
            }
            finally
            {
                // Runs after an abort return or an exception too, so the shared state is reset and
                // every conversion still in the list is cleaned up.
                ConversionState.conversionIsActive = false;
                ConversionState.currentSourcePath = null;
                foreach ( ConversionSource conversion in conversions )
                    conversion.Cleanup();
            }
        }

        /// <summary>
        /// Linear search of the current work list by exact destination path; true if any entry
        /// already writes to that path.
        /// </summary>
        private bool ContainsDestination( string destFullPath )
        {
            foreach ( ConversionSource conversion in conversions )
            {
                if ( conversion.destFullPath == destFullPath )
                    return true;
            }

            return false;
        }
    }
}
