/*
 * Records geometry sink calls (figures, lines, arcs, Bezier curves, fill mode and segment options)
 * as a list of command objects so they can be replayed later into any other IGeometrySink. Callers
 * write through the IGeometrySink methods and then call Close; after that the buffer becomes
 * read-only, and only Stream, ToPathGeometry and CreateResource may be used. With optimization on,
 * runs of single or batched lines, cubic Beziers or quadratic Beziers merge into one batched
 * command, and consecutive segment-option changes collapse into one. Replay walks the command list
 * in order, so the target sink sees the same sequence of calls, with merged runs delivered as
 * batch calls.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Acts both as a sink that records geometry and as a source that can rebuild it as a path
    /// geometry on demand.
    /// </summary>
    internal sealed class GeometrySinkBuffer
        : RefTrackedObject,
          IGeometrySink,
          IGeometrySource
    {
        /// <summary>
        /// Generated once per instance, so every resource built from this buffer reports the same
        /// ID.
        /// </summary>
        private readonly ResourceID resourceID = ResourceID.Generate();

        /// <summary>
        /// False while recording and true after Close; every Add, Begin, End and Set method
        /// requires false, and every replay method requires true.
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// Base for one recorded sink call; each subclass stores that call's arguments and
        /// re-issues the call in Stream.
        /// </summary>
        private abstract class GeometrySinkCommand
        {
            /// <summary>
            /// Re-issues the recorded call against the given sink, in the form it was recorded or
            /// merged into.
            /// </summary>
            public abstract void Stream(IGeometrySink sink);

            protected GeometrySinkCommand()
            {
            }
        }

        /// <summary>
        /// Arcs are never merged, so each AddArc call becomes its own command.
        /// </summary>
        private sealed class AddArcCommand
            : GeometrySinkCommand
        {
            private ArcFloat arc;
            public ArcFloat Arc
            {
                get
                {
                    return this.arc;
                }
            }

            public AddArcCommand(ArcFloat arc)
            {
                this.arc = arc;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.AddArc(this.arc);
            }
        }

        /// <summary>
        /// Holds one cubic Bezier; the buffer replaces it with an AddBeziersCommand once a second
        /// Bezier follows it.
        /// </summary>
        private sealed class AddBezierCommand
            : GeometrySinkCommand
        {
            private BezierFloat bezier;

            public BezierFloat Bezier
            {
                get
                {
                    return this.bezier;
                }
            }

            public AddBezierCommand(BezierFloat bezier)
            {
                this.bezier = bezier;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.AddBezier(this.bezier);
            }
        }

        /// <summary>
        /// Holds a run of cubic Beziers that will be replayed with a single AddBeziers call.
        /// </summary>
        private sealed class AddBeziersCommand
            : GeometrySinkCommand
        {
            private UnsafeList<BezierFloat> beziers;

            public UnsafeList<BezierFloat> Beziers
            {
                get
                {
                    return this.beziers;
                }
            }

            /// <summary>
            /// Appends length items from points, starting at startIndex, to the end of this
            /// command's list.
            /// </summary>
            public unsafe void AddBeziers(IReadOnlyList<BezierFloat> points, int startIndex, int length)
            {
                if (length == 0)
                {
                    return;
                }

                // Capacity is grown for the final count first, so the block copy below writes into
                // storage that already exists.
                int newCount = this.beziers.Count + length;
                this.beziers.GrowCapacity(newCount);

                // When the source exposes a raw element buffer, the whole range is copied in one
                // block instead of through the indexer one item at a time.
                IUnsafeElementList<BezierFloat> isl = points as IUnsafeElementList<BezierFloat>;
                if (isl != null)
                {
                    var accessor = isl.Accessor;
                    BezierFloat* pSrc = (BezierFloat*)isl.Buffer;
                    BezierFloat[] dstArray;
                    int dstOffset;
                    // Fetches the list's backing array and the offset where the copy will start
                    // writing.
                    this.beziers.GetArrayReadOnly(out dstArray, out dstOffset);
                    ulong byteCount = (ulong)(length * sizeof(BezierFloat));

                    // Pins the managed destination array so its address stays fixed while the raw
                    // copy runs.
                    fixed (BezierFloat* pDst = dstArray)
                    {
                        // Copies length elements, length times the element size in bytes; for
                        // example, 4 Beziers of 32 bytes each give 128 bytes.
                        Memory.Copy(&pDst[dstOffset], &pSrc[startIndex], byteCount);
                    }

                    // The raw copy goes around Add, so Count has to be set by hand or the copied
                    // items would stay outside the list's visible range.
                    this.beziers.Count = newCount;
                }
                else
                {
                    // Fallback for an ordinary list: reads each item through the indexer and
                    // appends it.
                    for (int i = startIndex; i < startIndex + length; ++i)
                    {
                        this.beziers.Add(points[i]);
                    }
                }
            }

            public AddBeziersCommand()
            {
                this.beziers = new UnsafeList<BezierFloat>();
            }

            /// <summary>
            /// The backing array can be longer than the count, so only the first count elements are
            /// passed to the sink.
            /// </summary>
            public override void Stream(IGeometrySink sink)
            {
                BezierFloat[] beziersArray;
                int beziersCount;
                this.beziers.GetArrayReadOnly(out beziersArray, out beziersCount);

                sink.AddBeziers(beziersArray, 0, beziersCount);
            }
        }

        /// <summary>
        /// Holds one line endpoint; the buffer replaces it with an AddLinesCommand once a second
        /// line follows it.
        /// </summary>
        private sealed class AddLineCommand
            : GeometrySinkCommand
        {
            private Point2Float point;

            public Point2Float Point
            {
                get
                {
                    return this.point;
                }
            }

            public AddLineCommand(Point2Float point)
            {
                this.point = point;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.AddLine(this.point);
            }
        }

        /// <summary>
        /// Holds a run of line endpoints that will be replayed with a single AddLines call.
        /// </summary>
        private sealed class AddLinesCommand
            : GeometrySinkCommand
        {
            private UnsafeList<Point2Float> points;

            public UnsafeList<Point2Float> Points
            {
                get
                {
                    return this.points;
                }
            }

            /// <summary>
            /// Works like AddBeziersCommand.AddBeziers for points: grows capacity, then copies the
            /// range in one block or adds the items one by one.
            /// </summary>
            public unsafe void AddPoints(IReadOnlyList<Point2Float> points, int startIndex, int length)
            {
                if (length == 0)
                {
                    return;
                }

                int newCount = this.points.Count + length;
                this.points.GrowCapacity(newCount);

                // Raw-buffer fast path; Count is updated after the copy for the same reason as in
                // the Bezier version.
                IUnsafeElementList<Point2Float> isl = points as IUnsafeElementList<Point2Float>;
                if (isl != null)
                {
                    var accessor = isl.Accessor;
                    Point2Float* pSrc = (Point2Float*)isl.Buffer;
                    Point2Float[] dstArray;
                    int dstOffset;
                    this.points.GetArrayReadOnly(out dstArray, out dstOffset);
                    ulong byteCount = (ulong)(length * sizeof(Point2Float));

                    fixed (Point2Float* pDst = dstArray)
                    {
                        Memory.Copy(&pDst[dstOffset], &pSrc[startIndex], byteCount);
                    }

                    this.points.Count = newCount;
                }
                else
                {
                    for (int i = startIndex; i < startIndex + length; ++i)
                    {
                        this.points.Add(points[i]);
                    }
                }
            }

            public AddLinesCommand()
            {
                this.points = new UnsafeList<Point2Float>();
            }

            /// <summary>
            /// Passes only the filled part of the backing array, from index 0 to the recorded
            /// count.
            /// </summary>
            public override void Stream(IGeometrySink sink)
            {
                Point2Float[] pointsArray;
                int pointsCount;
                this.points.GetArrayReadOnly(out pointsArray, out pointsCount);

                sink.AddLines(pointsArray, 0, pointsCount);
            }
        }

        /// <summary>
        /// Holds one quadratic Bezier until a second one makes the buffer promote it to a batched
        /// command.
        /// </summary>
        private sealed class AddQuadraticBezierCommand
            : GeometrySinkCommand
        {
            private QuadraticBezierFloat quadraticBezier;

            public QuadraticBezierFloat QuadraticBezier
            {
                get
                {
                    return this.quadraticBezier;
                }
            }

            public AddQuadraticBezierCommand(QuadraticBezierFloat quadraticBezier)
            {
                this.quadraticBezier = quadraticBezier;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.AddQuadraticBezier(this.quadraticBezier);
            }
        }

        /// <summary>
        /// Holds a run of quadratic Beziers that will be replayed with a single AddQuadraticBeziers
        /// call.
        /// </summary>
        private sealed class AddQuadraticBeziersCommand
            : GeometrySinkCommand
        {
            private UnsafeList<QuadraticBezierFloat> quadraticBeziers;

            public UnsafeList<QuadraticBezierFloat> QuadraticBeziers
            {
                get
                {
                    return this.quadraticBeziers;
                }
            }

            /// <summary>
            /// Same append logic as the cubic and line versions, for quadratic Beziers.
            /// </summary>
            public unsafe void AddQuadraticBeziers(IReadOnlyList<QuadraticBezierFloat> quadraticBeziers, int startIndex, int length)
            {
                if (length == 0)
                {
                    return;
                }

                int newCount = this.quadraticBeziers.Count + length;
                this.quadraticBeziers.GrowCapacity(newCount);

                IUnsafeElementList<QuadraticBezierFloat> isl = quadraticBeziers as IUnsafeElementList<QuadraticBezierFloat>;
                if (isl != null)
                {
                    var accessor = isl.Accessor;
                    QuadraticBezierFloat* pSrc = (QuadraticBezierFloat*)isl.Buffer;
                    QuadraticBezierFloat[] dstArray;
                    int dstOffset;
                    this.quadraticBeziers.GetArrayReadOnly(out dstArray, out dstOffset);
                    ulong byteCount = (ulong)(length * sizeof(QuadraticBezierFloat));

                    fixed (QuadraticBezierFloat* pDst = dstArray)
                    {
                        Memory.Copy(&pDst[dstOffset], &pSrc[startIndex], byteCount);
                    }

                    this.quadraticBeziers.Count = newCount;
                }
                else
                {
                    for (int i = startIndex; i < startIndex + length; ++i)
                    {
                        this.quadraticBeziers.Add(quadraticBeziers[i]);
                    }
                }
            }

            public AddQuadraticBeziersCommand()
            {
                this.quadraticBeziers = new UnsafeList<QuadraticBezierFloat>();
            }

            public override void Stream(IGeometrySink sink)
            {
                QuadraticBezierFloat[] quadraticBeziersArray;
                int quadraticBeziersCount;
                this.quadraticBeziers.GetArrayReadOnly(out quadraticBeziersArray, out quadraticBeziersCount);

                sink.AddQuadraticBeziers(quadraticBeziersArray, 0, quadraticBeziersCount);
            }
        }

        /// <summary>
        /// Records the start point and begin style of a figure; these calls are never merged, so
        /// figure boundaries stay in place.
        /// </summary>
        private sealed class BeginFigureCommand
            : GeometrySinkCommand
        {
            private Point2Float startPoint;
            public Point2Float StartPoint
            {
                get
                {
                    return this.startPoint;
                }
            }

            private FigureBegin figureBegin;
            public FigureBegin FigureBegin
            {
                get
                {
                    return this.figureBegin;
                }
            }

            public BeginFigureCommand(Point2Float startPoint, FigureBegin figureBegin)
            {
                this.startPoint = startPoint;
                this.figureBegin = figureBegin;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.BeginFigure(this.startPoint, this.figureBegin);
            }
        }

        /// <summary>
        /// Each EndFigure stays a separate command, which keeps the run of segments before it apart
        /// from the next figure's segments.
        /// </summary>
        private sealed class EndFigureCommand
            : GeometrySinkCommand
        {
            private FigureEnd figureEnd;

            public FigureEnd FigureEnd
            {
                get
                {
                    return this.figureEnd;
                }
            }

            public EndFigureCommand(FigureEnd figureEnd)
            {
                this.figureEnd = figureEnd;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.EndFigure(this.figureEnd);
            }
        }

        /// <summary>
        /// Fill-mode changes are stored as given and replayed in the same position in the sequence.
        /// </summary>
        private sealed class SetFillModeCommand
            : GeometrySinkCommand
        {
            private FillMode fillMode;
            public FillMode FillMode
            {
                get
                {
                    return this.fillMode;
                }
            }

            public SetFillModeCommand(FillMode fillMode)
            {
                this.fillMode = fillMode;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.SetFillMode(this.fillMode);
            }
        }

        /// <summary>
        /// Options has a setter so the buffer can overwrite the latest pending options in place,
        /// instead of adding another command.
        /// </summary>
        private sealed class SetSegmentOptionsCommand
            : GeometrySinkCommand
        {
            private PathSegmentOptions options;
            public PathSegmentOptions Options
            {
                get
                {
                    return this.options;
                }

                set
                {
                    this.options = value;
                }
            }

            public SetSegmentOptionsCommand(PathSegmentOptions options)
            {
                this.options = options;
            }

            public override void Stream(IGeometrySink sink)
            {
                sink.SetSegmentOptions(this.options);
            }
        }

        /// <summary>
        /// When false, every call is stored as its own command, so the replayed sequence matches
        /// the input call for call.
        /// </summary>
        private bool enableOptimization;
        /// <summary>
        /// Ordered record of calls; the order matters because each segment belongs to the figure
        /// opened before it.
        /// </summary>
        private List<GeometrySinkCommand> commands;

        /// <summary>
        /// Optimization is on by default.
        /// </summary>
        public GeometrySinkBuffer()
            : this(true)
        {
        }

        public GeometrySinkBuffer(bool enableOptimization)
        {
            this.commands = new List<GeometrySinkCommand>();
            this.enableOptimization = enableOptimization;
        }

        /// <summary>
        /// Replays all commands into the sink in the order recorded; it throws unless Close has
        /// been called.
        /// </summary>
        public void Stream(IGeometrySink sink)
        {
            VerifyIsClosed();

            foreach (GeometrySinkCommand command in this.commands)
            {
                command.Stream(sink);
            }
        }

        /// <summary>
        /// Builds the geometry with the per-thread Direct2D factory.
        /// </summary>
        public IPathGeometry ToPathGeometry()
        {
            return this.ToPathGeometry(Direct2DFactory.PerThread);
        }

        /// <summary>
        /// Creates a new path geometry, opens its sink, replays into it and closes that sink; the
        /// result is owned by the caller.
        /// </summary>
        public IPathGeometry ToPathGeometry(IGeometryFactory factory)
        {
            VerifyIsClosed();

            IPathGeometry pathGeometry = factory.CreatePathGeometry();

            // Close is called inside the using block so the geometry is finalized before the sink
            // is disposed.
            using (IGeometrySink sink = pathGeometry.Open())
            {
                this.Stream(sink);
                sink.Close();
            }

            return pathGeometry;
        }

        /// <summary>
        /// Builds the resource with the geometry factory taken from the given service provider.
        /// </summary>
        IObjectRef IResourceSource.CreateResource(IServiceProvider services)
        {
            VerifyIsClosed();

            IGeometryFactory df = services.GetService<IGeometryFactory>();
            return this.ToPathGeometry(df);
        }

        /// <summary>
        /// Guards the recording methods: throws InvalidOperationException once Close has been
        /// called.
        /// </summary>
        private void VerifyIsNotClosed()
        {
            if (this.isClosed)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }
        }

        /// <summary>
        /// Guards replay: throws InvalidOperationException until Close has been called.
        /// </summary>
        private void VerifyIsClosed()
        {
            if (!this.isClosed)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }
        }

        /// <summary>
        /// Each arc is appended as its own command, whether or not optimization is on.
        /// </summary>
        public void AddArc(ArcFloat arc)
        {
            VerifyIsNotClosed();

            this.commands.Add(new AddArcCommand(arc));
        }

        public void AddBezier(BezierFloat bezier)
        {
            VerifyIsNotClosed();

            // For example, three AddBezier calls in a row give first an AddBezierCommand, then an
            // AddBeziersCommand holding two curves, then that same command holding three, so
            // replay makes one AddBeziers call.
            if (this.enableOptimization && this.commands.Last() is AddBezierCommand)
            {
                AddBezierCommand abc1 = (AddBezierCommand)this.commands.Last();
                AddBeziersCommand abc = new AddBeziersCommand();
                abc.Beziers.Add(abc1.Bezier);
                abc.Beziers.Add(bezier);
                this.commands[this.commands.Count - 1] = abc;
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddBeziersCommand)
            {
                ((AddBeziersCommand)this.commands.Last()).Beziers.Add(bezier);
            }
            else
            {
                this.commands.Add(new AddBezierCommand(bezier));
            }
        }

        /// <summary>
        /// Appends a range of cubic Beziers, merging it with a preceding single or batched Bezier
        /// command when optimization is on; a zero length records nothing.
        /// </summary>
        public void AddBeziers(IReadOnlyList<BezierFloat> beziers, int startIndex, int length)
        {
            VerifyIsNotClosed();

            if (length == 0)
            {
                return;
            }
            else if (this.enableOptimization && length == 1)
            {
                // A range of one item goes through the single-item path, so it can start or extend
                // a run in the same way.
                AddBezier(beziers[startIndex]);
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddBezierCommand)
            {
                // The preceding single Bezier becomes the first element of a new batch, followed
                // by the range; the batch replaces the single command in the same slot, so order
                // is kept.
                AddBezierCommand abc = (AddBezierCommand)this.commands.Last();
                AddBeziersCommand abcs = new AddBeziersCommand();
                abcs.Beziers.Add(abc.Bezier);
                abcs.AddBeziers(beziers, startIndex, length);
                this.commands[this.commands.Count - 1] = abcs;
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddBeziersCommand)
            {
                ((AddBeziersCommand)this.commands.Last()).AddBeziers(beziers, startIndex, length);
            }
            else
            {
                // No run to extend, or optimization is off: the range becomes a new batched
                // command of its own.
                AddBeziersCommand abcs = new AddBeziersCommand();
                abcs.AddBeziers(beziers, startIndex, length);
                this.commands.Add(abcs);
            }
        }

        /// <summary>
        /// Merges like AddBezier: two consecutive AddLine calls become an AddLinesCommand holding
        /// both points, and later lines are added to that same command.
        /// </summary>
        public void AddLine(Point2Float point)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization && this.commands.LastOrDefault() is AddLineCommand)
            {
                AddLineCommand alc1 = (AddLineCommand)this.commands.Last();
                AddLinesCommand alc = new AddLinesCommand();
                alc.Points.Add(alc1.Point);
                alc.Points.Add(point);
                this.commands[this.commands.Count - 1] = alc;
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddLinesCommand)
            {
                ((AddLinesCommand)this.commands.Last()).Points.Add(point);
            }
            else
            {
                this.commands.Add(new AddLineCommand(point));
            }
        }

        /// <summary>
        /// Appends a range of line endpoints, following the same merge rules as AddBeziers; a zero
        /// length records nothing.
        /// </summary>
        public void AddLines(IReadOnlyList<Point2Float> points, int startIndex, int length)
        {
            VerifyIsNotClosed();

            if (length == 0)
            {
                return;
            }
            else if (this.enableOptimization && length == 1)
            {
                AddLine(points[startIndex]);
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddLineCommand)
            {
                AddLineCommand alc = (AddLineCommand)this.commands.Last();
                AddLinesCommand alcs = new AddLinesCommand();
                alcs.Points.Add(alc.Point);
                // The earlier single point comes first in the new batch, so the replayed endpoints
                // keep the order they were given in.
                alcs.AddPoints(points, startIndex, length);
                this.commands[this.commands.Count - 1] = alcs;
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddLinesCommand)
            {
                ((AddLinesCommand)this.commands.Last()).AddPoints(points, startIndex, length);
            }
            else
            {
                AddLinesCommand alcs = new AddLinesCommand();
                alcs.AddPoints(points, startIndex, length);
                this.commands.Add(alcs);
            }
        }

        /// <summary>
        /// Merges consecutive single quadratic Beziers into one batched command, in the same way as
        /// AddBezier.
        /// </summary>
        public void AddQuadraticBezier(QuadraticBezierFloat bezier)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization && this.commands.LastOrDefault() is AddQuadraticBezierCommand)
            {
                AddQuadraticBezierCommand aqbc1 = (AddQuadraticBezierCommand)this.commands.Last();
                AddQuadraticBeziersCommand aqbc = new AddQuadraticBeziersCommand();
                aqbc.QuadraticBeziers.Add(aqbc1.QuadraticBezier);
                aqbc.QuadraticBeziers.Add(bezier);
                this.commands[this.commands.Count - 1] = aqbc;
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddQuadraticBeziersCommand)
            {
                ((AddQuadraticBeziersCommand)this.commands.Last()).QuadraticBeziers.Add(bezier);
            }
            else
            {
                this.commands.Add(new AddQuadraticBezierCommand(bezier));
            }
        }

        /// <summary>
        /// Appends a range of quadratic Beziers, following the same merge rules as AddBeziers; a
        /// zero length records nothing.
        /// </summary>
        public void AddQuadraticBeziers(IReadOnlyList<QuadraticBezierFloat> beziers, int startIndex, int length)
        {
            VerifyIsNotClosed();

            if (length == 0)
            {
                return;
            }
            else if (this.enableOptimization && length == 1)
            {
                AddQuadraticBezier(beziers[startIndex]);
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddQuadraticBezierCommand)
            {
                AddQuadraticBezierCommand aqbc = (AddQuadraticBezierCommand)this.commands.Last();
                AddQuadraticBeziersCommand aqbcs = new AddQuadraticBeziersCommand();
                aqbcs.QuadraticBeziers.Add(aqbc.QuadraticBezier);
                aqbcs.AddQuadraticBeziers(beziers, startIndex, length);
                this.commands[this.commands.Count - 1] = aqbcs;
            }
            else if (this.enableOptimization && this.commands.LastOrDefault() is AddQuadraticBeziersCommand)
            {
                ((AddQuadraticBeziersCommand)this.commands.Last()).AddQuadraticBeziers(beziers, startIndex, length);
            }
            else
            {
                AddQuadraticBeziersCommand aqbcs = new AddQuadraticBeziersCommand();
                aqbcs.AddQuadraticBeziers(beziers, startIndex, length);
                this.commands.Add(aqbcs);
            }
        }

        /// <summary>
        /// Always adds a new command, which also ends any run of lines or curves so the next
        /// segments cannot merge into it.
        /// </summary>
        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
        {
            VerifyIsNotClosed();

            this.commands.Add(new BeginFigureCommand(startPoint, figureBegin));
        }

        /// <summary>
        /// Ends recording; a second call throws, because the guard requires the buffer to still be
        /// open.
        /// </summary>
        public void Close()
        {
            VerifyIsNotClosed();

            this.isClosed = true;
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            VerifyIsNotClosed();

            this.commands.Add(new EndFigureCommand(figureEnd));
        }

        public void SetFillMode(FillMode fillMode)
        {
            VerifyIsNotClosed();

            this.commands.Add(new SetFillModeCommand(fillMode));
        }

        /// <summary>
        /// Back-to-back option changes with no segment between them collapse into one command that
        /// holds the last options given; for example, setting A then B replays only B.
        /// </summary>
        public void SetSegmentOptions(PathSegmentOptions options)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization && this.commands.LastOrDefault() is SetSegmentOptionsCommand)
            {
                ((SetSegmentOptionsCommand)this.commands.Last()).Options = options;
            }
            else
            {
                this.commands.Add(new SetSegmentOptionsCommand(options));
            }
        }

        /// <summary>
        /// Reports false, so this source describes how to build a resource rather than being the
        /// resource itself.
        /// </summary>
        bool IResourceSource.IsResource
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the ID fixed when the buffer was created.
        /// </summary>
        ResourceID IResourceSource.ResourceID
        {
            get 
            {
                return this.resourceID;
            }
        }

        /// <summary>
        /// Always 0; the returned value does not change, even though the recorded commands change
        /// until Close.
        /// </summary>
        long IResourceSource.Version
        {
            get 
            {
                return 0;
            }
        }
    }
}
