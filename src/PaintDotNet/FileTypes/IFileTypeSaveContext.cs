using System;
using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// What a saver works with: the stream to write, the document, the options and the progress
/// callback.
/// </summary>
public interface IFileTypeSaveContext
    : IDisposable
{
    Stream Output { get; }

    IReadOnlyFileTypeDocument Document { get; }

    IFileTypeSaveOptions Options { get; }

    ProgressEventHandler? ProgressCallback { get; }
}
