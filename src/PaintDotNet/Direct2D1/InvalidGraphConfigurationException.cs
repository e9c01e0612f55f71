using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused by an invalid graph configuration.
/// </summary>
/// <remarks>
/// The graph may be incomplete, such as missing required inputs or transforms. If the graph is correctly structured, you may need to use a command list as a buffer for any inputs that are shared among effects and dynamic images.<br/>
/// <br/>
/// Caused by: IEffect::Draw.<br/>
/// <br/>
/// Example: You need to use a command list as a buffer for any inputs that are shared among effects and dynamic images.<br/>
/// <br/>
/// See also: <see href="https://learn.microsoft.com/windows/win32/Direct2D/effects-overview">Effects Overview</see>
/// </remarks>
public sealed class InvalidGraphConfigurationException
    : Direct2D1Exception
{
    /// <summary>
    /// This default text is used whenever no message is supplied or the supplied message is null.
    /// It points callers to CreateBufferedImage as the way to share inputs.
    /// </summary>
    private const string ErrorMessage = 
        "A configuration error occurred in the graph. " + 
        "The graph may be incomplete, such as missing required inputs or transforms. " +
        "If the graph is correctly structured, you may need to use a command list as " + 
        "a buffer for any inputs that are shared among effects and dynamic images. " +
        "See the IDeviceContext.CreateBufferedImage() extension method for more details.";

    /// <summary>
    /// The parameterless constructor and the inner-exception-only constructor still carry the
    /// explanatory default message instead of a bare error code.
    /// </summary>
    public InvalidGraphConfigurationException()
        : base(Direct2D1Error.InvalidGraphConfiguration, ErrorMessage)
    {
    }

    /// <summary>
    /// A null message falls back to ErrorMessage. An empty string is kept as given.
    /// </summary>
    public InvalidGraphConfigurationException(string message)
        : base(Direct2D1Error.InvalidGraphConfiguration, message ?? ErrorMessage)
    {
    }

    public InvalidGraphConfigurationException(Exception innerException)
        : base(Direct2D1Error.InvalidGraphConfiguration, ErrorMessage, innerException)
    {
    }

    public InvalidGraphConfigurationException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidGraphConfiguration, message ?? ErrorMessage, innerException)
    {
    }
}
