/*
 * Contract for passing a changed event to a sink with context.
 */
namespace PaintDotNet.ObjectModel
{
    internal interface IDeliverChangedEvent
    {
        void DeliverChangedEvent(IObjectChangedSink sink, object sinkContext);
    }
}
