/*
 * Writes timestamped progress lines to the console and, once OpenLog has opened a temp-folder log
 * file, appends them there too. Without OpenLog, or after CloseLog, output goes to the console
 * only.
 */
using System;
using System.IO;

namespace PaintDotNet.SetupActions
{
    internal static class Logging
    {
        private static FileStream? logFile;
        private static StreamWriter? logFileWriter;

        public static void OpenLog()
        {
            string? logPath;

            // If the temp path cannot be built, logging falls back to the console instead of
            // failing setup.
            try
            {
                logPath = Path.Combine(Path.GetTempPath(), "pdnSetupActionsInstall.log");
            }
            catch (Exception)
            {
                logPath = null;
            }

            if (logPath is not null)
            {
                // Append keeps earlier runs. Errors opening the file are not caught here.
                logFile = new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.Read);
                logFileWriter = new StreamWriter(logFile);
                // Each line reaches disk even if CloseLog is never called.
                logFileWriter.AutoFlush = true;

                logFileWriter.WriteLine("-------------");
            }

            WriteLine("Begin");
        }

        public static void CloseLog()
        {
            if (logFileWriter is not null)
            {
                WriteLine("End");

                // The writer wraps the stream, so it is freed first.
                DisposableUtil.Free(ref logFileWriter);
                DisposableUtil.Free(ref logFile);
            }
        }

        public static void WriteLine(string text)
        {
            DateTime now = DateTime.Now;
            string realText = $"{now.ToShortDateString()} {now.ToLongTimeString()} - {text}";
            Console.WriteLine(realText);
            logFileWriter?.WriteLine(realText);
        }
    }
}
