/*
 * Holds a single shared IInputFactory, the SystemLayer implementation, created when this class is
 * first initialized.
 */
using PaintDotNet.SystemLayer.Input;

namespace PaintDotNet.Input
{
    internal static class InputFactory
    {
        private static readonly IInputFactory instance =
            new PaintDotNet.SystemLayer.Input.InputFactory();

        public static IInputFactory Instance => instance;
    }
}
