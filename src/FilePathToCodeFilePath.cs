/*
 * Holds one source file path with its matching code file path and relative path, all set by the
 * constructor.
 */
using System.Windows.Forms;

class FilePathToCodeFilePath
{
    internal string filePath;
    internal string codeFilePath;
    internal string relativePath;

    internal FilePathToCodeFilePath(string filePath, string codeFilePath, string relativePath)
    {
        this.filePath = filePath;
        this.codeFilePath = codeFilePath;
        this.relativePath = relativePath;
    }
}
