/*
 * Disposable session file with separate streams for writing its data and for reading it back.
 */
using System;
using System.IO;

namespace PaintDotNet.AppModel;

internal interface IWriteOnceSessionFile
    : IDisposable
{
    Stream OpenForWriting();

    Stream OpenForReading();
}
