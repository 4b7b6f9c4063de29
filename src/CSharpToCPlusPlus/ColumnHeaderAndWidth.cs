/*
 * Holds one unchanging record of a project item with its path from the project folder, full source
 * path, needed subdirectories, output base, subdirectory setting and project path, all set once by
 * the constructor and exposed as get-only properties.
 */
using System.Collections.Generic;

namespace CSharpToCPlusPlus
{
    internal sealed class ColumnHeaderAndWidth
    {
        public ProjectItem projectItem { get; }
        public string pathFromProjectFolder { get; }
        public string sourceFullPath { get; }
        public List<string> neededSubDirectories { get; }
        public string subdirOutputBase { get; }
        public string subdirectoriesToBeConvertedAsNeeded { get; }
        public string projectPath { get; }

        public ColumnHeaderAndWidth( ProjectItem projectItem, string pathFromProjectFolder, string sourceFullPath, List<string> neededSubDirectories,
                                     string subdirOutputBase, string subdirectoriesToBeConvertedAsNeeded, string projectPath )
        {
            this.projectItem = projectItem;
            this.pathFromProjectFolder = pathFromProjectFolder;
            this.sourceFullPath = sourceFullPath;
            // The list is kept by reference, so later changes made through the caller's list show
            // through neededSubDirectories.
            this.neededSubDirectories = neededSubDirectories;
            this.subdirOutputBase = subdirOutputBase;
            this.subdirectoriesToBeConvertedAsNeeded = subdirectoriesToBeConvertedAsNeeded;
            this.projectPath = projectPath;
        }
    }
}
