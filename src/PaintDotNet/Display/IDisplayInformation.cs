/*
 * An object reference that exposes a GDI monitor and its advanced color information. A change
 * event carries the new color information value, and Refresh takes no arguments and returns
 * nothing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;

namespace PaintDotNet.Display
{
    internal interface IDisplayInformation
        : IObjectRef
    {
        GdiMonitor Monitor { get; }

        AdvancedColorInfo AdvancedColorInfo { get; }
        event ValueChangedEventHandler<AdvancedColorInfo> AdvancedColorInfoChanged;

        void Refresh();
    }
}
