/*
 * Path-style metadata lookup at a Location: names are enumerated, then each value is fetched by
 * name. Both calls report failure through InteropErrorInfo, leaving the out value possibly null.
 */
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("30989668-e1c9-4597-b395-458eedb808df")]
[PreferDerivedInterface(typeof(IMetadataQueryWriter))]
public interface IMetadataQueryReader
    : IObjectRef
{
    MetadataFormat MetadataFormat { get; }
    string Location { get; }

    InteropErrorInfo TryGetNames(out IEnumerable<string>? names);
    InteropErrorInfo TryGetMetadataByName(string name, out object? value);
}
