using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    // This is ostensibly a more generic version of IPreparable that is not tied to IRenderer and where "GetSource"
    // has to be "Prepare". But higher up the chain there definitely are bitmap sources that have non-trivial resource
    // setup, so we need this multi-stage approach to setup. At the same time, we don't want to expose a public bitmap
    // source to the user that is IPreparable as this requires other considerations about "locking" and "building up a
    // source for later actual preparation".
    internal interface IPreparableBitmapSource
        : IObjectRef
    {
        /// <summary>
        /// Tries to prepares the next stage.
        /// If the next stage has already been prepared, returns false. Otherwise, if prepared, it returns true. 
        /// </summary>
        bool TryPrepareNextStage();
    }
}
