/*
 * Wraps the raw ISvgElement calls in typed helpers. Value attributes go through two generic
 * methods that view one unmanaged value as a span of bytes and pass it along with an
 * SvgAttributePodType code. Each typed Get, TryGet and Set overload only fixes which CLR type goes
 * with which code. Reference attributes go through GetAttributeValueRef<T> and
 * TryGetAttributeValueRef<T>, which request an interface by its Type and cast the result. Children
 * are walked as a lazy sequence, from the first child through each next sibling.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// All members are extension methods on ISvgElement. The generic methods check the element for
    /// null, and the typed overloads rely on that check rather than repeating it.
    /// </summary>
    public static class SvgElementExtensions
    {
        /// <summary>
        /// Calls the element's two-result overload and discards its out value, so only the bool
        /// comes back.
        /// </summary>
        public static bool IsAttributeSpecified(this ISvgElement svgElement, string name)
        {
            Validate.IsNotNull(svgElement);
            
            return svgElement.IsAttributeSpecified(name, out _);
        }
        
        /// <summary>
        /// This is an iterator, so nothing runs, not even the null check, until the sequence is
        /// first enumerated. Each MoveNext then asks the parent for the sibling after the child
        /// last yielded.
        /// </summary>
        public static IEnumerable<ISvgElement> EnumerateChildren(this ISvgElement svgElement)
        {
            Validate.IsNotNull(svgElement);
            
            var child = svgElement.GetFirstChild();
            
            // A null first child gives an empty sequence, and a null next child ends it. No list
            // is kept, so each enumeration queries the element afresh.
            while (child is not null)
            {
                yield return child;
                
                child = svgElement.GetNextChild(child);
            }
        }
        
        /// <summary>
        /// Like IsAttributeSpecified, this drops the element's extra out result and returns only
        /// the name at the given index.
        /// </summary>
        public static string GetSpecifiedAttributeName(this ISvgElement svgElement, int index)
        {
            Validate.IsNotNull(svgElement);
            
            return svgElement.GetSpecifiedAttributeName(index, out _);
        }
        
        /// <summary>
        /// Reads one unmanaged value by letting the element write straight into its bytes. The
        /// caller must pick a type code whose data has T's size and layout, because nothing here
        /// checks that the two match.
        /// </summary>
        public static T GetAttributeValue<T>(this ISvgElement svgElement, string name, SvgAttributePodType type)
            where T : unmanaged
        {
            Validate.IsNotNull(svgElement);

            // The local must be definitely assigned before a reference to it is taken, and default
            // also leaves its bytes zeroed.
            T value = default;
            // Span.Create(ref value, 1) is a one-element span over the local itself, and AsBytes
            // reinterprets it as sizeof(T) bytes. For a float that is a 4-byte span, so the
            // element's write lands directly in value.
            svgElement.GetAttributeValue(name, type, Span.Create(ref value, 1).AsBytes());
            
            return value;
        }
        
        /// <summary>
        /// Returns the element's own success flag. The value is reset to default before the byte
        /// view is taken, so the out parameter is assigned on every path.
        /// </summary>
        public static bool TryGetAttributeValue<T>(this ISvgElement svgElement, string name, SvgAttributePodType type, out T value)
            where T : unmanaged
        {
            Validate.IsNotNull(svgElement);
            
            value = default;
            
            return svgElement.TryGetAttributeValue(name, type, Span.Create(ref value, 1).AsBytes());
        }
        
        /// <summary>
        /// Each Get and TryGet pair below ties one CLR type to its SvgAttributePodType code, here
        /// float to Float. A new value type needs a matching Get, TryGet and Set overload that all
        /// use the same code.
        /// </summary>
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out float value)
        {
            value = svgElement.GetAttributeValue<float>(name, SvgAttributePodType.Float);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out float value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Float, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out ColorRgba128Float value)
        {
            value = svgElement.GetAttributeValue<ColorRgba128Float>(name, SvgAttributePodType.Color);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out ColorRgba128Float value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Color, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out FillMode value)
        {
            value = svgElement.GetAttributeValue<FillMode>(name, SvgAttributePodType.FillMode);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out FillMode value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.FillMode, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgDisplay value)
        {
            value = svgElement.GetAttributeValue<SvgDisplay>(name, SvgAttributePodType.Display);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgDisplay value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Display, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgOverflow value)
        {
            value = svgElement.GetAttributeValue<SvgOverflow>(name, SvgAttributePodType.Overflow);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgOverflow value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Overflow, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgLineJoin value)
        {
            value = svgElement.GetAttributeValue<SvgLineJoin>(name, SvgAttributePodType.LineJoin);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgLineJoin value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.LineJoin, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgLineCap value)
        {
            value = svgElement.GetAttributeValue<SvgLineCap>(name, SvgAttributePodType.LineCap);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgLineCap value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.LineCap, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgVisibility value)
        {
            value = svgElement.GetAttributeValue<SvgVisibility>(name, SvgAttributePodType.Visibility);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgVisibility value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Visibility, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out Matrix3x2Float value)
        {
            value = svgElement.GetAttributeValue<Matrix3x2Float>(name, SvgAttributePodType.Matrix);
        }

        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out Matrix3x2Float value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Matrix, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgUnitType value)
        {
            value = svgElement.GetAttributeValue<SvgUnitType>(name, SvgAttributePodType.UnitType);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgUnitType value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.UnitType, out value);
        }
        
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out ExtendMode value)
        {
            value = svgElement.GetAttributeValue<ExtendMode>(name, SvgAttributePodType.ExtendMode);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out ExtendMode value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.ExtendMode, out value);
        }
        
        /// <summary>
        /// SvgPreserveAspectRatio is filled from raw bytes, so its Defer getter treats any non-zero
        /// value in the underlying uint field as true.
        /// </summary>
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgPreserveAspectRatio value)
        {
            value = svgElement.GetAttributeValue<SvgPreserveAspectRatio>(name, SvgAttributePodType.PreserveAspectRatio);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgPreserveAspectRatio value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.PreserveAspectRatio, out value);
        }
        
        /// <summary>
        /// SvgLength is filled as a whole, both Value and Units, by the single byte-view write.
        /// </summary>
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgLength value)
        {
            value = svgElement.GetAttributeValue<SvgLength>(name, SvgAttributePodType.Length);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgLength value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.Length, out value);
        }
        
        /// <summary>
        /// SvgViewBox is filled as a whole from the element's bytes and can then be used as a
        /// RectFloat through its implicit conversion.
        /// </summary>
        public static void GetAttributeValue(this ISvgElement svgElement, string name, out SvgViewBox value)
        {
            value = svgElement.GetAttributeValue<SvgViewBox>(name, SvgAttributePodType.ViewBox);
        }
        
        public static bool TryGetAttributeValue(this ISvgElement svgElement, string name, out SvgViewBox value)
        {
            return svgElement.TryGetAttributeValue(name, SvgAttributePodType.ViewBox, out value);
        }
        
        /// <summary>
        /// Asks the element for the attribute as interface T by passing typeof(T). The result goes
        /// through a plain reference cast: an object that does not implement T raises
        /// InvalidCastException, and a null result passes through as null.
        /// </summary>
        public static T GetAttributeValueRef<T>(this ISvgElement svgElement, string name)
            where T : class, ISvgAttribute
        {
            Validate.IsNotNull(svgElement);
            
            return (T)svgElement.GetAttributeValueRef(name, typeof(T));
        }
        
        /// <summary>
        /// Out-parameter form of the method above, used by the typed overloads further down.
        /// </summary>
        public static void GetAttributeValueRef<T>(this ISvgElement svgElement, string name, out T value)
            where T : class, ISvgAttribute
        {
            value = svgElement.GetAttributeValueRef<T>(name);
        }
        
        /// <summary>
        /// Passes typeof(T) to the element's try call and casts its untyped out result to T. The
        /// NotNullWhen(true) promise holds only as far as the element hands back a non-null object
        /// whenever it reports true.
        /// </summary>
        public static bool TryGetAttributeValueRef<T>(this ISvgElement svgElement, string name, [NotNullWhen(true)] out T? valueRef)
            where T : class, ISvgAttribute
        {
            Validate.IsNotNull(svgElement);
            
            bool returnValue = svgElement.TryGetAttributeValueRef(name, typeof(T), out var valueRef2);
            
            valueRef = (T?)valueRef2;
            
            return returnValue;
        }
        
        /// <summary>
        /// Drops the success flag and returns the out reference, so a caller tests the result for
        /// null instead of a bool.
        /// </summary>
        public static ISvgAttribute? TryGetAttributeValueRef(this ISvgElement svgElement, string name)
        {
            svgElement.TryGetAttributeValueRef(name, out ISvgAttribute? valueRef);
            return valueRef;
        }
        
        /// <summary>
        /// Generic form of the overload above. A call without a type argument can only bind to the
        /// ISvgAttribute version, because T cannot be inferred from the name; a call with &lt;T&gt;
        /// binds here.
        /// </summary>
        public static T? TryGetAttributeValueRef<T>(this ISvgElement svgElement, string name)
            where T : class, ISvgAttribute
        {
            svgElement.TryGetAttributeValueRef<T>(name, out var valueRef);
            return valueRef;
        }
        
        /// <summary>
        /// Requests the attribute as plain ISvgAttribute, the widest interface the generic
        /// constraint allows, so the cast accepts any object implementing ISvgAttribute.
        /// </summary>
        public static void GetAttributeValueRef(this ISvgElement svgElement, string name, out ISvgAttribute value)
        {
            svgElement.GetAttributeValueRef<ISvgAttribute>(name, out value);
        }
        
        public static bool TryGetAttributeValueRef(this ISvgElement svgElement, string name, [NotNullWhen(true)] out ISvgAttribute? valueRef)
        {
            return svgElement.TryGetAttributeValueRef<ISvgAttribute>(name, out valueRef);
        }
        
        /// <summary>
        /// ISvgPaint and the interfaces below are each requested by their own Type, so the element
        /// is asked for that specific attribute interface rather than the base one.
        /// </summary>
        public static void GetAttributeValueRef(this ISvgElement svgElement, string name, out ISvgPaint value)
        {
            svgElement.GetAttributeValueRef<ISvgPaint>(name, out value);
        }
        
        public static bool TryGetAttributeValueRef(this ISvgElement svgElement, string name, [NotNullWhen(true)] out ISvgPaint? valueRef)
        {
            return svgElement.TryGetAttributeValueRef<ISvgPaint>(name, out valueRef);
        }
        
        public static void GetAttributeValueRef(this ISvgElement svgElement, string name, out ISvgStrokeDashArray value)
        {
            svgElement.GetAttributeValueRef<ISvgStrokeDashArray>(name, out value);
        }
        
        public static bool TryGetAttributeValueRef(this ISvgElement svgElement, string name, [NotNullWhen(true)] out ISvgStrokeDashArray? valueRef)
        {
            return svgElement.TryGetAttributeValueRef<ISvgStrokeDashArray>(name, out valueRef);
        }
        
        public static void GetAttributeValueRef(this ISvgElement svgElement, string name, out ISvgPointCollection value)
        {
            svgElement.GetAttributeValueRef<ISvgPointCollection>(name, out value);
        }
        
        public static bool TryGetAttributeValueRef(this ISvgElement svgElement, string name, [NotNullWhen(true)] out ISvgPointCollection? valueRef)
        {
            return svgElement.TryGetAttributeValueRef<ISvgPointCollection>(name, out valueRef);
        }
        
        public static void GetAttributeValueRef(this ISvgElement svgElement, string name, out ISvgPathData value)
        {
            svgElement.GetAttributeValueRef<ISvgPathData>(name, out value);
        }
        
        public static bool TryGetAttributeValueRef(this ISvgElement svgElement, string name, [NotNullWhen(true)] out ISvgPathData? valueRef)
        {
            return svgElement.TryGetAttributeValueRef<ISvgPathData>(name, out valueRef);
        }
        
        /// <summary>
        /// Write-side mirror of GetAttributeValue&lt;T&gt;. ReadOnlySpan.Create(in value,
        /// 1).AsBytes() views the caller's value as sizeof(T) read-only bytes, which the element
        /// reads under the given type code.
        /// </summary>
        public static void SetAttributeValue<T>(this ISvgElement svgElement, string name, SvgAttributePodType type, in T value)
            where T : unmanaged
        {
            Validate.IsNotNull(svgElement);

            svgElement.SetAttributeValue(name, type, ReadOnlySpan.Create(in value, 1).AsBytes());
        }
        
        /// <summary>
        /// Each Set overload pairs its argument type with the same code its Get and TryGet
        /// counterparts use, so a value written here reads back through them.
        /// </summary>
        public static void SetAttributeValue(this ISvgElement svgElement, string name, float value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Float, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, ColorRgba128Float value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Color, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, FillMode value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.FillMode, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgDisplay value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Display, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgOverflow value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Overflow, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgLineJoin value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.LineJoin, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgLineCap value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.LineCap, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgVisibility value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Visibility, in value);
        }
        
        /// <summary>
        /// Matrix3x2Float, SvgPreserveAspectRatio and SvgLength are taken by in reference and
        /// passed on by reference to the generic method. The other value types are taken by value.
        /// </summary>
        public static void SetAttributeValue(this ISvgElement svgElement, string name, in Matrix3x2Float value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Matrix, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgUnitType value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.UnitType, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, ExtendMode value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.ExtendMode, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, in SvgPreserveAspectRatio value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.PreserveAspectRatio, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, in SvgLength value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.Length, in value);
        }
        
        public static void SetAttributeValue(this ISvgElement svgElement, string name, SvgViewBox value)
        {
            svgElement.SetAttributeValue(name, SvgAttributePodType.ViewBox, in value);
        }
    }
}
