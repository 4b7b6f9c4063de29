/*
 * Searches text for one configured message, either as a regular expression or as a plain string
 * with case and whole-word options. Initialize stores the settings in static properties shared by
 * every subclass, so only one search setup is in effect at a time, and FindNext uses whatever
 * Initialize last stored.
 */
using System;
using System.Text.RegularExpressions;

namespace CSharpToCPlusPlus
{
    internal class MessageTranslator
    {
        protected static bool messageIsRegex { get; private set; }
        protected static string message { get; private set; } = "";
        protected static Regex _regex { get; private set; }
        protected static bool matchCase { get; private set; }
        protected static bool wholeWord { get; private set; }

        protected static void Initialize( string message, bool matchCase,
                                          bool wholeWord, bool messageIsRegex )
        {
            MessageTranslator.message = message;
            MessageTranslator.matchCase = matchCase;
            MessageTranslator.wholeWord = wholeWord;
            MessageTranslator.messageIsRegex = messageIsRegex;
            // The regex is rebuilt only in regex mode, and an invalid pattern throws from the
            // Regex constructor here; in plain mode any earlier regex stays but FindNext ignores
            // it.
            if ( messageIsRegex )
                _regex = new Regex( message, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase );
        }

        /// <summary>
        /// An empty message turns the search off.
        /// </summary>
        public static bool isEnabled { get { return message.Length > 0; } }

        protected static int FindNext( string str, int startIndex,
                                       out Match match, out bool ReDoSHit )
        {
            match = null;
            ReDoSHit = false;

            // Returns the match index or -1; any exception thrown while matching gives -1 with
            // ReDoSHit set, so it is not rethrown.
            if ( messageIsRegex )
            {
                try
                {
                    match = _regex.Match( str, startIndex );

                    if ( match.Success )
                        return match.Index;
                    else
                        return -1;
                }
                catch ( Exception )
                {
                    ReDoSHit = true;
                    return -1;
                }
            }
            else
            {
                if ( matchCase && wholeWord )
                    return StringFunctions.IndexOfWord( str, message, startIndex, false, true );
                else if ( matchCase )
                    return str.IndexOf( message, startIndex );
                else if ( wholeWord )
                    return StringFunctions.IndexOfWord( str, message, startIndex, false, false );
                else
                    return StringFunctions.IndexOfWord( str, message, startIndex, true, false );
            }
        }
    }
}
