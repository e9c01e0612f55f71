using System;

namespace PaintDotNet.AppModel;

/// <summary>
/// What the error dialog's details say about the exception.
/// </summary>
[Flags]
public enum ExceptionDetailOptions
{
    /// <summary>
    /// No details.
    /// </summary>
    None = 0,

    /// <summary>
    /// The exception's type and message.
    /// </summary>
    TypeAndMessage = 1,

    /// <summary>
    /// Its stack trace.
    /// </summary>
    StackTrace = 2,

    /// <summary>
    /// The same for each inner exception.
    /// </summary>
    InnerExceptions = 4,

    All = TypeAndMessage | StackTrace | InnerExceptions
}
