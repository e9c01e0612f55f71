/*
 * The load context of version 1 made disposable, so whoever holds one must dispose it.
 */
using System;

namespace PaintDotNet.FileTypes;

public interface IFileTypeLoadContext
    : IFileTypeLoadContext1,
      IDisposable,
      IInternalImpl
{
}
