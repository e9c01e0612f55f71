using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for controlling thumbnail generation.
/// </summary>
[NativeInterface<IWICProgressiveLevelControl>]
internal unsafe interface IProgressiveLevelControl
    : IObjectRef,
      IDisposable,
      IIsDisposed
{
    /// <summary>
    /// Gets the number of decodable levels contained in the stream.
    /// </summary>
    int LevelCount { get; }

    /// <summary>
    /// Gets or sets the current progressive level set on the reader.
    /// The higher the level, the more data will be stored into the buffer.
    /// </summary>
    /// <remarks>
    /// A value of 0 is a special value that fits the image dimensions into width/height, using
    /// as few levels as possible.
    /// </remarks>
    int CurrentLevel { get; set; }

    /// <summary>
    /// Tries to set the progressive level on the reader. The higher the level,
    /// the more data will be stored into the buffer.
    /// </summary>
    /// <remarks>
    /// A value of 0 is a special value that fits the image dimensions into width/height, using
    /// as few levels as possible.
    /// </remarks>
    bool TrySetCurrentLevel(int level);
}
