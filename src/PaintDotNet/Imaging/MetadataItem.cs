/*
 * Immutable schema, id and value triple that can own its parts. Create takes a new reference to
 * any IObjectRef argument so the caller keeps its own, while CreateTakeOwnership stores the
 * arguments as given, and the item then owns them. Disposing releases only the parts that are
 * IObjectRef. Other values are dropped.
 */
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed partial class MetadataItem
        : Disposable,
          IMetadataItem
    {
        private object schema;
        private object id;
        private object value;

        public static IMetadataItem Create(object schema, object id, object value)
        {
            // Each IObjectRef argument gets a fresh reference, so disposing this item never
            // releases the caller's references.
            return new MetadataItem(schema is IObjectRef schemaRef ? schemaRef.CreateRef() : schema,
                                    id is IObjectRef idRef ? idRef.CreateRef() : id,
                                    value is IObjectRef valueRef ? valueRef.CreateRef() : value);
        }

        public static IMetadataItem CreateTakeOwnership(object schema, object id, object value)
        {
            return new MetadataItem(schema, id, value);
        }

        public object Schema => schema;

        public object ID => id;

        public object Value => value;

        private MetadataItem(object schema, object id, object value)
        {
            this.schema = schema;
            this.id = id;
            this.value = value;
            // Any finalizer is suppressed at construction, so owned references are released only
            // through an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // References are released only on explicit disposal, while the fields are cleared in
            // both cases.
            if (disposing)
            {
                (schema as IObjectRef)?.Dispose();
                (id as IObjectRef)?.Dispose();
                (value as IObjectRef)?.Dispose();
            }

            schema = null;
            id = null;
            value = null;

            base.Dispose(disposing);
        }
    }
}
