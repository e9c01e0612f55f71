using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// Something that hooks each control of a tree of controls (its events), as the
    /// <see cref="IChildControlHookHost"/> tracks them coming and going. The host initializes it once,
    /// and disposes it when it is removed.
    /// </summary>
    internal interface IChildControlHook
        : IDisposable
    {
        void Initialize(IChildControlHookHost host);

        void OnHookControl(Control control);

        void OnUnhookControl(Control control);
    }

    /// <summary>
    /// Tracks the controls of a tree and hands each to its <see cref="IChildControlHook"/>s.
    /// </summary>
    internal interface IChildControlHookHost
    {
        bool IsHooked(Control control);
    }
}
