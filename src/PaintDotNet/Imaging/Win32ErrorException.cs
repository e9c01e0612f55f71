using System;

namespace PaintDotNet.Imaging;

#pragma warning restore CS1591

/// <summary>
/// Represents an error returned by a Windows Imaging Component COM interface as a .NET exception.
/// </summary>
public sealed class Win32ErrorException : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Win32ErrorException"/> class.
    /// </summary>
    /// <remarks>
    /// This constructor initializes the <see cref="ImagingException.Error"/> property to <see cref="ImagingError.Win32Error"/>.
    /// </remarks>
    public Win32ErrorException()
        : this(message: null, innerException: null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Win32ErrorException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <remarks>
    /// This constructor initializes the <see cref="ImagingException.Error"/> property to <see cref="ImagingError.Win32Error"/>.
    /// </remarks>
    public Win32ErrorException(string? message)
        : this(message, innerException: null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Win32ErrorException"/> class and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    /// <remarks>
    /// This constructor initializes the <see cref="ImagingException.Error"/> property to <see cref="ImagingError.Win32Error"/>.
    /// </remarks>
    public Win32ErrorException(Exception? innerException)
        : this(message: null, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Win32ErrorException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    /// <remarks>
    /// This constructor initializes the <see cref="ImagingException.Error"/> property to <see cref="ImagingError.Win32Error"/>.
    /// </remarks>
    public Win32ErrorException(string? message, Exception? innerException)
        : base(ImagingError.Win32Error, message, innerException)
    {
    }
}
