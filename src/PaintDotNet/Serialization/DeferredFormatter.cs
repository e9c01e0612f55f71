using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace PaintDotNet.Serialization
{
    /// <summary>
    /// Placed as the <see cref="StreamingContext.Context"/> of a formatter, it collects the
    /// <see cref="IDeferredSerializable"/> objects met while the graph is written or read, and
    /// afterwards writes or reads their raw data in the same order.
    /// </summary>
    public sealed class DeferredFormatter
    {
        private readonly object sync = new object();
        private readonly List<IDeferredSerializable> deferredObjects = new List<IDeferredSerializable>();
        private readonly IFormatter? formatter;
        private readonly Dictionary<object, object> contextItems;

        /// <summary>
        /// The formatter that writes or reads the object graph, if the caller gave one.
        /// </summary>
        public IFormatter? Formatter => this.formatter;

        /// <summary>
        /// Settings for the deferred objects, by key (a compression level, say).
        /// </summary>
        public IReadOnlyDictionary<object, object> ContextItems => this.contextItems;

        public DeferredFormatter(IFormatter? formatter, IEnumerable<KeyValuePair<object, object>>? contextItems)
        {
            this.formatter = formatter;
            this.contextItems = new Dictionary<object, object>();

            if (contextItems != null)
            {
                foreach (KeyValuePair<object, object> item in contextItems)
                {
                    this.contextItems.Add(item.Key, item.Value);
                }
            }
        }

        public void AddDeferredObject(IDeferredSerializable deferredObject)
        {
            ArgumentNullException.ThrowIfNull(deferredObject);

            lock (this.sync)
            {
                this.deferredObjects.Add(deferredObject);
            }
        }

        /// <summary>
        /// Writes the data of every registered object to <paramref name="output"/>, in the order
        /// they registered, and forgets them.
        /// </summary>
        public void FinishSerialization(Stream output)
        {
            ArgumentNullException.ThrowIfNull(output);

            foreach (IDeferredSerializable deferredObject in TakeAll())
            {
                deferredObject.FinishSerialization(output, this);
            }
        }

        /// <summary>
        /// Reads the data of every registered object from <paramref name="input"/>, in the order
        /// they registered, and forgets them.
        /// </summary>
        public void FinishDeserialization(Stream input)
        {
            ArgumentNullException.ThrowIfNull(input);

            foreach (IDeferredSerializable deferredObject in TakeAll())
            {
                deferredObject.FinishDeserialization(input, this);
            }
        }

        private IDeferredSerializable[] TakeAll()
        {
            lock (this.sync)
            {
                IDeferredSerializable[] result = this.deferredObjects.ToArray();
                this.deferredObjects.Clear();
                return result;
            }
        }
    }
}
