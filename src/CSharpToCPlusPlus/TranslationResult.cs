/*
 * Translates one snippet of source text to C++ in a single call, running statement resolution, a
 * declaration-fragment check, four commenting passes, the syntax-tree conversion and a final
 * cleanup, in that order. Results go into translatedStatementsCode and, when commenting of
 * untranslatable statements is on, translatedHeaderCode; if the run stops early, both keep their
 * earlier values, which start empty.
 */
using System;

namespace CSharpToCPlusPlus
{
    internal sealed class TranslationResult
    {
        private readonly bool isMethodBody;
        private readonly string sourceDir;
        private readonly string fileName;
        private readonly bool commentUntranslatableStatements;

        public string source { get; private set; } = "";
        public string translatedStatementsCode { get; private set; } = "";
        public string translatedHeaderCode { get; private set; } = "";

        public TranslationResult( string source, bool isMethodBody, string sourceDir,
                                  string fileName, bool commentUntranslatableStatements )
        {
            this.source = source;
            this.isMethodBody = isMethodBody;
            this.sourceDir = sourceDir;
            this.fileName = fileName;
            this.commentUntranslatableStatements = commentUntranslatableStatements;
        }

        public void ConvertStatements()
        {
            ConversionState.conversionIsActive = true;

            try
            {
                int neededFixupsCount;
                // The fix-up count is received here but not kept.
                string converted = StatementResolver.TryToResolveStatementsConversion( source, out neededFixupsCount, true,
                                                                                       isMethodBody, sourceDir, false );

                // An abort or an empty resolution result ends the run before any result property
                // is updated.
                if ( AppCore.abortRequested || converted.Length == 0 )
                    return;

                // Decided once from the resolved code and passed to every commenting pass and to
                // the conversion.
                bool isADeclarationFragment = CommentHelper.IsDeclarationFragment( converted );

                CommentHelper.CommentUntranslatableUsingSyntax( converted, CommentingPass.FirstTier, isADeclarationFragment, sourceDir, fileName );
                if ( AppCore.abortRequested )
                    return;
                CommentHelper.CommentUntranslatableUsingSyntax( converted, CommentingPass.SecondTier, isADeclarationFragment, sourceDir, fileName );
                if ( AppCore.abortRequested )
                    return;
                CommentHelper.CommentUntranslatableUsingSyntax( converted, CommentingPass.ThirdTier, isADeclarationFragment, sourceDir, fileName );
                if ( AppCore.abortRequested )
                    return;
                CommentHelper.CommentUntranslatableUsingSyntax( converted, CommentingPass.FourthTier, isADeclarationFragment, sourceDir, fileName );
                if ( AppCore.abortRequested )
                    return;

                string translatedResult, declarationsAndOmissionsTranslated;

                // Only the translated code replaces converted; the declarations text is held back
                // for the header result.
                SyntaxTreeToCPlusPlus.Convert( converted, false, false, isADeclarationFragment, commentUntranslatableStatements,
                                               out translatedResult, out declarationsAndOmissionsTranslated, sourceDir, fileName );
                converted = translatedResult;
                if ( AppCore.abortRequested )
                    return;

                // Line breaks are trimmed from the start and all whitespace from the end;
                // NewLineToCR then runs on the statements code only, not on the header code.
                string rawResult = TranslationUtility.ClearLooseFileScopeFragment( converted, false, sourceDir, isMethodBody ).TrimStart( '\n', '\r' ).TrimEnd();
                if ( AppCore.abortRequested )
                    return;
                Utility.NewLineToCR( ref rawResult );

                translatedStatementsCode = rawResult;

                // Header code is set only when commenting is on; otherwise it keeps its earlier
                // value.
                if ( commentUntranslatableStatements )
                {
                    translatedHeaderCode = TranslationUtility.ClearLooseFileScopeFragment(
                                            declarationsAndOmissionsTranslated, true, sourceDir, false ).TrimStart( '\n', '\r' ).TrimEnd();
                }
            }
            finally
            {
                // Clears the active flag even when an early return or an exception leaves the try
                // block; currentSourcePath is left as it is.
                ConversionState.conversionIsActive = false;
            }
        }
    }
}
