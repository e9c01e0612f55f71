/*
 * Records the calls made on a geometry sink as a sequence of typed, length-prefixed commands, then
 * replays them into another sink or a new path geometry. Recording methods append to the command
 * buffer. When optimization is on, they merge a single line or bezier into a preceding record of
 * the same kind and replace a repeated fill-mode or segment-options setting. Close switches the
 * object from recording to replay: every Add, Begin, End and Set call requires it to be open,
 * while Save, Stream, ToPathGeometry and CreateResource require it closed. Stream walks the raw
 * bytes straight into a native Direct2D sink when the target exposes one, and otherwise decodes
 * each command and calls the managed sink.
 */
namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;

using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

/// <summary>
/// Records geometry sink commands into a buffer that can be saved, loaded, and later replayed
/// into another <see cref="IGeometrySink"/>.
/// </summary>
/// <remarks>
/// Commands are type-length-value encoded via <see cref="CommandBuffer{TCommand}"/>. When the
/// destination sink is backed by a native Direct2D geometry sink, replaying goes directly to
/// native code.
/// </remarks>
internal sealed partial class GeometrySinkBuffer : RefTrackedObject, IGeometrySink, ISimplifiedGeometrySink, IResourceProvider<IGeometry>
{
    /// <summary>
    /// When true, recording merges adjacent line or bezier calls and overwrites back-to-back
    /// settings. When false, each call becomes its own command, except that empty AddLines and
    /// AddQuadraticBeziers spans are still dropped.
    /// </summary>
    private readonly bool enableOptimization;
    private readonly CommandBuffer<GeometrySinkCommand> commands;
    /// <summary>
    /// False while commands may be recorded; set by Close, or at construction by Load. The Verify
    /// helpers use it to split the object's life into a recording phase and a replay phase.
    /// </summary>
    private bool isClosed;

    /// <summary>
    /// Records with optimization enabled.
    /// </summary>
    public GeometrySinkBuffer()
        : this(true)
    {

    }

    /// <summary>
    /// Identity reported through IResourceProvider; each instance generates its own.
    /// </summary>
    private readonly ResourceID resourceID = ResourceID.Generate();

    public GeometrySinkBuffer(bool enableOptimization)
    {
        this.commands = new CommandBuffer<GeometrySinkCommand>();
        this.enableOptimization = enableOptimization;
    }

    /// <summary>
    /// Used by Load: the loaded buffer starts closed, so it can be saved, streamed or converted
    /// right away but rejects further recording.
    /// </summary>
    private GeometrySinkBuffer(CommandBuffer<GeometrySinkCommand> commands)
    {
        this.commands = commands;
        this.enableOptimization = true;
        this.isClosed = true;
    }

    /// <summary>
    /// Reads a type cookie first and throws FormatException if the stream ends before one is read
    /// or if it differs from this type's cookie, which is the one Save writes. The rest of the
    /// stream is handed to the command buffer loader.
    /// </summary>
    public static GeometrySinkBuffer Load(Stream input)
    {
        UInt128? maybeCookie = input.TryReadValue<UInt128>();
        if (maybeCookie is not UInt128 cookie || cookie != typeof(GeometrySinkBuffer).GetTypeCookie())
        {
            throw new FormatException();
        }

        CommandBuffer<GeometrySinkCommand> commands = CommandBuffer<GeometrySinkCommand>.Load(input);

        return new GeometrySinkBuffer(commands);
    }

    /// <summary>
    /// Throws InvalidOperationException unless closed. Writes the type cookie followed by the
    /// commands, which is the layout Load expects.
    /// </summary>
    public void Save(Stream output)
    {
        this.VerifyIsClosed();

        UInt128 cookie = typeof(GeometrySinkBuffer).GetTypeCookie();
        output.WriteValue(cookie);

        this.commands.Save(output);
    }

    /// <summary>
    /// Packs the two BeginFigure arguments into one value so a figure start fits in a single
    /// command record.
    /// </summary>
    private readonly struct BeginFigureData(Point2Float startPoint, FigureBegin figureBegin)
    {
        public Point2Float StartPoint => startPoint;
        public FigureBegin FigureBegin => figureBegin;
    }

    /// <summary>
    /// Requires the buffer to be closed. Replays every recorded command into sink in recording
    /// order, choosing either the native route or the managed route.
    /// </summary>
    public unsafe void Stream(IGeometrySink sink)
    {
        this.VerifyIsClosed();

        using var nativeSink = sink.TryCastOrCreateRefUnsafe<IComObjectRef>();
        ComPtr<ID2D1GeometrySink> nativeSinkGeometry = default;
        try
        {
            // Native route: if the sink wraps a COM object that exposes ID2D1GeometrySink, the raw
            // command bytes are walked and sent straight to that interface.
            if (nativeSink.HasRef
                && nativeSink.Ref.TryGetInterface(&nativeSinkGeometry))
            {
                this.StreamNative(nativeSinkGeometry.Get(), this.commands);
            }
            else
            {
                // Managed route: each command is decoded from its value bytes and dispatched
                // through the IGeometrySink methods.
                var enumerator = this.commands.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ReadOnlySpan<byte> data = enumerator.GetCurrentCommand(out GeometrySinkCommand command);
                    StreamCommand(sink, command, data);
                }
            }
        }
        finally
        {
            // Releases the interface obtained by TryGetInterface; this runs on both routes and
            // also when replay throws.
            nativeSinkGeometry.Dispose();
        }
    }

    /// <summary>
    /// Decodes one command's value bytes into the argument type that recording stored for it and
    /// makes the matching call. Plural commands reinterpret the whole value as a span, so an
    /// AddLines record holding 3 points replays as one AddLines call with 3 points.
    /// </summary>
    private void StreamCommand(IGeometrySink sink, GeometrySinkCommand command, ReadOnlySpan<byte> data)
    {
        switch (command)
        {
            case GeometrySinkCommand.AddArc:
                {
                    ArcSegment arc = data.Read<ArcSegment>();
                    sink.AddArc(in arc);
                }
                break;

            case GeometrySinkCommand.AddBezier:
                {
                    BezierSegment arc = data.Read<BezierSegment>();
                    sink.AddBezier(in arc);
                }
                break;

            case GeometrySinkCommand.AddBeziers:
                {
                    ReadOnlySpan<BezierSegment> arab = data.Cast<byte, BezierSegment>();
                    ((ISimplifiedGeometrySink)sink).AddBeziers(arab);
                }
                break;

            case GeometrySinkCommand.AddLine:
                {
                    Point2Float line = data.Read<Point2Float>();
                    sink.AddLine(line);
                }
                break;

            case GeometrySinkCommand.AddLines:
                {
                    ReadOnlySpan<Point2Float> lines = data.Cast<byte, Point2Float>();
                    ((ISimplifiedGeometrySink)sink).AddLines(lines);
                }
                break;

            case GeometrySinkCommand.AddQuadraticBezier:
                {
                    QuadraticBezierSegment arb = data.Read<QuadraticBezierSegment>();
                    sink.AddQuadraticBezier(arb);
                }
                break;

            case GeometrySinkCommand.AddQuadraticBeziers:
                {
                    ReadOnlySpan<QuadraticBezierSegment> arab = data.Cast<byte, QuadraticBezierSegment>();
                    sink.AddQuadraticBeziers(arab);
                }
                break;

            case GeometrySinkCommand.BeginFigure:
                {
                    BeginFigureData beginFigureData = default;
                    data.Read(ref beginFigureData);

                    ((ISimplifiedGeometrySink)sink).BeginFigure(beginFigureData.StartPoint, beginFigureData.FigureBegin);
                }
                break;

            case GeometrySinkCommand.EndFigure:
                {
                    FigureEnd figureEnd = data.Read<FigureEnd>();
                    ((ISimplifiedGeometrySink)sink).EndFigure(figureEnd);
                }
                break;

            case GeometrySinkCommand.SetFillMode:
                {
                    FillMode fillMode = data.Read<FillMode>();
                    ((ISimplifiedGeometrySink)sink).SetFillMode(fillMode);
                }
                break;

            case GeometrySinkCommand.SetSegmentOptions:
                {
                    PathSegmentOptions options = data.Read<PathSegmentOptions>();
                    ((ISimplifiedGeometrySink)sink).SetSegmentOptions(options);
                }
                break;

            default:
                // Any command value outside the recorded kinds, such as one read from a corrupt
                // loaded stream, ends up here.
                throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(command, nameof(command)));
        }
    }

    /// <summary>
    /// Pins the command bytes so their address stays fixed while the pointer-based walker reads
    /// them, then turns a failing HRESULT into an exception.
    /// </summary>
    private unsafe void StreamNative(ID2D1GeometrySink* pSink, CommandBuffer<GeometrySinkCommand> commands)
    {
        ReadOnlySpan<byte> commandsSpan = commands.AsSpan();

        fixed (byte* pCommands = &commandsSpan.GetPinnableReference())
        {
            StreamNative(pSink, pCommands, commandsSpan.Length).ThrowOnError();
        }
    }

    /// <summary>
    /// Walks the type-length-value records: each starts with an int-sized command type and an int
    /// length, followed by that many value bytes. It stops at the first failure and returns its
    /// HRESULT, or returns S_OK once the records end exactly at the buffer's end.
    /// </summary>
    private unsafe HRESULT StreamNative(
        ID2D1GeometrySink* pSink,
        byte* pData,
        int dataLength)
    {
        if (pSink == null || pData == null)
        {
            return E.E_POINTER;
        }

        if (dataLength < 0)
        {
            return E.E_INVALIDARG;
        }

        byte* pEnd = pData + dataLength;
        byte* pCur = pData;

        while (pCur < pEnd)
        {
            // Need at least the TLV header.
            if (pEnd - pCur < 2 * sizeof(int))
            {
                // For example, 5 leftover bytes after the last record are fewer than the 8-byte
                // header, so the walk ends with ERROR_INVALID_DATA.
                return Windows.HRESULT_FROM_WIN32(ERROR.ERROR_INVALID_DATA);
            }

            GeometrySinkCommand type = *(GeometrySinkCommand*)pCur;
            int length = *(int*)(pCur + sizeof(int));
            byte* pValue = pCur + 2 * sizeof(int);
            // A negative length would make pNext fall before pValue, so it is rejected below along
            // with overrun past pEnd.
            byte* pNext = pValue + length;

            // Worked case: in a 20-byte buffer holding one record of length 12, the value starts
            // at offset 8 and 12 does not exceed the 12 bytes left, so the record is accepted and
            // pCur lands exactly on pEnd. A length of 13 would run past the end and is rejected.
            if (length < 0 || length > pEnd - pValue)
            {
                return Windows.HRESULT_FROM_WIN32(ERROR.ERROR_BUFFER_OVERFLOW);
            }

            // The value bytes are passed by pointer and length to StreamCommandNative, which makes
            // the call on the native sink.
            HRESULT hr = StreamCommandNative(pSink, type, pValue, length);
            if (hr.FAILED)
            {
                return hr;
            }

            pCur = pNext;
        }

        return S.S_OK;
    }

    /// <summary>
    /// Converts the sink to an <see cref="IPathGeometry"/>.
    /// </summary>
    public IPathGeometry ToPathGeometry()
    {
        // The factory ticket is released when this method returns; the path geometry is created
        // through it before that.
        using var factoryTicket = Direct2DFactory.Use();
        return this.ToPathGeometry(factoryTicket.Ref);
    }

    /// <summary>
    /// Converts the sink to an <see cref="IPathGeometry"/> using the specified factory.
    /// </summary>
    public IPathGeometry ToPathGeometry(IDirect2DFactory factory)
    {
        // Requires the buffer to be closed. The geometry's sink is filled through Stream and
        // closed before it is disposed, so the returned geometry holds every recorded command.
        this.VerifyIsClosed();

        IPathGeometry pathGeometry = factory.CreatePathGeometry();

        using (IGeometrySink pathGeometrySink = pathGeometry.Open())
        {
            this.Stream(pathGeometrySink);

            pathGeometrySink.Close();
        }

        return pathGeometry;
    }

    /// <summary>
    /// Guards every recording method; throws InvalidOperationException once closed.
    /// </summary>
    private void VerifyIsNotClosed()
    {
        if (this.isClosed)
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Guards replay and saving; throws until Close has been called or the buffer was loaded.
    /// </summary>
    private void VerifyIsClosed()
    {
        if (!this.isClosed)
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Adds an arc to the two-dimensional geometry.
    /// </summary>
    public void AddArc(in ArcSegment arc)
    {
        this.VerifyIsNotClosed();

        // Each arc is recorded as its own command, because there is no plural arc command to merge
        // into.
        this.commands.AddCommand(GeometrySinkCommand.AddArc, arc);
    }

    /// <summary>
    /// Adds a bezier curve to the two-dimensional geometry.
    /// </summary>
    public void AddBezier(in BezierSegment bezier)
    {
        this.VerifyIsNotClosed();

        // Merging requires both optimization and the buffer's permission to modify its last
        // command. If the last record is a bezier or a run of beziers, this segment is appended to
        // it as a one-element span with AddBeziers as the record type, so three AddBezier calls in
        // a row end up as one record of 3 segments.
        if (this.enableOptimization
            && this.commands.CanModifyLastCommand)
        {
            if (this.commands.GetLastCommand() == GeometrySinkCommand.AddBezier
                || this.commands.GetLastCommand() == GeometrySinkCommand.AddBeziers)
            {
                this.commands.AppendToLastCommand(
                    GeometrySinkCommand.AddBeziers,
                    ReadOnlySpan.Create(in bezier, 1));

                return;
            }
        }

        this.commands.AddCommand(GeometrySinkCommand.AddBezier, bezier);
    }

    /// <summary>
    /// Adds a line point to the two-dimensional geometry.
    /// </summary>
    public void AddLine(Point2Float point)
    {
        this.VerifyIsNotClosed();

        // Same merging as AddBezier, applied to points: an AddLine after a line record is appended
        // to it, and the record's type becomes AddLines.
        if (this.enableOptimization
            && this.commands.CanModifyLastCommand)
        {
            if (this.commands.GetLastCommand() == GeometrySinkCommand.AddLine
                || this.commands.GetLastCommand() == GeometrySinkCommand.AddLines)
            {
                this.commands.AppendToLastCommand(
                    GeometrySinkCommand.AddLines,
                    ReadOnlySpan.Create(in point, 1));

                return;
            }
        }

        this.commands.AddCommand(GeometrySinkCommand.AddLine, point);
    }

    /// <summary>
    /// Adds a sequence of line points to the two-dimensional geometry.
    /// </summary>
    public void AddLines(ReadOnlySpan<Point2Float> points)
    {
        this.VerifyIsNotClosed();

        // An empty span records nothing, whether or not optimization is on.
        if (points.Length == 0)
        {
            return;
        }

        // With optimization, a single point goes through AddLine, so it can merge or be stored as
        // the smaller AddLine record.
        if (this.enableOptimization
            && points.Length == 1)
        {
            this.AddLine(points[0]);
            return;
        }

        // A run of points is appended to a preceding line record when possible; otherwise it
        // becomes a new AddLines record.
        if (this.enableOptimization
            && this.commands.CanModifyLastCommand)
        {
            if (this.commands.GetLastCommand() == GeometrySinkCommand.AddLine
                || this.commands.GetLastCommand() == GeometrySinkCommand.AddLines)
            {
                this.commands.AppendToLastCommand(GeometrySinkCommand.AddLines, points);
                return;
            }
        }

        this.commands.AddCommand(GeometrySinkCommand.AddLines, points);
    }

    /// <summary>
    /// Adds a quadratic bezier curve to the two-dimensional geometry.
    /// </summary>
    public void AddQuadraticBezier(QuadraticBezierSegment bezier)
    {
        this.VerifyIsNotClosed();

        // Same merging rule as AddBezier, applied to quadratic segments.
        if (this.enableOptimization
            && this.commands.CanModifyLastCommand)
        {
            if (this.commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBezier
                || this.commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBeziers)
            {
                this.commands.AppendToLastCommand(
                    GeometrySinkCommand.AddQuadraticBeziers,
                    ReadOnlySpan.Create(in bezier, 1));

                return;
            }
        }

        this.commands.AddCommand(GeometrySinkCommand.AddQuadraticBezier, bezier);
    }

    /// <summary>
    /// Adds a sequence of quadratic bezier curve to the two-dimensional geometry.
    /// </summary>
    public void AddQuadraticBeziers(ReadOnlySpan<QuadraticBezierSegment> beziers)
    {
        this.VerifyIsNotClosed();

        // Mirrors AddLines: an empty span records nothing, a single segment goes through
        // AddQuadraticBezier, and longer runs are appended to a preceding quadratic record when
        // possible.
        if (beziers.Length == 0)
        {
            return;
        }

        if (this.enableOptimization
            && beziers.Length == 1)
        {
            this.AddQuadraticBezier(beziers[0]);
            return;
        }

        if (this.enableOptimization
            && this.commands.CanModifyLastCommand)
        {
            if (this.commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBezier
                || this.commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBeziers)
            {
                this.commands.AppendToLastCommand(GeometrySinkCommand.AddQuadraticBeziers, beziers);
                return;
            }
        }

        this.commands.AddCommand(GeometrySinkCommand.AddQuadraticBeziers, beziers);
    }

    /// <summary>
    /// Begins a new figure.
    /// </summary>
    public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
    {
        this.VerifyIsNotClosed();

        // Figure starts are never merged with other commands.
        this.commands.AddCommand(GeometrySinkCommand.BeginFigure, new BeginFigureData(startPoint, figureBegin));
    }

    /// <summary>
    /// Closes streaming.
    /// </summary>
    public void Close()
    {
        // Calling Close twice throws. From here on, recording is refused and replay is permitted.
        this.VerifyIsNotClosed();

        this.isClosed = true;
    }

    /// <summary>
    /// Ends a figure.
    /// </summary>
    public void EndFigure(FigureEnd figureEnd)
    {
        this.VerifyIsNotClosed();

        // Figure ends are never merged with other commands.
        this.commands.AddCommand(GeometrySinkCommand.EndFigure, figureEnd);
    }

    /// <summary>
    /// Sets the fill mode.
    /// </summary>
    public void SetFillMode(FillMode fillMode)
    {
        this.VerifyIsNotClosed();

        // For two fill-mode settings in a row, only the later one is kept by replacing the last
        // record's value, since no command between them could use the first. Replacing requires
        // only that some command exists, whereas merging also checks CanModifyLastCommand.
        if (this.enableOptimization
            && this.commands.HasCommands
            && this.commands.GetLastCommand() == GeometrySinkCommand.SetFillMode)
        {
            this.commands.ReplaceLastCommand(GeometrySinkCommand.SetFillMode, fillMode);
            return;
        }

        this.commands.AddCommand(GeometrySinkCommand.SetFillMode, fillMode);
    }

    /// <summary>
    /// Sets the segment options.
    /// </summary>
    public void SetSegmentOptions(PathSegmentOptions options)
    {
        this.VerifyIsNotClosed();

        // Same collapsing as SetFillMode: back-to-back segment-option settings keep only the last
        // value.
        if (this.enableOptimization
            && this.commands.HasCommands
            && this.commands.GetLastCommand() == GeometrySinkCommand.SetSegmentOptions)
        {
            this.commands.ReplaceLastCommand(
                GeometrySinkCommand.SetSegmentOptions,
                ReadOnlySpan.Create(in options, 1));

            return;
        }

        this.commands.AddCommand(GeometrySinkCommand.SetSegmentOptions, options);
    }

    ResourceID IResourceProvider.ResourceID => this.resourceID;

    /// <summary>
    /// The version is fixed at 0 and CanUpdateResource always returns false, so an existing
    /// resource is never updated in place; a new one comes from CreateResource.
    /// </summary>
    long IResourceProvider.ResourceVersion => 0;

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        // Requires the buffer to be closed. The factory is taken from services, and each call
        // builds a new path geometry.
        this.VerifyIsClosed();

        IDirect2DFactory factory = services.GetRequiredService<IDirect2DFactory>();
        return this.ToPathGeometry(factory);
    }

    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
    {
        return false;
    }

    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
    {
        // CanUpdateResource always reports false, so an update should not be requested; calling
        // this anyway throws.
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Explicit IGeometrySink members forward to the public methods, so both call paths share the
    /// same checks and merging.
    /// </summary>
    void IGeometrySink.AddArc(in ArcSegment arc)
    {
        AddArc(in arc);
    }

    void IGeometrySink.AddBezier(in BezierSegment bezier)
    {
        AddBezier(in bezier);
    }
}
