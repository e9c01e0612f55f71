/*
 * Receives change notifications with their source and the caller's context object.
 */
namespace PaintDotNet.ObjectModel
{
    internal interface IObjectChangedSink
    {
        void OnObjectChanged(object source, object sinkContext);
    }
}
