/*
 * Holds the inputs and output locations for a single thumbnail request. It takes them either
 * parsed from a space-separated string or passed directly. Both constructors wrap the stream
 * pointer in a ComStream that this object owns and releases on Dispose. phbmp and pdwAlpha are
 * kept as the locations that receive the result.
 */
using PaintDotNet.FileTypes;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Shell;

internal sealed partial class ThumbnailProviderHelper
    : Disposable
{
    private readonly string fileTypeName;
    private readonly nint pComStreamPtr;
    private readonly int cx;
    private readonly unsafe nint* phbmp;
    private readonly unsafe uint* pdwAlpha;

    private ComponentModel.ComStream? stream;
    private bool resultWasSet;

    public string FileTypeName => this.fileTypeName;

    public Stream Stream => this.stream!;

    public int MaxEdgeLength => this.cx;

    public bool ResultWasSet => this.resultWasSet;

    public unsafe ThumbnailProviderHelper(string allArgs)
    {
        // Expects five tokens: type name, stream pointer, edge length, bitmap pointer and alpha
        // pointer, for example "PdnFileType 1234 256 5678 9012". Fewer tokens throw and bad
        // numbers fail to parse, so a type name cannot contain spaces.
        string[] argsArray = allArgs.Split(' ');
        this.fileTypeName = argsArray[0];
        // Pointers arrive as unsigned decimal integers and are reinterpreted as native addresses.
        this.pComStreamPtr = (nint)ulong.Parse(argsArray[1], CultureInfo.InvariantCulture);
        this.cx = (int)uint.Parse(argsArray[2], CultureInfo.InvariantCulture);
        this.phbmp = (nint*)(nint)ulong.Parse(argsArray[3], CultureInfo.InvariantCulture);
        this.pdwAlpha = (uint*)(nint)ulong.Parse(argsArray[4], CultureInfo.InvariantCulture);
        Initialize();
    }

    public unsafe ThumbnailProviderHelper(string fileTypeName, nint pComStreamPtr, int cx, nint* phbmp, uint* pdwAlpha)
    {
        this.fileTypeName = fileTypeName;
        this.pComStreamPtr = pComStreamPtr;
        this.cx = cx;
        this.phbmp = phbmp;
        this.pdwAlpha = pdwAlpha;
        Initialize();
    }

    /// <summary>
    /// Lets both constructors leave stream non-null without compiler warnings.
    /// </summary>
    [MemberNotNull(nameof(stream))]
    private unsafe void Initialize()
    {
        this.stream = new((IStream*)pComStreamPtr);
    }

    protected override void Dispose(bool disposing)
    {
        // The stream wrapper is released before base disposal runs.
        DisposableUtil.Free(ref this.stream, disposing);

        base.Dispose(disposing);
    }
}
