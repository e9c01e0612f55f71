/*
 * Picks one of two supplied values by gamma mode, so callers need no switch of their own.
 */
namespace PaintDotNet.Imaging;

internal static class GammaModeExtensions
{
    /// <summary>
    /// Any enum value other than Linear or Companded throws rather than falling back to either
    /// argument.
    /// </summary>
    public static T Select<T>(this GammaMode gammaMode, in T compandedValue, in T linearValue)
        => gammaMode switch
        {
            GammaMode.Linear => linearValue,
            GammaMode.Companded => compandedValue,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(gammaMode, nameof(gammaMode)),
        };
}
