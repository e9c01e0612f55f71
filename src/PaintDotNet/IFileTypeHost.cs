using System;

namespace PaintDotNet;

/// <summary>
/// What the program gives a classic file type: its services.
/// </summary>
public interface IFileTypeHost
{
    IServiceProvider Services { get; }
}
