/*
 * Records geometry sink calls as a compact command buffer instead of building a geometry directly,
 * then replays them later. Callers write through the IGeometrySink methods until Close. After that
 * the buffer is frozen and can be saved to a stream, replayed into another sink, turned into a
 * path geometry, or handed out as a resource provider whose resource never changes. With
 * optimization on, runs of single line, Bézier and quadratic Bézier segments are folded into the
 * previous command, and a repeated fill-mode or segment-option setting overwrites the one before
 * it, so fewer commands are stored. Load rebuilds an already closed buffer from saved bytes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.IO;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1
{
    internal sealed class GeometrySinkBuffer
        : RefTrackedObject,
          IGeometrySink,
          IResourceProvider<IGeometry>
    {
        /// <summary>
        /// When false, every call is stored as its own command exactly as received, with no merging
        /// or replacing.
        /// </summary>
        private readonly bool enableOptimization;
        private readonly CommandBuffer<GeometrySinkCommand> commands;
        /// <summary>
        /// False while recording; once true, the add and set methods throw and the output methods
        /// are allowed.
        /// </summary>
        private bool isClosed;

        public GeometrySinkBuffer()
            : this(true)
        {
        }

        public GeometrySinkBuffer(bool enableOptimization)
        {
            this.commands = new CommandBuffer<GeometrySinkCommand>();
            this.enableOptimization = enableOptimization;
        }

        /// <summary>
        /// Used by Load: a loaded buffer is already complete, so it starts closed and cannot be
        /// recorded into.
        /// </summary>
        private GeometrySinkBuffer(CommandBuffer<GeometrySinkCommand> commands)
        {
            this.commands = commands;
            this.enableOptimization = true;
            this.isClosed = true;
        }

        private readonly ResourceID resourceID = ResourceID.Generate();

        ResourceID IResourceProvider.ResourceID
        {
            get
            {
                return this.resourceID;
            }
        }

        /// <summary>
        /// Together with CanUpdateResource returning false, this leaves no update path for a
        /// resource once it has been created.
        /// </summary>
        long IResourceProvider.ResourceVersion
        {
            get
            {
                // Our resource is immutable.
                return 0;
            }
        }
        
        /// <summary>
        /// Requires the buffer to be closed; the resource is a path geometry built with the
        /// IDirect2DFactory taken from the given services.
        /// </summary>
        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            this.VerifyIsClosed();

            IDirect2DFactory factory = services.GetService<IDirect2DFactory>();
            return this.ToPathGeometry(factory);
        }

        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            return false;
        }

        void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            // Should never be invoked.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Written at the start of Save and checked by Load, so a stream holding some other type's
        /// data is rejected before any command is read.
        /// </summary>
        private static readonly uint typeCookie = HashCodeUtil.GetTypeNameCookie<GeometrySinkBuffer>();

        public static GeometrySinkBuffer Load(Stream input)
        {
            uint? optTypeCookie = input.TryReadUInt32();
            // A stream too short to hold the cookie and a stream with a different cookie both fail
            // in the same way.
            if (!optTypeCookie.HasValue || optTypeCookie.Value != typeCookie)
            {
                throw new FormatException();
            }

            CommandBuffer<GeometrySinkCommand> commands = CommandBuffer<GeometrySinkCommand>.Load(input);

            return new GeometrySinkBuffer(commands);
        }

        /// <summary>
        /// Only a closed buffer can be saved; the layout is the type cookie followed by whatever
        /// CommandBuffer.Save writes.
        /// </summary>
        public void Save(Stream output)
        {
            VerifyIsClosed();
            output.WriteUInt32(typeCookie);
            this.commands.Save(output);
        }

        /// <summary>
        /// Streams the buffer out to a real geometry sink.
        /// </summary>
        public void Stream(IGeometrySink sink)
        {
            VerifyIsClosed();

            // When the target sink is COM-backed, the whole command span goes to the system layer
            // in one call instead of being replayed method by method; the holder is released as
            // the using block ends, including on the early return.
            using (RefHolder<IComObjectRef> sinkAsCom = sink.TryCastOrCreateRef<IComObjectRef>())
            {
                if (sinkAsCom.HasRef)
                {
                    SystemLayer.Direct2D1.StreamToGeometrySink(sink, this.commands.AsSpan());
                    return;
                }
            }

            // Fallback for other sinks: each recorded command is decoded and issued in recorded
            // order.
            var enumerator = commands.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ReadOnlySpan<byte> data = enumerator.GetCurrentCommand(out GeometrySinkCommand command);
                StreamCommand(sink, command, data);
            }
        }

        /// <summary>
        /// Each payload's bytes are reinterpreted as the type they were recorded with. Singular
        /// commands read element 0, while plural commands pass the whole span, so a payload built
        /// by merging three AddLine calls is replayed as one AddLines of three points.
        /// </summary>
        private void StreamCommand(IGeometrySink sink, GeometrySinkCommand command, ReadOnlySpan<byte> data)
        {
            switch (command)
            {
                case GeometrySinkCommand.AddArc:
                    {
                        ArcFloat arc = MemoryMarshal.Cast<byte, ArcFloat>(data)[0];
                        sink.AddArc(arc);
                        break;
                    }

                case GeometrySinkCommand.AddBezier:
                    {
                        BezierFloat bezier = MemoryMarshal.Cast<byte, BezierFloat>(data)[0];
                        sink.AddBezier(bezier);
                        break;
                    }

                case GeometrySinkCommand.AddBeziers:
                    {
                        ReadOnlySpan<BezierFloat> beziers = MemoryMarshal.Cast<byte, BezierFloat>(data);
                        sink.AddBeziers(beziers);
                        break;
                    }

                case GeometrySinkCommand.AddLine:
                    {
                        Point2Float point = MemoryMarshal.Cast<byte, Point2Float>(data)[0];
                        sink.AddLine(point);
                        break;
                    }

                case GeometrySinkCommand.AddLines:
                    {
                        ReadOnlySpan<Point2Float> points = MemoryMarshal.Cast<byte, Point2Float>(data);
                        sink.AddLines(points);
                        break;
                    }

                case GeometrySinkCommand.AddQuadraticBezier:
                    {
                        QuadraticBezierFloat bezier = MemoryMarshal.Cast<byte, QuadraticBezierFloat>(data)[0];
                        sink.AddQuadraticBezier(bezier);
                        break;
                    }

                case GeometrySinkCommand.AddQuadraticBeziers:
                    {
                        ReadOnlySpan<QuadraticBezierFloat> beziers = MemoryMarshal.Cast<byte, QuadraticBezierFloat>(data);
                        sink.AddQuadraticBeziers(beziers);
                        break;
                    }

                case GeometrySinkCommand.BeginFigure:
                    {
                        BeginFigureData beginFigureData = MemoryMarshal.Cast<byte, BeginFigureData>(data)[0];
                        sink.BeginFigure(beginFigureData.StartPoint, beginFigureData.FigureBegin);
                        break;
                    }

                case GeometrySinkCommand.EndFigure:
                    {
                        FigureEnd figureEnd = MemoryMarshal.Cast<byte, FigureEnd>(data)[0];
                        sink.EndFigure(figureEnd);
                        break;
                    }

                case GeometrySinkCommand.SetFillMode:
                    {
                        FillMode fillMode = MemoryMarshal.Cast<byte, FillMode>(data)[0];
                        sink.SetFillMode(fillMode);
                        break;
                    }

                case GeometrySinkCommand.SetSegmentOptions:
                    {
                        PathSegmentOptions pathSegmentOptions = MemoryMarshal.Cast<byte, PathSegmentOptions>(data)[0];
                        sink.SetSegmentOptions(pathSegmentOptions);
                        break;
                    }

                default:
                    // Reached for any command value not handled by the cases above.
                    throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(command, nameof(command)));
            }
        }

        public IPathGeometry ToPathGeometry()
        {
            // Uses the per-thread factory, so the returned geometry belongs to that factory.
            return this.ToPathGeometry(Direct2DFactory1.PerThread);
        }

        /// <summary>
        /// The caller owns the returned geometry; the temporary sink is closed and then disposed
        /// before returning.
        /// </summary>
        public IPathGeometry ToPathGeometry(IDirect2DFactory factory)
        {
            VerifyIsClosed();

            IPathGeometry pathGeometry = factory.CreatePathGeometry();
            using (IGeometrySink sink = pathGeometry.Open())
            {
                Stream(sink);
                sink.Close();
            }

            return pathGeometry;
        }

        /// <summary>
        /// Guards every recording method, so nothing can be added after Close.
        /// </summary>
        private void VerifyIsNotClosed()
        {
            if (isClosed)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Guards every output path, so a half-recorded buffer is never saved or replayed.
        /// </summary>
        private void VerifyIsClosed()
        {
            if (!isClosed)
            {
                throw new InvalidOperationException();
            }
        }

        public void AddArc(ArcFloat arc)
        {
            VerifyIsNotClosed();
            this.commands.AddCommand(GeometrySinkCommand.AddArc, arc);
        }

        public void AddBezier(BezierFloat bezier)
        {
            VerifyIsNotClosed();

            // Merging requires optimization to be on and the command buffer to allow changing its
            // last entry.
            if (this.enableOptimization &&
                commands.CanModifyLastCommand)
            {
                if (commands.GetLastCommand() == GeometrySinkCommand.AddBezier ||
                    commands.GetLastCommand() == GeometrySinkCommand.AddBeziers)
                {
                    // The Bézier is appended to the previous Bézier command under the AddBeziers
                    // tag, so AddBezier(a), AddBezier(b), AddBezier(c) end as one plural command
                    // holding a, b and c instead of three commands.
                    this.commands.AppendToLastCommand(GeometrySinkCommand.AddBeziers, MemoryMarshal.CreateReadOnlySpan(ref bezier, 1));
                    return;
                }
            }

            this.commands.AddCommand(GeometrySinkCommand.AddBezier, bezier);
        }

        public void AddLine(Point2Float point)
        {
            VerifyIsNotClosed();

            if (enableOptimization &&
                commands.CanModifyLastCommand)
            {
                // Same merging rule as AddBezier, applied to line end points.
                if (commands.GetLastCommand() == GeometrySinkCommand.AddLine ||
                    commands.GetLastCommand() == GeometrySinkCommand.AddLines)
                {
                    this.commands.AppendToLastCommand(GeometrySinkCommand.AddLines, MemoryMarshal.CreateReadOnlySpan(ref point, 1));
                    return;
                }
            }

            this.commands.AddCommand(GeometrySinkCommand.AddLine, point);
        }

        public void AddQuadraticBezier(QuadraticBezierFloat bezier)
        {
            VerifyIsNotClosed();

            if (enableOptimization &&
                commands.CanModifyLastCommand)
            {
                // Same merging rule as AddBezier, applied to quadratic Béziers.
                if (commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBezier ||
                    commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBeziers)
                {
                    this.commands.AppendToLastCommand(GeometrySinkCommand.AddQuadraticBeziers, MemoryMarshal.CreateReadOnlySpan(ref bezier, 1));
                    return;
                }
            }

            this.commands.AddCommand(GeometrySinkCommand.AddQuadraticBezier, bezier);
        }

        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
        {
            VerifyIsNotClosed();
            // The start point and figure-begin flag travel together as one fixed-layout payload,
            // so StreamCommand can read both back with a single cast.
            this.commands.AddCommand(GeometrySinkCommand.BeginFigure, new BeginFigureData(startPoint, figureBegin));
        }

        public void Close()
        {
            VerifyIsNotClosed();
            // After this, recording methods throw and Save, Stream and ToPathGeometry become
            // usable; calling Close twice throws.
            isClosed = true;
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            VerifyIsNotClosed();
            this.commands.AddCommand(GeometrySinkCommand.EndFigure, figureEnd);
        }

        public void SetFillMode(FillMode fillMode)
        {
            VerifyIsNotClosed();
            // Only the last of back-to-back fill modes matters, so SetFillMode(x) directly
            // followed by SetFillMode(y) leaves a single command holding y; any other command in
            // between keeps both.
            if (enableOptimization &&
                commands.HasCommands &&
                commands.GetLastCommand() == GeometrySinkCommand.SetFillMode)
            {
                this.commands.ReplaceLastCommand(GeometrySinkCommand.SetFillMode, fillMode);
            }
            else
            {
                this.commands.AddCommand(GeometrySinkCommand.SetFillMode, fillMode);
            }
        }

        public void SetSegmentOptions(PathSegmentOptions options)
        {
            VerifyIsNotClosed();
            // Same replace rule as SetFillMode, applied to segment options.
            if (enableOptimization &&
                commands.HasCommands &&
                commands.GetLastCommand() == GeometrySinkCommand.SetSegmentOptions)
            {
                this.commands.ReplaceLastCommand(GeometrySinkCommand.SetSegmentOptions, MemoryMarshal.CreateReadOnlySpan(ref options, 1));
            }
            else
            {
                this.commands.AddCommand(GeometrySinkCommand.SetSegmentOptions, options);
            }
        }

        public unsafe void AddBeziers(BezierFloat* pBeziers, int count)
        {
            VerifyIsNotClosed();

            // A count of zero records nothing, not even an empty command.
            if (count != 0)
            {
                if (enableOptimization)
                {
                    // A single element goes through the singular method, so it follows the same
                    // merge rules and is stored as a singular command when it cannot merge.
                    if (count == 1)
                    {
                        ((IGeometrySink)this).AddBezier(*pBeziers);
                        return;
                    }
                    else if (commands.CanModifyLastCommand &&
                             ((commands.GetLastCommand() == GeometrySinkCommand.AddBezier) ||
                              (commands.GetLastCommand() == GeometrySinkCommand.AddBeziers)))
                    {
                        // Several elements after an existing Bézier run are appended to it, so one
                        // plural command can hold segments from many calls.
                        this.commands.AppendToLastCommand(GeometrySinkCommand.AddBeziers, new ReadOnlySpan<BezierFloat>(pBeziers, count));
                        return;
                    }
                }

                // Without optimization this path is taken even for a count of one, producing a
                // plural command with one element.
                this.commands.AddCommand(GeometrySinkCommand.AddBeziers, new ReadOnlySpan<BezierFloat>(pBeziers, count));
            }
        }

        public unsafe void AddLines(Point2Float* pPoints, int count)
        {
            VerifyIsNotClosed();

            if (count != 0)
            {
                if (enableOptimization)
                {
                    // Same single-element routing as AddBeziers, through AddLine.
                    if (count == 1)
                    {
                        ((IGeometrySink)this).AddLine(*pPoints);
                        return;
                    }
                    else if (commands.CanModifyLastCommand &&
                             ((commands.GetLastCommand() == GeometrySinkCommand.AddLine) ||
                              (commands.GetLastCommand() == GeometrySinkCommand.AddLines)))
                    {
                        // Appends to a preceding line run, the same way AddBeziers extends a
                        // Bézier run.
                        this.commands.AppendToLastCommand(GeometrySinkCommand.AddLines, new ReadOnlySpan<Point2Float>(pPoints, count));
                        return;
                    }
                }

                this.commands.AddCommand(GeometrySinkCommand.AddLines, new ReadOnlySpan<Point2Float>(pPoints, count));
            }
        }

        public unsafe void AddQuadraticBeziers(QuadraticBezierFloat* pBeziers, int count)
        {
            VerifyIsNotClosed();

            if (count != 0)
            {
                if (enableOptimization)
                {
                    // Same single-element routing as AddBeziers, through AddQuadraticBezier.
                    if (count == 1)
                    {
                        ((IGeometrySink)this).AddQuadraticBezier(*pBeziers);
                        return;
                    }
                    else if (commands.CanModifyLastCommand &&
                             ((commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBezier) ||
                              (commands.GetLastCommand() == GeometrySinkCommand.AddQuadraticBeziers)))
                    {
                        // Appends to a preceding quadratic run, the same way AddBeziers extends a
                        // Bézier run.
                        this.commands.AppendToLastCommand(GeometrySinkCommand.AddQuadraticBeziers, new ReadOnlySpan<QuadraticBezierFloat>(pBeziers, count));
                        return;
                    }
                }

                this.commands.AddCommand(GeometrySinkCommand.AddQuadraticBeziers, new ReadOnlySpan<QuadraticBezierFloat>(pBeziers, count));
            }
        }
        /// <summary>
        /// Payload of a BeginFigure command; BeginFigure writes this layout and StreamCommand reads
        /// it back, so both must use this same struct.
        /// </summary>
        private readonly struct BeginFigureData
        {
            public Point2Float StartPoint { get; }
            public FigureBegin FigureBegin { get; }
            
            public BeginFigureData(Point2Float startPoint, FigureBegin figureBegin)
            {
                this.StartPoint = startPoint;
                this.FigureBegin = figureBegin;
            }
        }
    }
}
