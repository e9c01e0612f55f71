/*
 * Supplies the raw pointer message processor, wrapping the given event sink in a new
 * RawPointerMessageProcessor on each call.
 */
using PaintDotNet.Input;

namespace PaintDotNet.SystemLayer.Input
{
    internal sealed partial class InputFactory : IInputFactory
    {
        public IRawPointerMessageProcessor CreateRawPointerMessageProcessor(IRawPointerEventSink sink)
        {
            return new RawPointerMessageProcessor(sink);
        }
    }
}
