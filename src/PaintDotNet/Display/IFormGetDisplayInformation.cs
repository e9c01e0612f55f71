namespace PaintDotNet.Display;

/// <summary>
/// Implemented by a form that tracks the monitor it is shown on, so its controls can read that
/// monitor's colour details.
/// </summary>
internal interface IFormGetDisplayInformation
{
    /// <summary>
    /// Returns a new reference that the caller owns and must dispose; null when the form has no
    /// display information to offer.
    /// </summary>
    IDisplayInformation GetDisplayInformation();
}
