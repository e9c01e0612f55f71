/*
 * Gives an IWICProgressiveLevelControl pointer implicit conversions to IUnknown and void pointers,
 * each returning the stored address unchanged.
 */
namespace TerraFX.Interop.Windows;

public readonly ref struct PIWICProgressiveLevelControl
{
    private readonly unsafe IWICProgressiveLevelControl* p;

    /// <summary>
    /// Reads the argument's bytes as the single-field struct, so no constructor is needed.
    /// </summary>
    public static unsafe implicit operator PIWICProgressiveLevelControl(IWICProgressiveLevelControl* from) => *(PIWICProgressiveLevelControl*)&from;

    public static unsafe implicit operator IWICProgressiveLevelControl*(PIWICProgressiveLevelControl value) => value.p;

    public static unsafe implicit operator IUnknown*(PIWICProgressiveLevelControl value) => (IUnknown*)value.p;

    public static unsafe implicit operator void*(PIWICProgressiveLevelControl value) => value.p;
}
