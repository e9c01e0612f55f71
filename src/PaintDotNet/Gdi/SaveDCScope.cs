/*
 * Saves a DC's state on construction and restores that saved level on Dispose, so changes made
 * inside a using block are undone. A null DC makes both steps no-ops.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal ref struct SaveDCScope
        : IDisposable
    {
        private HDC hdc;
        private int savedDC;

        public SaveDCScope(HDC hdc)
        {
            this.hdc = hdc;
            this.savedDC = 0;

            if (hdc != HDC.NULL)
            {
                this.savedDC = Windows.SaveDC(hdc);
            }
        }

        public void Dispose()
        {
            if (hdc != HDC.NULL)
            {
                _ = Windows.RestoreDC(hdc, savedDC);
                hdc = HDC.NULL;
            }
        }
    }
}
