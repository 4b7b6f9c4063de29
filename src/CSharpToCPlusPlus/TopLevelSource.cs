/*
 * Describes a top-level source, a directory or a single file, with a selection flag and a
 * namespace name taken from the last path segment.
 */
namespace CSharpToCPlusPlus
{
    public sealed class TopLevelSource
    {
        /// <summary>
        /// directory or file name
        /// </summary>
        public string name { get; }
        public string namespaceName { get; }
        public bool isSingleFile { get; }
        public bool selected { get; set; }

        public TopLevelSource( string nameString,  bool isSingleFile )
        {
            this.name = nameString;
            this.isSingleFile = isSingleFile;
            int lastSep = Utilities.LastIndexOfSeparator( nameString, -1 );
            string nameAfterSep;
            if ( lastSep > -1 )
                nameAfterSep = nameString[ ( lastSep + 1 ).. ];
            else
                nameAfterSep = nameString;
            // The text from the last dot on is dropped; for example, a last segment Foo.Bar.csproj
            // gives Foo.Bar, a segment with no dot is used whole, and .hidden gives an empty name.
            int ndxOfLastDot = nameAfterSep.LastIndexOf( '.' );
            if ( ndxOfLastDot > -1 )
                namespaceName = nameAfterSep[ 0..ndxOfLastDot ];
            else
                namespaceName = nameAfterSep;
        }
    }
}
