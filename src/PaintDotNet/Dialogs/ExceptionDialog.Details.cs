/*
 * Builds the details text for the error dialog from an exception and its chain of inner
 * exceptions. The two public overloads both end in the overload that takes a message and a details
 * string. Details are only built when there is an exception.
 */
using PaintDotNet.AppModel;
using System;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs
{
    internal static partial class ExceptionDialog
    {
        public static void ShowErrorDialog(IWin32Window? owner, Exception exception, ExceptionDetailOptions exceptionDetailOptions)
        {
            ArgumentNullException.ThrowIfNull(exception);
            // Calls the message overload, using the exception's own message as the text shown
            // above the details.
            ShowErrorDialog(owner, exception.Message, exception, exceptionDetailOptions);
        }

        public static void ShowErrorDialog(IWin32Window? owner, string message, Exception? exception, ExceptionDetailOptions exceptionDetailOptions)
        {
            // A null exception gives null details, not an empty string.
            ShowErrorDialog(owner, message, exception is null ? null : GetDetailsText(exception, exceptionDetailOptions));
        }

        /// <summary>
        /// The exception's type and message, its stack trace and its inner exceptions', as far as
        /// the options ask; empty for None.
        /// </summary>
        internal static string GetDetailsText(Exception exception, ExceptionDetailOptions options)
        {
            StringBuilder details = new();

            // Walks the chain from the outer exception inward.
            for (Exception? current = exception; current is not null; current = current.InnerException)
            {
                // The outer exception is always written. The first inner exception reached without
                // the InnerExceptions flag stops the walk, so no deeper exception is written
                // either.
                if (current != exception)
                {
                    if (!options.HasFlag(ExceptionDetailOptions.InnerExceptions))
                    {
                        break;
                    }

                    details.AppendLine("---> ");
                }

                if (options.HasFlag(ExceptionDetailOptions.TypeAndMessage))
                {
                    details.AppendLine($"{current.GetType().FullName}: {current.Message}");
                }

                // StackTrace is null for an exception that was created but never thrown; such an
                // exception adds only its type-and-message line.
                if (options.HasFlag(ExceptionDetailOptions.StackTrace) && current.StackTrace is not null)
                {
                    details.AppendLine(current.StackTrace);
                }
            }

            // TrimEnd drops the newline left by the last AppendLine. For example, TypeAndMessage
            // plus InnerExceptions on A("m") wrapping B("n") gives "A: m", "---> ", "B: n" on
            // three lines.
            return details.ToString().TrimEnd();
        }
    }
}
