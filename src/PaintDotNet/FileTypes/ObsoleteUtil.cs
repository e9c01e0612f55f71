namespace PaintDotNet.FileTypes;

/// <summary>
/// Messages of the Obsolete attributes that keep members from outside use.
/// </summary>
internal static class ObsoleteUtil
{
    /// <summary>
    /// On the implementations of <see cref="IInternalImpl.InternalImplementationOnly"/>, which only
    /// this program may implement.
    /// </summary>
    public const string InternalImplementationOnlyMessage = "This interface may only be implemented internally.";
}
