/*
 * Adds save options: append extensions and prompt before overwrite. It also exposes the chosen
 * file name, whose setter accepts null.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Shell
{
    internal interface IFileSaveDialog :
        IFileDialog
    {
        bool AddExtension { get; set; }

        bool OverwritePrompt { get; set; }

        string FileName
        {
            get;
            [param: AllowNull]
            set;
        }
    }
}
