/*
 * Records geometry-sink calls as a list of command objects so the same figure sequence can later
 * be replayed into another IGeometrySink, such as the sink of a new path geometry. Each recording
 * method first checks that the buffer is still open. It then either appends a command or, when
 * optimization is enabled, folds the call into the last command. A run of single lines, cubic
 * curves or quadratic curves becomes one batch command, and consecutive segment-option settings
 * collapse into one. Close freezes the buffer, and only after that may Stream or ToPathGeometry
 * replay the commands in recorded order.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Acts as a sink for producers and as a source for Stream. The isClosed flag splits its life
    /// into a recording phase and a replay phase. A call made in the wrong phase goes to
    /// ExceptionUtil.ThrowInvalidOperationException.
    /// </summary>
    internal sealed class GeometrySinkBuffer
        : RefTrackedObject,
          IGeometrySink
    {
        /// <summary>
        /// Base for recorded calls. Each subclass keeps the arguments of one call, or of a batch of
        /// calls, and Stream forwards them to the target sink unchanged.
        /// </summary>
        abstract class GeometrySinkCommand
        {
            public abstract void Stream(IGeometrySink sink);
        }

        /// <summary>
        /// Holds one arc. AddArc appends one of these per call and never folds arcs into a batch.
        /// </summary>
        sealed class AddArcCommand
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
        /// Holds a lone cubic curve. With optimization on, AddBezier replaces it with an
        /// AddBeziersCommand as soon as another curve follows, reading the stored curve through the
        /// Bezier property.
        /// </summary>
        sealed class AddBezierCommand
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
        /// Batch of cubic curves kept in call order. The buffer's AddBezier and AddBeziers extend
        /// it while it is the last command, and Stream sends the whole batch in a single AddBeziers
        /// call.
        /// </summary>
        sealed class AddBeziersCommand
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
            /// Appends beziers[startIndex] through beziers[startIndex + length - 1] to the batch.
            /// When the source exposes a raw buffer through IUnsafeElementList, the range is
            /// block-copied into the list's backing array; otherwise elements are added one at a
            /// time. Example: with 2 curves already held, startIndex 5 and length 3, source items
            /// 5, 6 and 7 become items 2, 3 and 4, and Count ends at 5.
            /// </summary>
            public void AddBeziers(IList<BezierFloat> points, int startIndex, int length)
            {
                // An empty range leaves the list untouched, including its capacity.
                if (length == 0)
                {
                    return;
                }

                int initialCount = this.beziers.Count;
                // Target count after the append, which is also the capacity requested below so the
                // block copy has room to write.
                int capacity = initialCount + length;
                this.beziers.GrowCapacity(capacity);

                IUnsafeElementList<BezierFloat> unsafePoints = points as IUnsafeElementList<BezierFloat>;

                if (unsafePoints != null)
                {
                    var accessor = unsafePoints.Accessor;

                    unsafe
                    {
                        // Pointer to element 0 of the caller's buffer; startIndex is applied as
                        // pointer arithmetic during the copy.
                        BezierFloat* pPoints = (BezierFloat*)unsafePoints.Buffer;

                        BezierFloat[] pointsArray;
                        int firstIndex;
                        // Fetched after GrowCapacity, so this is the array obtained after the
                        // capacity request. The second output is the same value Stream passes as
                        // the element count, which makes it the append position here.
                        this.beziers.GetArrayReadOnly(out pointsArray, out firstIndex);
                        // Byte count for length elements; for example, length 3 gives 3 *
                        // sizeof(BezierFloat).
                        ulong byteSize = (ulong)(length * sizeof(BezierFloat));

                        // Pins the managed array so the garbage collector cannot move it while the
                        // raw copy writes into it.
                        fixed (BezierFloat* pDestPoints = pointsArray)
                        {
                            SystemLayer.Memory.Copy(pDestPoints + firstIndex, pPoints + startIndex, byteSize);
                        }

                        // The copy bypasses Add, so the count must be set by hand to initialCount
                        // + length. Without this, the copied curves would stay outside the list's
                        // count and Stream would not send them.
                        this.beziers.Count = capacity;
                    }
                }
                else
                {
                    // Fallback for ordinary lists: indexer reads and one Add per element, in the
                    // same order.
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
            /// The backing array can hold spare capacity, so passing the element count rather than
            /// the array length limits the sink to the filled elements.
            /// </summary>
            public override void Stream(IGeometrySink sink) 
            {
                BezierFloat[] beziersArray;
                int size;
                this.beziers.GetArrayReadOnly(out beziersArray, out size);
                sink.AddBeziers(beziersArray, 0, size);
            }
        }
    
        /// <summary>
        /// Lone line endpoint. With optimization on, it is promoted to an AddLinesCommand when
        /// another line follows.
        /// </summary>
        sealed class AddLineCommand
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
        /// Batch of line endpoints. AddPoints takes the same block-copy or per-element path as the
        /// cubic batch, with Point2Float elements.
        /// </summary>
        sealed class AddLinesCommand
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
            /// Example: a batch holding [a] plus points {p, q, r} with startIndex 1 and length 2
            /// becomes [a, q, r].
            /// </summary>
            public void AddPoints(IList<Point2Float> points, int startIndex, int length)
            {
                if (length == 0)
                {
                    return;
                }

                int initialCount = this.points.Count;
                int capacity = initialCount + length;
                this.points.GrowCapacity(capacity);

                IUnsafeElementList<Point2Float> unsafePoints = points as IUnsafeElementList<Point2Float>;

                if (unsafePoints != null)
                {
                    var accessor = unsafePoints.Accessor;

                    unsafe
                    {
                        Point2Float* pPoints = (Point2Float*)unsafePoints.Buffer;

                        Point2Float[] pointsArray;
                        int firstIndex;
                        this.points.GetArrayReadOnly(out pointsArray, out firstIndex);
                        ulong byteSize = (ulong)(length * sizeof(Point2Float));

                        fixed (Point2Float* pDestPoints = pointsArray)
                        {
                            SystemLayer.Memory.Copy(pDestPoints + firstIndex, pPoints + startIndex, byteSize);
                        }

                        // As in the cubic batch, the count must be raised to initialCount +
                        // length, or Stream would skip the copied points.
                        this.points.Count = capacity;
                    }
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
        
            public override void Stream(IGeometrySink sink) 
            {
                Point2Float[] pointsArray;
                int size;
                this.points.GetArrayReadOnly(out pointsArray, out size);
                sink.AddLines(pointsArray, 0, size);
            }
        }
    
        /// <summary>
        /// Lone quadratic curve, promoted to a batch in the same way as the single line and cubic
        /// commands.
        /// </summary>
        sealed class AddQuadraticBezierCommand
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
        /// Batch of quadratic curves. Inside AddQuadraticBeziers the parameter shadows the field
        /// name, so the field is reached only through this.quadraticBeziers.
        /// </summary>
        sealed class AddQuadraticBeziersCommand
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

            public void AddQuadraticBeziers(IList<QuadraticBezierFloat> quadraticBeziers, int startIndex, int length)
            {
                if (length == 0)
                {
                    return;
                }

                int initialCount = this.quadraticBeziers.Count;
                int capacity = initialCount + length;
                this.quadraticBeziers.GrowCapacity(capacity);

                IUnsafeElementList<QuadraticBezierFloat> unsafePoints = quadraticBeziers as IUnsafeElementList<QuadraticBezierFloat>;

                if (unsafePoints != null)
                {
                    var accessor = unsafePoints.Accessor;

                    unsafe
                    {
                        QuadraticBezierFloat* pPoints = (QuadraticBezierFloat*)unsafePoints.Buffer;

                        QuadraticBezierFloat[] pointsArray;
                        int firstIndex;
                        this.quadraticBeziers.GetArrayReadOnly(out pointsArray, out firstIndex);
                        ulong byteSize = (ulong)(length * sizeof(QuadraticBezierFloat));

                        fixed (QuadraticBezierFloat* pDestPoints = pointsArray)
                        {
                            SystemLayer.Memory.Copy(pDestPoints + firstIndex, pPoints + startIndex, byteSize);
                        }

                        // Makes the block-copied curves part of the count that Stream sends.
                        this.quadraticBeziers.Count = capacity;
                    }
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
                int size;
                this.quadraticBeziers.GetArrayReadOnly(out quadraticBeziersArray, out size);
                sink.AddQuadraticBeziers(quadraticBeziersArray, 0, size);
            }
        }
    
        /// <summary>
        /// A figure start is never merged, so it separates one run of segments from the next. A
        /// line after BeginFigure starts a new AddLineCommand rather than extending an earlier
        /// batch.
        /// </summary>
        sealed class BeginFigureCommand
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
        /// Like BeginFigure, this sits between runs, so no batch spans the end of one figure and
        /// the next.
        /// </summary>
        sealed class EndFigureCommand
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
        /// Recorded as given on every call; unlike segment options, repeated fill-mode calls are
        /// not collapsed.
        /// </summary>
        sealed class SetFillModeCommand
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
    
        sealed class SetSegmentOptionsCommand
            : GeometrySinkCommand
        {
            private PathSegmentOptions options;
            public PathSegmentOptions Options
            {
                get
                {
                    return this.options;
                }
                // The setter lets SetSegmentOptions overwrite the last recorded value in place
                // instead of adding a second command.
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
        /// False while recording. Close sets it and nothing clears it, so a buffer can be replayed
        /// but not reopened.
        /// </summary>
        bool isClosed;
        /// <summary>
        /// Recorded commands in call order. With optimization on, later calls may mutate or replace
        /// the last entry.
        /// </summary>
        List<GeometrySinkCommand> commands;
        /// <summary>
        /// When false, each call is recorded as its own command, so replay makes the same calls
        /// that were recorded.
        /// </summary>
        bool enableOptimization;

        /// <summary>
        /// Merging is on by default.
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
        /// Replays into sink in recorded order. Replay only reads the commands, so it can run any
        /// number of times after Close. Each batch arrives as one array call; for example, three
        /// merged AddLine calls arrive as AddLines(array, 0, 3).
        /// </summary>
        public void Stream(IGeometrySink sink)
        {
            // Replay before Close throws, so a partly recorded sequence is not streamed.
            if (!this.isClosed)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }

            foreach (GeometrySinkCommand command in this.commands)
            {
                command.Stream(sink);
            }
        }

        /// <summary>
        /// Uses the per-thread factory. The buffer must already be closed, or Stream throws.
        /// </summary>
        public IPathGeometry ToPathGeometry()
        {
            return ToPathGeometry(Direct2DFactory.PerThread);
        }

        public IPathGeometry ToPathGeometry(IDirect2DFactory factory)
        {
            // The new geometry is filled through its own sink. That sink is closed after the
            // replay and then disposed by the using block.
            IPathGeometry pathGeometry = factory.CreatePathGeometry();

            using (IGeometrySink geometrySink = pathGeometry.Open())
            {
                Stream(geometrySink);
                geometrySink.Close();
            }

            return pathGeometry;
        }

        /// <summary>
        /// Guard shared by every recording method, including Close, so a second Close throws.
        /// </summary>
        private void VerifyIsNotClosed()
        {
            if (this.isClosed)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }
        }
    
        public void AddArc(ArcFloat arc)
        {
            VerifyIsNotClosed();
            this.commands.Add(new AddArcCommand(arc));
        }
    
        /// <summary>
        /// With optimization on, a second cubic curve in a row turns the lone AddBezierCommand into
        /// a two-element batch, and later curves extend that batch. Example: AddBezier(a),
        /// AddBezier(b), AddBezier(c) leaves one AddBeziersCommand holding [a, b, c].
        /// </summary>
        public void AddBezier(BezierFloat bezier)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization &&
                this.commands.Last() is AddBezierCommand)
            {
                AddBezierCommand prev = (AddBezierCommand)this.commands.Last();
                AddBeziersCommand next = new AddBeziersCommand();
                next.Beziers.Add(prev.Bezier);
                next.Beziers.Add(bezier);
                // Replacing the last slot instead of appending keeps the list in call order.
                this.commands[this.commands.Count - 1] = next;
            }
            else if (this.enableOptimization &&
                this.commands.LastOrDefault() is AddBeziersCommand)
            {
                AddBeziersCommand prev = (AddBeziersCommand)this.commands.Last();
                prev.Beziers.Add(bezier);
            }
            else
            {
                // Otherwise the curve waits as a single command that a following curve may
                // promote.
                this.commands.Add(new AddBezierCommand(bezier));
            }
        }
    
        /// <summary>
        /// Range version of AddBezier. With optimization on, it merges into whichever cubic command
        /// is last, so single and range calls interleave into one batch.
        /// </summary>
        public void AddBeziers(IList<BezierFloat> beziers, int startIndex, int length)
        {
            VerifyIsNotClosed();

            // An empty range records nothing, even with optimization off.
            if (length == 0)
            {
                return;
            }
            else if (this.enableOptimization &&
                     length == 1)
            {
                // A one-element range goes through the single-curve path, so it can still end up
                // as a lone AddBezierCommand.
                AddBezier(beziers[startIndex]);
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddBezierCommand)
            {
                // The lone curve goes in first, then the range, which preserves call order; for
                // example, a pending a plus the range [b, c] gives [a, b, c].
                AddBezierCommand prev = (AddBezierCommand)this.commands.Last();
                AddBeziersCommand next = new AddBeziersCommand();
                next.Beziers.Add(prev.Bezier);
                next.AddBeziers(beziers, startIndex, length);
                this.commands[this.commands.Count - 1] = next;
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddBeziersCommand)
            {
                AddBeziersCommand prev = (AddBeziersCommand)this.commands.Last();
                prev.AddBeziers(beziers, startIndex, length);
            }
            else
            {
                // With optimization off, every non-empty range takes this path, even one of length
                // 1, so each call keeps its own batch.
                AddBeziersCommand next = new AddBeziersCommand();
                next.AddBeziers(beziers, startIndex, length);
                this.commands.Add(next);
            }
        }
    
        /// <summary>
        /// Same merging scheme as AddBezier, applied to line endpoints.
        /// </summary>
        public void AddLine(Point2Float point)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization &&
                this.commands.LastOrDefault() is AddLineCommand)
            {
                AddLineCommand prev = (AddLineCommand)this.commands.Last();
                AddLinesCommand next = new AddLinesCommand();
                next.Points.Add(prev.Point);
                next.Points.Add(point);
                this.commands[this.commands.Count - 1] = next;
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddLinesCommand)
            {
                AddLinesCommand prev = (AddLinesCommand)this.commands.Last();
                prev.Points.Add(point);
            }
            else
            {
                this.commands.Add(new AddLineCommand(point));
            }
        }
    
        /// <summary>
        /// Mirrors AddBeziers for line endpoints: length 1 goes through AddLine, and a preceding
        /// lone line is folded in first.
        /// </summary>
        public void AddLines(IList<Point2Float> points, int startIndex, int length)
        {
            VerifyIsNotClosed();

            if (length == 0)
            {
                return;
            }
            else if (this.enableOptimization &&
                     length == 1)
            {
                AddLine(points[startIndex]);
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddLineCommand)
            {
                AddLineCommand prev = (AddLineCommand)this.commands.Last();
                AddLinesCommand next = new AddLinesCommand();
                next.Points.Add(prev.Point);
                next.AddPoints(points, startIndex, length);
                this.commands[this.commands.Count - 1] = next;
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddLinesCommand)
            {
                AddLinesCommand prev = (AddLinesCommand)this.commands.Last();
                prev.AddPoints(points, startIndex, length);
            }
            else
            {
                AddLinesCommand next = new AddLinesCommand();
                next.AddPoints(points, startIndex, length);
                this.commands.Add(next);
            }
        }
    
        /// <summary>
        /// Same merging scheme as AddBezier, applied to quadratic curves.
        /// </summary>
        public void AddQuadraticBezier(QuadraticBezierFloat bezier)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization &&
                this.commands.LastOrDefault() is AddQuadraticBezierCommand)
            {
                AddQuadraticBezierCommand prev = (AddQuadraticBezierCommand)this.commands.Last();
                AddQuadraticBeziersCommand next = new AddQuadraticBeziersCommand();
                next.QuadraticBeziers.Add(prev.QuadraticBezier);
                next.QuadraticBeziers.Add(bezier);
                this.commands[this.commands.Count - 1] = next;
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddQuadraticBeziersCommand)
            {
                AddQuadraticBeziersCommand prev = (AddQuadraticBeziersCommand)this.commands.Last();
                prev.QuadraticBeziers.Add(bezier);
            }
            else
            {
                this.commands.Add(new AddQuadraticBezierCommand(bezier));
            }
        }
    
        /// <summary>
        /// Mirrors AddBeziers for quadratic curves, including the length-1 shortcut when
        /// optimization is on.
        /// </summary>
        public void AddQuadraticBeziers(IList<QuadraticBezierFloat> beziers, int startIndex, int length)
        {
            VerifyIsNotClosed();

            if (length == 0)
            {
                return;
            }
            else if (this.enableOptimization &&
                     length == 1)
            {
                AddQuadraticBezier(beziers[startIndex]);
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddQuadraticBezierCommand)
            {
                AddQuadraticBezierCommand prev = (AddQuadraticBezierCommand)this.commands.Last();
                AddQuadraticBeziersCommand next = new AddQuadraticBeziersCommand();
                next.QuadraticBeziers.Add(prev.QuadraticBezier);
                next.AddQuadraticBeziers(beziers, startIndex, length);
                this.commands[this.commands.Count - 1] = next;
            }
            else if (this.enableOptimization &&
                     this.commands.LastOrDefault() is AddQuadraticBeziersCommand)
            {
                AddQuadraticBeziersCommand prev = (AddQuadraticBeziersCommand)this.commands.Last();
                prev.AddQuadraticBeziers(beziers, startIndex, length);
            }
            else
            {
                AddQuadraticBeziersCommand next = new AddQuadraticBeziersCommand();
                next.AddQuadraticBeziers(beziers, startIndex, length);
                this.commands.Add(next);
            }
        }
    
        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
        {
            VerifyIsNotClosed();
            this.commands.Add(new BeginFigureCommand(startPoint, figureBegin));
        }
    
        /// <summary>
        /// Ends the recording phase. Afterwards every recording method throws, and Stream becomes
        /// usable.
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
        /// With optimization on, a setting made right after another setting overwrites it, so a run
        /// of settings replays as one SetSegmentOptions call carrying the last value.
        /// </summary>
        public void SetSegmentOptions(PathSegmentOptions options)
        {
            VerifyIsNotClosed();

            if (this.enableOptimization &&
                this.commands.LastOrDefault() is SetSegmentOptionsCommand)
            {
                SetSegmentOptionsCommand prev = (SetSegmentOptionsCommand)this.commands.Last();
                prev.Options = options;
            }
            else
            {
                // Any other previous command, or an empty list, gets a new settings command.
                this.commands.Add(new SetSegmentOptionsCommand(options));
            }
        }
    }
}
