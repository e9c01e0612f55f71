using System;
using System.IO;
using System.Text;

namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// File helpers: which Office program opens a file, and writing a text file.
    /// </summary>
    public static class FileOperationHelper
    {
        /// <summary>
        /// 1 for a file that Word opens, 2 for one that Excel opens, 0 for any other, judged by the
        /// file name's extension.
        /// </summary>
        public static int IsFileWordOrExcel(string filePath)
        {
            switch (Path.GetExtension(filePath ?? string.Empty).ToLowerInvariant())
            {
                case ".doc":
                case ".docx":
                case ".docm":
                case ".dot":
                case ".dotx":
                case ".dotm":
                case ".rtf":
                    return 1;
                case ".xls":
                case ".xlsx":
                case ".xlsm":
                case ".xlsb":
                case ".xlt":
                case ".xltx":
                case ".xltm":
                case ".csv":
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Writes the text to the file in UTF-8, creating its folder first; the mode says whether
        /// an existing file is replaced (Create), extended (Append) or must not exist (CreateNew).
        /// </summary>
        public static void WriteStringToFile(string content, string filePath, FileMode fileMode)
        {
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (FileStream fs = new FileStream(filePath, fileMode, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs, new UTF8Encoding(false)))
            {
                sw.Write(content);
            }
        }
    }
}
