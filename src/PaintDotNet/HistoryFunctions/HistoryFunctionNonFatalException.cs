/*
 * Exception carrying optional text already localized for display, along with a fixed message and
 * an optional inner exception.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.HistoryFunctions;

internal sealed class HistoryFunctionNonFatalException
    : Exception
{
    private const string message = "Non-fatal exception encountered";

    public HistoryFunctionNonFatalException()
    {
        this.LocalizedErrorText = null;
    }

    public HistoryFunctionNonFatalException(string localizedErrorText)
        : base(message)
    {
        this.LocalizedErrorText = localizedErrorText;
    }

    /// <summary>
    /// Forwards null text, so only the inner exception is kept.
    /// </summary>
    public HistoryFunctionNonFatalException(Exception innerException)
        : this(localizedErrorText: null, innerException)
    {
    }

    public HistoryFunctionNonFatalException(string localizedErrorText, Exception innerException)
        : base(message, innerException)
    {
        this.LocalizedErrorText = localizedErrorText;
    }

    /// <summary>
    /// Null unless a constructor received localized text.
    /// </summary>
    public string? LocalizedErrorText { get; }
}
