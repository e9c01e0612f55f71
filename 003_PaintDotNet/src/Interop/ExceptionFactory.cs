using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

/// <summary>
/// Turns a failing HRESULT into the .NET exception that stands for it (E_OUTOFMEMORY into
/// OutOfMemoryException, E_INVALIDARG into ArgumentException, ...; any other failure into a
/// COMException whose HResult is the code), with the caller's message, a tag that names the failing
/// object, and the code in its message. Success codes (0 and above) throw nothing.
/// </summary>
internal static class ExceptionFactory
{
    private const int E_NOTIMPL = unchecked((int)0x80004001);
    private const int E_NOINTERFACE = unchecked((int)0x80004002);
    private const int E_POINTER = unchecked((int)0x80004003);
    private const int E_ABORT = unchecked((int)0x80004004);
    private const int E_ACCESSDENIED = unchecked((int)0x80070005);
    private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    private const int E_FILENOTFOUND = unchecked((int)0x80070002);
    private const int E_PATHNOTFOUND = unchecked((int)0x80070003);
    private const int E_CANCELLED = unchecked((int)0x800704C7);
    private const int E_NOT_VALID_STATE = unchecked((int)0x8007139F);

    public static void ThrowOnError(int hr, string? message, Exception? innerEx)
    {
        ThrowOnError(hr, message, null, innerEx);
    }

    public static void ThrowOnError(IExceptionThrowerInfo? throwerInfo, int hr, string? message, Exception? innerEx)
    {
        if (hr < 0)
        {
            throw CreateFromHR(hr, message, throwerInfo?.GetExceptionMessageStaticTag(), innerEx);
        }
    }

    public static void ThrowOnError(int hr, string? message, string? messageTag, Exception? innerEx)
    {
        if (hr < 0)
        {
            throw CreateFromHR(hr, message, messageTag, innerEx);
        }
    }

    public static Exception CreateFromHR(int hr, string? message)
    {
        return CreateFromHR(hr, message, null, null);
    }

    public static Exception CreateFromHR(int hr, string? message, string? messageTag, Exception? innerEx)
    {
        string fullMessage = GetMessage(hr, message, messageTag);

        Exception exception = hr switch
        {
            E_OUTOFMEMORY => new OutOfMemoryException(fullMessage, innerEx),
            E_INVALIDARG => new ArgumentException(fullMessage, innerEx),
            E_POINTER => new ArgumentNullException(fullMessage, innerEx),
            E_NOTIMPL => new NotImplementedException(fullMessage, innerEx),
            E_NOINTERFACE => new InvalidCastException(fullMessage, innerEx),
            E_ABORT or E_CANCELLED => new OperationCanceledException(fullMessage, innerEx),
            E_ACCESSDENIED => new UnauthorizedAccessException(fullMessage, innerEx),
            E_FILENOTFOUND => new FileNotFoundException(fullMessage, innerEx),
            E_PATHNOTFOUND => new DirectoryNotFoundException(fullMessage, innerEx),
            E_NOT_VALID_STATE => new InvalidOperationException(fullMessage, innerEx),
            _ => new HResultException(fullMessage, hr, innerEx)
        };

        exception.HResult = hr;
        return exception;
    }

    /// <summary>
    /// "message [tag] (HRESULT 0x80070057: text of the system)", with the parts that are there.
    /// </summary>
    private static string GetMessage(int hr, string? message, string? messageTag)
    {
        string systemText;

        try
        {
            systemText = new Win32Exception(hr).Message;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            systemText = string.Empty;
        }

        string code = string.IsNullOrWhiteSpace(systemText)
            ? $"HRESULT 0x{hr:X8}"
            : $"HRESULT 0x{hr:X8}: {systemText}";
        string tag = string.IsNullOrWhiteSpace(messageTag) ? string.Empty : $" [{messageTag}]";

        return string.IsNullOrWhiteSpace(message)
            ? $"{code}{tag}"
            : $"{message}{tag} ({code})";
    }

    /// <summary>
    /// A failure that no more specific exception stands for; HResult is its code.
    /// </summary>
    private sealed class HResultException
        : COMException
    {
        public HResultException(string message, int hr, Exception? innerEx)
            : base(message, innerEx)
        {
            this.HResult = hr;
        }
    }
}
