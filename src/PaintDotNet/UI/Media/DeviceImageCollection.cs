/*
 * DeviceImageCollection is a dependency collection of DeviceImage items. CreateInstanceCore gives
 * Freezable cloning an empty instance of this type.
 */
using PaintDotNet.ObjectModel;
using System.Collections.Generic;

namespace PaintDotNet.UI.Media
{
    internal sealed class DeviceImageCollection
        : DependencyCollection<DeviceImage>
    {
        public DeviceImageCollection() 
            : base()
        {
        }

        public DeviceImageCollection(IEnumerable<DeviceImage> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// The capacity only presizes the storage; the collection still starts empty.
        /// </summary>
        public DeviceImageCollection(int capacity)
            : base(capacity)
        {
        }

        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new DeviceImageCollection();
        }
    }
}
