using System.Text;

namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// File helpers of the settings and office code.
    /// </summary>
    public static class FileOperationHelper
    {
        /// <summary>
        /// Writes the text (UTF-8) to the file, opened with the given mode; missing folders are
        /// created first.
        /// </summary>
        public static void WriteStringToFile(string content, string filePath, FileMode fileMode)
        {
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            using FileStream fs = new FileStream(filePath, fileMode, FileAccess.Write);
            using StreamWriter sw = new StreamWriter(fs, new UTF8Encoding(false));
            sw.Write(content);
        }

        /// <summary>
        /// 1 for a Word document, 2 for an Excel workbook (by extension), 0 for anything else.
        /// </summary>
        public static int IsFileWordOrExcel(string filePath)
        {
            string extension = Path.GetExtension(filePath)?.ToLowerInvariant();
            switch (extension)
            {
                case ".doc":
                case ".docx":
                case ".docm":
                case ".dot":
                case ".dotx":
                case ".rtf":
                    return 1;
                case ".xls":
                case ".xlsx":
                case ".xlsm":
                case ".xlt":
                case ".xltx":
                case ".csv":
                    return 2;
                default:
                    return 0;
            }
        }
    }
}
