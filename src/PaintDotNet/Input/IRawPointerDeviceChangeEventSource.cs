/*
 * Disposable source of device-change notifications. Register binds it to a window handle,
 * ProcessMessage is given that window's messages and returns a bool, and Unregister unbinds it.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Input
{
    internal interface IRawPointerDeviceChangeEventSource
        : IDisposable
    {
        event EventHandler RawPointerDeviceChanged;

        void Register(IntPtr hwnd);

        void Unregister();

        bool ProcessMessage(ref Win32Message msg);
    }
}
