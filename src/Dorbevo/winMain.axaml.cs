/*
 * Declares two private two-member enumerations nested inside the partial Avalonia window class
 * winMain.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Path = System.IO.Path;
using File = System.IO.File;

namespace Dorbevo
{
    internal partial class winMain : Avalonia.Controls.Window
    {
        /// <summary>
        /// Private to winMain, so only code within that class can use it.
        /// </summary>
        private enum DotNetSourceModeType
        {
            ProjectSource,
            FolderSource
        }

        /// <summary>
        /// With no explicit values given, Aggregate is 0 and Snippet is 1.
        /// </summary>
        private enum TheTabPages
        {
            Aggregate,
            Snippet
        }
    }
}
