using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System;
using System.Globalization;

namespace PaintDotNet.UI.Parsers
{
    /// <summary>
    /// Builds a PathGeometry from compact path text. Malformed input throws FormatException.
    /// </summary>
    internal static class PathGeometryParser
    {
        #region Internal Methods

        /// <summary>
        /// Creates a PathGeometry from the string data.
        /// </summary>
        /// <returns>PathGeometry.</returns>
        public static PathGeometry CreateGeometryFromPathData(string dataString)
        {
            var pathGeometry = new PathGeometry();

            // A null or empty string gives an empty geometry and never throws. Text that is only
            // whitespace also gives an empty geometry.
            if (!dataString.IsNullOrEmpty())
            {
                // Parse FillRule - "F0" (EvenOdd) or "F1" (Nonzero)
                int index = ParseFillRule(dataString, pathGeometry);

                // Parse Figures
                var parser = new PathFigureParser();
                // Parsing continues from the index after the fill rule. This reuses the same
                // string without creating a substring.
                parser.Parse(pathGeometry, dataString, index);
            }

            return pathGeometry;
        }

        /// <summary>
        /// Optional FillRule
        /// Format is 'F1' or 'F0'.  Fill rule should only take
        /// the values of 0 or 1.
        /// </summary>
        private static int ParseFillRule(string dataString, PathGeometry geometry)
        {
            int index = 0;

            // Skip spaces
            while (index < dataString.Length && char.IsWhiteSpace(dataString, index))
            {
                ++index;
            }

            if (index < dataString.Length && dataString[index] == 'F')
            {
                ++index;
                // Skip spaces
                while (index < dataString.Length && char.IsWhiteSpace(dataString, index))
                {
                    ++index;
                }

                // An F must be followed by a 0 or a 1. A missing digit or any other character
                // makes the text invalid.
                if (index == dataString.Length || (dataString[index] != '0' && dataString[index] != '1'))
                {
                    throw new FormatException();
                }
                else
                {
                    // F0 selects EvenOdd and F1 selects Nonzero. Without an F, the geometry keeps
                    // its default fill rule.
                    geometry.FillRule = (dataString[index] == '0') ? FillRule.EvenOdd : FillRule.Nonzero;
                    ++index;
                }
            }

            // The index returned is where figure parsing begins. With no F, it is the position
            // after the leading whitespace.
            return index;
        }

        #endregion Internal Methods

        #region Nested Types

        /// <summary>
        /// Holds the parsing state for one call to Parse. It keeps the current point, the start of
        /// the current subpath and the last control point, which relative and smooth commands use.
        /// </summary>
        private sealed class PathFigureParser
        {
            #region Private data

            private string dataString;
            private int dataLength;
            private int currentIndex;
            
            private char token;
            
            private Point2Double previousStartPoint;
            private Point2Double lastPoint;
            private Point2Double secondLastPoint;
            
            private PathFigureFactory factory;
            #endregion Private data

            #region Internal Methods

            /// <summary>
            /// Reads in the data from string and fills geometry.
            /// </summary>
            /// <remarks>
            /// Parsing rules for PathGeometry data:
            /// - Allows unnecessary whitespaces after any token.
            /// - No whitespace allowed in the middle of a token.
            /// - Allows nullstring, which results in empty Geometry.
            ///
            /// Each number must have the following syntax:
            /// (\+|-)?[0-9]+(\.[0-9]+)?(E(\+|-)?[0-9]+)?  - { 'E' | 'e' }
            /// (\+|-)?Infinity 
            /// NaN
            /// - Allows unnecessary whitespaces anywhere before and after numbers.
            /// 
            /// - Separator of each coordinate pair is a singe comma w/ optional space before and/or after
            ///
            /// - Closing FigureCommands are optional; a figure with none stays open
            /// 
            /// Geometry data is stored as following format:
            /// - Any double value is a absolute value for the format even though that value is specified with relative command like "l".  
            /// - HVLineTo are not stored as separate segment format.  Just convert into non-etched line segment format, which can be optimized with simple
            ///   line comparison as we build the geometry.
            /// </remarks>
            public void Parse(PathGeometry geometry, string dataString, int startIndex)
            {
                char cmd = ' ';
                
                this.dataString = dataString;
                dataLength = dataString.Length;
                currentIndex = startIndex;
                
                // The start point, the current point and the control point all begin at (0, 0), so
                // relative coordinates in the first m are absolute.
                previousStartPoint = Point2Double.Zero;
                lastPoint = Point2Double.Zero;
                secondLastPoint = Point2Double.Zero;
                
                factory = new PathFigureFactory(geometry);

                // PathGeometry data must start with 'M'.
                bool expectingMCommand = true;

                while (ReadToken())
                {
                    char currentCmd = this.token;

                    // Each FigureCommand reads to the first non applicable token after each command is executed.
                    // When we run out of string, then ReadToken returns false.  Unapplicable token also includes
                    // any number not preceeded by the applicable command.  For example, "M 10 10 20 20" are both
                    // applicable with MoveTo command, but 20 20 would be invalid if the command came after ClosePath.
                    // If numbers follow the Command it is as if Command are repeated except MoveTo which becomes LineTo.
                    // In other word, "M 10 10 20 20" is treated as a single MoveTo command with multiple coordinates specified 
                    // to help build Segments, which means it's equivalent to "M 10 10 L 20 20".
                    //
                    // For example, "M 10 10 L 20 20 30 30" is equivalent to "M 10 10 L 20 20 L 30 30".
                    //
                    // Moreover, "M 10 10 20 20" is equivalent to "M 10 10 L 20 20" despite that both coordinates are implicitly specified
                    // and not proceeded with explicit command character.  All these cases are legitimate as Regex equivalent syntax is
                    // as following:
                    // ([Mm]\s*(\-?\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.?\d*)(\s+(\-?\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.?\d*))*)
                    // ([Zz]\s*)
                    // ([Ll]\s*(\-?\d+\.?\d*)(\s+|\s*,\s*)(\-?\d+\.?\d*)(\s+(\-?\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.?\d*))*)
                    if (expectingMCommand && (token != 'M' && token != 'm'))
                    {
                        // currentIndex has already moved past the token, so currentIndex - 1 is
                        // the position of the bad character.
                        throw new FormatException("Unexpected Token: " + dataString + " @index:" + (currentIndex - 1));
                    }
                    expectingMCommand = false;

                    switch (currentCmd)
                    {
                        //   
                        // MoveTo
                        //
                        case 'M':
                        case 'm':
                            {
                                cmd = ProcessMoveCommand(currentCmd);
                            }
                            break;

                        //
                        // LineTo
                        //
                        case 'L':
                        case 'l':
                        case 'H':
                        case 'h':
                        case 'V':
                        case 'v':
                            {
                                cmd = ProcessLineCommand(currentCmd);
                            }
                            break;

                        //
                        // Quadratic Bezier To
                        //
                        case 'Q':
                        case 'q':
                        case 'T':
                        case 't':
                            {
                                cmd = ProcessQuardraticBezierCommand(currentCmd, cmd);
                            }

                            break;

                        //
                        // Cubic Bezier To
                        //
                        case 'C':
                        case 'c':
                        case 'S':
                        case 's':
                            {
                                cmd = ProcessCubicBezierCommand(currentCmd, cmd);
                            }
                            break;

                        //
                        // Arc To
                        //
                        //      rx ry x-axis-rotation large-arc-flag sweep-flag x y
                        //
                        // Equivalent syntax:
                        // ([Aa](\d+\.?\d*)(\s*,\s*|\s+)(\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.?\d*)(\s*,\s*|\s+)([01])(\s*,\s*|\s+)([01])(\s*,\s*|\s+)(\-?\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.?\d*)
                        // (\s+(\d+\.?\d*)(\s*,\s*|\s+)(\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.d*)(\s*,\s*|\s+)([01])(\s*,\s*|\s+)([01])(\s*,\s*|\s+)(\-?\d+\.?\d*)(\s*,\s*|\s+)(\-?\d+\.?\d*))*)
                        //
                        case 'a':
                        case 'A':
                            {
                                cmd = ProcessArcCommand(currentCmd);
                            }
                            break;

                        //  
                        //  Close path
                        //
                        //  ClosePath causes an automatic straight line to be drawn from the current
                        //  point to the initial point of the current figure.
                        //
                        case 'z':
                        case 'Z':
                            {
                                cmd = ProcessCloseCommand();
                            }
                            break;

                        default:
                            {
                                // Any letter that is not a known command is rejected, and so is a
                                // number that comes after Z.
                                throw new FormatException("Unexpected Token: " + dataString + " @index:" + (currentIndex - 1));
                            }
                    }
                }
            }

            #endregion Internal Methods

            #region Private Methods

            private char ProcessMoveCommand(char currentCmd)
            {
                lastPoint = ReadPoint(currentCmd, false);

                // A new M starts the next figure and leaves the one before it as it is, open
                // unless a Z closed it.
                factory.BeginFigure(lastPoint);
                previousStartPoint = lastPoint;

                // Any subsequent points are treated as implicit LineTo
                char cmd = 'M';
                while (IsNumber(true))
                {
                    // Extra coordinate pairs after a move become lines. For "m", each pair is
                    // relative to the point just before it, not to the move point.
                    lastPoint = ReadPoint(currentCmd, false);
                    factory.LineTo(lastPoint);
                    cmd = 'L';
                }

                return cmd;
            }

            private char ProcessLineCommand(char currentCmd)
            {
                EnsureFigureIsStarted();

                do
                {
                    switch (currentCmd)
                    {
                        //
                        // Horizontal LineTo
                        //
                        //  Draws a horizontal line from the current point (cpx, cpy) to (x, cpy).
                        //
                        case 'h':
                            {
                                // Lower-case h and v add to one coordinate of the current point
                                // and leave the other as it is.
                                lastPoint.X += ReadNumber(true);
                                break;
                            }
                        case 'l':
                            {
                                lastPoint = ReadPoint(currentCmd, true);
                            }
                            break;
                        //
                        // Vertical LineTo
                        //
                        //  Draws a vertical line from the current point (cpx, cpy) to (cpx, y).
                        //
                        case 'v':
                            {
                                lastPoint.Y += ReadNumber(true);
                                break;
                            }
                        //
                        // Horizontal LineTo
                        //
                        //  Draws a horizontal line from the current point (cpx, cpy) to (x, cpy).
                        //
                        case 'H':
                            {
                                // Upper-case H and V replace one coordinate and keep the other
                                // coordinate of the current point.
                                lastPoint.X = ReadNumber(true);

                                break;
                            }

                        case 'L':
                            {
                                lastPoint = ReadPoint(currentCmd, true);
                            }
                            break;
                        //
                        // Vertical LineTo
                        //
                        //  Draws a vertical line from the current point (cpx, cpy) to (cpx, y).
                        //
                        case 'V':
                            {
                                lastPoint.Y = ReadNumber(true);
                            }
                            break;
                    }

                    factory.LineTo(lastPoint);
                }
                while (IsNumber(true));

                // Every line form returns 'L', so a following T or S does not reflect a control
                // point.
                return 'L';
            }

            private char ProcessQuardraticBezierCommand(char currentCmd, char previousCmd)
            {
                EnsureFigureIsStarted();

                do
                {
                    if (currentCmd == 't' || currentCmd == 'T')
                    {
                        // A T command reflects the previous control point only when the command
                        // before it built a quadratic curve. ProcessQuardraticBezierCommand
                        // returns 'Q', and line 381 sets it again inside the loop, so chained T
                        // pairs also reflect. After any other command the control point is the
                        // current point.
                        if (previousCmd == 'Q')
                        {
                            secondLastPoint = GetSmoothedControlPoint();
                        }
                        else
                        {
                            secondLastPoint = lastPoint;
                        }

                        lastPoint = ReadPoint(currentCmd, false);
                    }
                    else
                    {
                        secondLastPoint = ReadPoint(currentCmd, false);
                        lastPoint = ReadPoint(currentCmd, true);
                    }

                    // secondLastPoint has to keep the control point after this call, because the
                    // next T reflects it through GetSmoothedControlPoint.
                    factory.QuadraticBezierTo(secondLastPoint, lastPoint);
                    previousCmd = 'Q'; // For Consecutive commands
                }
                while (IsNumber(true));

                return previousCmd;
            }

            private char ProcessCubicBezierCommand(char currentCmd, char previousCmd)
            {
                EnsureFigureIsStarted();

                do
                {
                    Point2Double firstControlPoint;

                    if (currentCmd == 's' || currentCmd == 'S')
                    {
                        // An S command reflects only after a cubic curve ('C' comes from this
                        // method). After a quadratic, a line or a move, the first control point is
                        // the current point.
                        if (previousCmd == 'C')
                        {
                            firstControlPoint = GetSmoothedControlPoint();
                        }
                        else
                        {
                            firstControlPoint = lastPoint;
                        }

                        // For S the second control point is read from the text and stored in
                        // secondLastPoint. A following S or T can then reflect it.
                        secondLastPoint = ReadPoint(currentCmd, false);
                    }
                    else
                    {
                        firstControlPoint = ReadPoint(currentCmd, false);
                        // The second and later numbers allow a leading comma. Only the first
                        // number of a segment reads with allowComma false.
                        secondLastPoint = ReadPoint(currentCmd, true);
                    }

                    // For relative commands, every point in one segment is offset by the same
                    // start point. lastPoint changes only after all the control points have been
                    // read.
                    lastPoint = ReadPoint(currentCmd, true);

                    factory.BezierTo(firstControlPoint, secondLastPoint, lastPoint);
                    previousCmd = 'C'; // For Consecutive commands
                }
                while (IsNumber(true));

                return previousCmd;
            }

            private char ProcessArcCommand(char currentCmd)
            {
                EnsureFigureIsStarted();

                do
                {
                    double radiusX =  ReadNumber(true);
                    double radiusY =  ReadNumber(true);
                    double rotationAngle = ReadNumber(true);
                    // Each flag must be a single character, 0 or 1. A comma or whitespace may come
                    // before it.
                    bool isLargeArc = ReadBoolean();
                    bool sweepDirection = ReadBoolean();
                    lastPoint = ReadPoint(currentCmd, true);
                    // A sweep flag of 1 maps to Clockwise and 0 maps to Counterclockwise.
                    factory.ArcTo(lastPoint, new SizeDouble(radiusX, radiusY), rotationAngle, isLargeArc, sweepDirection ? SweepDirection.Clockwise : SweepDirection.Counterclockwise);
                }
                while (IsNumber(true));

                return 'A'; // implicit 'A' command
            }

            private char ProcessCloseCommand()
            {
                EnsureFigureIsStarted();

                // ClosePath causes an automatic straight line to be drawn from the current point to the initial point of the
                // current figure.
                if (lastPoint != previousStartPoint)
                {
                    factory.LineTo(previousStartPoint);
                }

                factory.CloseFigure();

                // After Z the current point goes back to the subpath start. The next relative
                // command measures from there.
                lastPoint = previousStartPoint;

                return 'Z';
            }

            /// <summary>
            /// Reads the next token
            /// </summary>
            /// <returns>Returns true if token is read.</returns>
            private bool ReadToken()
            {
                // Commas are not allowed before a command letter, so a comma that is left over
                // makes ReadToken throw.
                SkipWhiteSpace(false /* allow comma */);
                if (!MoreDataExists())
                {
                    return false;
                }

                // Save the current command
                token = dataString[currentIndex++];

                return true;
            }

            /// <summary>
            /// Skips all whitespace at the current point of the StringReader. 
            /// </summary>
            /// <remarks>
            /// A whitespace character is defined as
            /// 0x9, 0xA, 0xB, 0xC, 0xD, 0x20, 0x85, 0xA0
            /// Please Reference: MSDN: Char.IsWhiteSpace()
            ///</remarks>
            /// <param name="allowComma">Allows at most one comma</param>
            /// <returns>Returns true if commas exist between numbers and allowComma is true, otherwise false.</returns>
            /// <exception cref="FormatException">If allowComma is false and one or more commas were found.</exception>
            private bool SkipWhiteSpace(bool allowComma)
            {
                bool foundComma = false;

                while (MoreDataExists())
                {
                    // The index moves past whitespace and at most one comma. It stops on the first
                    // other character, which it does not consume.
                    switch (dataString[currentIndex])
                    {
                        // For performance, it is faster to directly compare than to use Char.IsWhiteSpace as this is used so often
                        case ' ':
                        case '\t':
                        case '\n':
                        case '\r':
                            break;

                        case ',':
                            {
                                if (allowComma)
                                {
                                    foundComma = true;
                                    // Only one comma is allowed between two numbers. "1,,2" throws
                                    // on the second comma.
                                    allowComma = false; // one comma per whitespace zone
                                    break;
                                }
                                else
                                {
                                    throw new FormatException("Unexpected Token: " + dataString + " @index:" + (currentIndex - 1));
                                }
                            }

                        default:
                            {
                                // All Char.IsWhiteSpace white spaces are not included in switch statements above.
                                if (!char.IsWhiteSpace(dataString, currentIndex))
                                {
                                    return foundComma;
                                }

                                break;
                            }
                    }

                    ++currentIndex;
                }

                return foundComma;
            }

            /// <summary>
            /// Is the current position still actually on the string with actual data to process?
            /// </summary>
            private bool MoreDataExists()
            {
                return currentIndex < dataLength;
            }

            /// <summary>
            /// Perform lazy figure creation.
            /// </summary>
            private void EnsureFigureIsStarted()
            {
                if (!factory.IsFigureStarted)
                {
                    // A figure is only missing here after a Z, so the next figure starts at the
                    // last subpath start. ProcessCloseCommand has set lastPoint to that same
                    // point, which keeps relative coordinates consistent.
                    factory.BeginFigure(previousStartPoint);
                }
            }

            /// <summary>
            /// Reads the next number making sure that the token was a valid number.  
            /// If the StringReader encountered commas, the Reader is advanced to the next non-whitespace character.
            /// </summary>
            /// <param name="allowComma">Whether to allow a comma or not.</param>
            /// <returns>The new double value.</returns>
            /// <exception cref="FormatException">If there are any errors in the format of the data.</exception>
            private double ReadNumber(bool allowComma)
            {
                if (!IsNumber(allowComma))
                {
                    throw new FormatException("Unexpected Token: " + dataString + " @index:" + (currentIndex - 1));
                }

                bool simpleDoubleValue = true;
                int startIndex = currentIndex;

                // Handle leading sign
                if (MoreDataExists()
                    && (   dataString[currentIndex] == '-'
                        || dataString[currentIndex] == '+'))
                {
                    ++currentIndex;
                }

                if (MoreDataExists() && dataString[currentIndex] == 'I') // Infinity
                {
                    currentIndex = Math.Min(currentIndex + 8, dataLength);
                    simpleDoubleValue = false;
                }
                else if (MoreDataExists() && dataString[currentIndex] == 'N') // NaN
                {
                    currentIndex = Math.Min(currentIndex + 3, dataLength);
                    simpleDoubleValue = false;
                }
                else
                {
                    // Integer digits are optional, so ".5" is read as the start of a number here.
                    SkipDigits(false);

                    // Test for end of the integral part of the number to see if we are using exponential format
                    if (   MoreDataExists()
                        && dataString[currentIndex] == '.')
                    {
                        simpleDoubleValue = false;
                        ++currentIndex;
                        SkipDigits(false);
                    }

                    // Support exponential format
                    if (   MoreDataExists()
                        && (   dataString[currentIndex] == 'E'
                            || dataString[currentIndex] == 'e'))
                    {
                        simpleDoubleValue = false;

                        ++currentIndex;
                        // Only the exponent may carry its own sign, directly after the E.
                        SkipDigits(true);
                    }
                }

                // Only numbers with no dot, exponent, Infinity or NaN, and at most 8 characters
                // including the sign, take this path. That bound keeps the int accumulator from
                // overflowing: the largest is "99999999" or "-9999999", both well inside int
                // range. For example, "-42" gives sign -1 and value 42, so the result is -42.0.
                if (simpleDoubleValue && currentIndex <= startIndex + 8)
                {
                    // This number is simple, so we will do a fast parse of it as a double instead
                    // of going through the Convert API, which has to deal with all sorts of
                    // odd cases.

                    int sign = 1;

                    if( dataString[startIndex] == '+' )
                    {
                        startIndex++;
                    }
                    else if( dataString[startIndex] == '-')
                    {
                        startIndex++;
                        sign = -1;
                    }

                    int value = 0;

                    while (startIndex < currentIndex)
                    {
                        value = value * 10 + (dataString[startIndex] - '0');
                        startIndex++;
                    }

                    return value * sign;
                }
                else
                {
                    string subString = dataString.Substring(startIndex, currentIndex - startIndex);
                    try
                    {
                        // Parsing uses the invariant culture so that '.' is always the decimal
                        // separator whatever the user's locale is. A comma here would be a pair
                        // separator, not part of the number.
                        return Convert.ToDouble(subString, CultureInfo.InvariantCulture);
                    }
                    catch(FormatException formatException)
                    {
                        // The character position is kept in the message and the original exception
                        // is kept as the inner exception.
                        throw new FormatException("Unexpected Token: " + dataString + " @index:" + startIndex, formatException);
                    }
                }
            }

            /// <summary>
            /// Reads in the next pair of floating point numbers.
            /// </summary>
            private Point2Double ReadPoint(char cmd, bool allowComma)
            {
                double x = ReadNumber(allowComma);
                double y = ReadNumber(true /* allow comma */);

                // If this token is a relative command, the coordinates
                // of this point are relative to the current point, that is
                // the end point of the last segment
                if (cmd >= 'a' /* assume lower case is relative */)
                {
                    // lastPoint must still be the previous end point here. Callers assign the
                    // result to lastPoint only after this returns.
                    x += lastPoint.X;
                    y += lastPoint.Y;
                }

                return new Point2Double(x, y);
            }

            /// <summary>
            /// This is used for ArcSegment.  LargeArcFlag and SweepDirectionFlag should be only '0' or '1'
            /// </summary>
            private bool ReadBoolean()
            {
                SkipWhiteSpace(true /* allow comma */);

                if (MoreDataExists())
                {
                    token = dataString[currentIndex++];

                    if (token == '0')
                    {
                        return false;
                    }
                    else if (token == '1')
                    {
                        return true;
                    }
                }

                throw new FormatException("Unexpected Token: " + dataString + " @index:" + (currentIndex - 1));
            }

            /// <summary>
            /// Is the next currentIndex pointer on the next number? 
            /// </summary>
            private bool IsNumber(bool allowComma)
            {
                // Here one comma is always allowed, whatever allowComma says. If a comma is
                // followed by something that is not a number, that is a format error and not the
                // end of the list.
                bool commaMet = SkipWhiteSpace(true);

                if (MoreDataExists())
                {
                    token = dataString[currentIndex];

                    // These are the only characters that can start a number. Any other character
                    // ends the repeated-coordinate loop of the current command, and the main loop
                    // then reads it as a command letter.
                    if ((token >= '0' && token <= '9') ||
                        token == '.' ||
                        token == '-' ||
                        token == '+' ||
                        token == 'I' || // Infinity
                        token == 'N')   // NaN
                    {
                        return true;
                    }
                }

                // If we just read a comma and expect to have a number after it
                // we throw exception if no number was found since it is not well-formed.
                if (commaMet)
                {
                    // A trailing comma, as in "L 1 2,", is rejected here rather than left to the
                    // next token.
                    throw new FormatException("Unexpected Token: " + dataString + " @index:" + (currentIndex - 1));
                }

                return false;
            }
            
            /// <summary>
            /// Skips over digits that have contiguous values (i.e. [0-9]).
            /// </summary>
            private void SkipDigits(bool isSignAllowed)
            {
                // Allow for an exponential number to have a "+" or "-" immediately following the "e" or "E"
                if (   isSignAllowed 
                    && MoreDataExists()
                    && (   dataString[currentIndex] == '-'
                        || dataString[currentIndex] == '+'))
                {
                    ++currentIndex;
                }

                while (MoreDataExists()
                    && (dataString[currentIndex] >= '0' && dataString[currentIndex] <= '9'))
                {
                    ++currentIndex;
                }

            }
           
            /// <summary>
            /// Calculate control point for smooth curve
            /// </summary>
            private Point2Double GetSmoothedControlPoint()
            {
                // Set the first control point of the current segment as the reflection of
                // the second control point in the previous segment relative to the current
                // point. If the previous path segment was not a curve, set the first control
                // point equal to the current point
                return new Point2Double(
                    2.0 * lastPoint.X - secondLastPoint.X,
                    2.0 * lastPoint.Y - secondLastPoint.Y);
            }
            #endregion Private Methods
        }

        #region PathFigureFactory

        /// <summary>
        /// Adds each figure to the geometry when it begins and collects segments into it until it
        /// is closed or the next one begins.
        /// </summary>
        private sealed class PathFigureFactory
        {
            #region Private data

            private PathGeometry geometry;
            private PathFigure currentFigure;

            #endregion Private data

            #region Constructors

            public PathFigureFactory(PathGeometry geometry)
            {
                this.geometry = geometry;
            }

            #endregion Constructors

            #region Internal Methods

            internal bool IsFigureStarted
            {
                // A null current figure means no figure is open, which is true both before the
                // first M and after a Z.
                get { return currentFigure != null; }
            }

            internal void BeginFigure(Point2Double point)
            {
                currentFigure = new PathFigure();
                // Every figure is filled and starts open. Only CloseFigure marks it as closed.
                currentFigure.IsFilled = true;
                currentFigure.IsClosed = false;
                currentFigure.StartPoint = point;
                geometry.Figures.Add(currentFigure);
            }

            internal void CloseFigure()
            {
                // A figure is closed only by an explicit Z.
                currentFigure.IsClosed = true;
                currentFigure = null;
            }

            internal void LineTo(Point2Double endPoint)
            {
                var lineSegment = new LineSegment(endPoint);
                currentFigure.Segments.Add(lineSegment);
            }

            internal void QuadraticBezierTo(Point2Double controlPoint1, Point2Double endPoint)
            {
                var quadraticBezierSegment = new QuadraticBezierSegment(controlPoint1, endPoint);
                currentFigure.Segments.Add(quadraticBezierSegment);
            }

            internal void BezierTo(Point2Double controlPoint1, Point2Double controlPoint2, Point2Double endPoint)
            {
                var bezierSegment = new BezierSegment(controlPoint1, controlPoint2, endPoint);
                currentFigure.Segments.Add(bezierSegment);
            }

            internal void ArcTo(Point2Double endPoint, SizeDouble size, double rotationAngle, bool isLargeArc, SweepDirection sweepDirection)
            {
                var arcSegment = new ArcSegment(endPoint, size, rotationAngle, isLargeArc, sweepDirection);
                currentFigure.Segments.Add(arcSegment);
            }

            #endregion Internal Methods
        }

        #endregion PathFigureFactory

        #endregion Nested Types
    }
}
