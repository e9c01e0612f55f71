/*
 * Base for Freezables that raise change notification on demand: RaiseChangedEvent calls
 * WritePostscript, which fires Changed. ChangeNotificationManager sees IDeliverChangedEvent and
 * routes delivery to OnDeliverChangedEvent, which derived types can override. CreateInstanceCore
 * builds copies through TDerived's parameterless constructor.
 */
using PaintDotNet.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;

namespace PaintDotNet.ObjectModel
{
    internal abstract class ChangedEventSource<
        TDerived>
        : Freezable,
        IDeliverChangedEvent
        where TDerived : ChangedEventSource<TDerived>, new()
    {
        protected ChangedEventSource()
            : base()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TDerived();
        }

        public void RaiseChangedEvent()
        {
            WritePostscript();
        }

        protected virtual void OnDeliverChangedEvent(IObjectChangedSink sink, object sinkContext)
        {
            sink.OnObjectChanged(this, sinkContext);
        }

        void IDeliverChangedEvent.DeliverChangedEvent(IObjectChangedSink sink, object sinkContext)
        {
            OnDeliverChangedEvent(sink, sinkContext);
        }
    }
}
