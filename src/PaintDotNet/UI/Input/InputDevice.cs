/*
 * Base class for input devices, binding each device to the one PresentationSource it serves; the
 * constructor rejects null, so PresentationSource is never null.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal abstract class InputDevice
        : BasicObject
    {
        private readonly PresentationSource presentationSource;
        public PresentationSource PresentationSource
        {
            get
            {
                return this.presentationSource;
            }
        }

        internal InputDevice(PresentationSource presentationSource)
        {
            this.presentationSource = Validate.IsNotNull(presentationSource, nameof(presentationSource));
        }
    }
}
