using System;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Describes a file type without loading it: its name, extensions and abilities, and the plugin
/// it comes from; <see cref="IFileTypeInfo1.CreateInstance"/> makes the file type itself.
/// </summary>
public interface IFileTypeInfo
    : IPluginInfo,
      IFileTypeInfo1,
      IFileTypeInfoOptionsCommon,
      IEquatable<IFileTypeInfo>,
      IObjectRef,
      IInternalImpl
{
    /// <summary>
    /// The key under which the file type's save options are stored in the settings: the type's
    /// name and a hash of its extensions.
    /// </summary>
    string OptionsSerializationKey { get; }

    internal PluginBlockReason PluginBlockReason { get; }
}
