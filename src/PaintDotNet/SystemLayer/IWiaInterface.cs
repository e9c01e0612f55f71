/*
 * Contract for the Wia component: availability flags, Scan and Print taking an optional owner
 * control and a file name, and Check methods that return an Exception or null.
 */
using System;
using System.Windows.Forms;

#pragma warning disable SA1629

namespace PaintDotNet.SystemLayer
{
    internal interface IWiaInterface
    {
        public bool IsComponentAvailable { get; }
        public bool CanPrint { get; }
        public bool CanScan { get; }
        public ScanResult Scan(Control? owner, string fileName);
        public void Print(Control? owner, string fileName);
        public Exception? CheckForComponent();
        public Exception? CheckForPrinting();
        public Exception? CheckForScanning();
    }
}
