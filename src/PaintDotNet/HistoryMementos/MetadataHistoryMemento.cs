/*
 * Records a document's metadata as key/value pairs so that a metadata change can be undone. The
 * constructor takes a snapshot of the document's metadata as an array and stores it in a
 * serializable data object. On undo, a new memento first snapshots the current metadata for redo.
 * The document's metadata is then replaced with the saved pairs.
 */
using PaintDotNet.HistoryFramework;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.HistoryMementos
{
    internal sealed class MetadataHistoryMemento 
        : HistoryMemento
    {
        private readonly IHistoryWorkspace historyWorkspace;

        [Serializable]
        private class MetadataHistoryMementoData 
            : HistoryMementoData
        {
            public KeyValuePair<string, string>[] Metadata { get; }

            /// <summary>
            /// The array comes in by ref, and the caller's variable is set to null. After this, the
            /// data object is the only holder of that reference.
            /// </summary>
            public MetadataHistoryMementoData([DisallowNull] ref KeyValuePair<string, string>[] metadata)
            {
                this.Metadata = metadata;
                metadata = null;
            }
        }

        public MetadataHistoryMemento(
            string name, 
            ImageResource image,
            IHistoryWorkspace historyWorkspace)
            : base(name, image)
        {
            this.historyWorkspace = historyWorkspace;
            KeyValuePair<string, string>[] metadata = historyWorkspace.Document.NotNull("historyWorkspace.Document").Metadata.ToKeyValueArray();
            var metadataToKeyValueArray = new MetadataHistoryMementoData(ref metadata);
            this.Data = metadataToKeyValueArray;
        }

        protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
        {
            // This must come before ReplaceWithDataFrom so that redo keeps the metadata being
            // overwritten.
            MetadataHistoryMemento redoHM = new MetadataHistoryMemento(this.Name,
                                                                       this.Image,
                                                                       this.historyWorkspace);

            var data = (MetadataHistoryMementoData)this.Data.NotNull("this.Data");

            this.historyWorkspace.Document.NotNull("this.historyWorkspace.Document").Metadata.ReplaceWithDataFrom(data.Metadata);

            return redoHM;
        }
    }
}
