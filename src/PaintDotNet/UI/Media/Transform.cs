/*
 * Defines the abstract base for 2D transforms used as dependency resources, where each subclass
 * supplies only the Value matrix. Identity tests, inversion, point and bounds mapping and text
 * formatting are all derived from that matrix. Parsing, including through the
 * ParsableTypeConverter attribute for markup strings, produces a MatrixTransform built from the
 * parsed matrix. Properties of transform type can use CoerceTransformPropertyCallback so that null
 * becomes Identity.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Markup;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media
{
    /// <exclude />
    [TypeConverter(typeof(ParsableTypeConverter<Transform>))]
    public abstract class Transform
        : DependencyResource,
        IFormattable,
        IParsable<Transform>
    {
        /// <summary>
        /// Identity returns a single shared instance.
        /// </summary>
        public static Transform Identity
        {
            get => IdentityTransform.Instance;
        }

        /// <summary>
        /// Being private protected, this constructor lets only derived types inside this assembly
        /// subclass Transform.
        /// </summary>
        private protected Transform()
        {
        }

        public new Transform Clone()
        {
            return (Transform)base.Clone();
        }

        public new Transform CloneCurrentValue()
        {
            return (Transform)base.CloneCurrentValue();
        }

        /// <summary>
        /// Every member below that does not return its input unchanged reads this matrix, so
        /// subclasses must keep it consistent with their own properties.
        /// </summary>
        public abstract Matrix3x2Double Value { get; }

        /// <summary>
        /// Coerces a null transform property value to Identity, so readers never see null.
        /// </summary>
        internal static readonly CoerceValueCallback CoerceTransformPropertyCallback =
            (target, baseValue) =>
            {
                return
                    baseValue ?? Identity;
            };

        /// <summary>
        /// These defaults build Value on each call; subclasses may override them to answer
        /// directly.
        /// </summary>
        public virtual bool IsIdentity => Value.IsIdentity;

        public virtual bool HasInverse => Value.HasInverse;

        [AllowNull]
        public virtual Transform Inverse
        {
            get
            {
                Matrix3x2Double value = Value;
                if (!value.HasInverse)
                {
                    // A singular matrix, such as a scale of 0, has no inverse. Callers must check
                    // for null or test HasInverse first.
                    return null;
                }

                Matrix3x2Double inverseValue = value.Inverse;
                // Each read allocates a new MatrixTransform, whatever the subclass, so a scale of
                // 2 yields a matrix transform scaling by 0.5.
                return new MatrixTransform(inverseValue);
            }
        }

        public Point2Double TransformPoint(Point2Double point)
        {
            // This shortcut returns the input unchanged and avoids building Value for identity
            // transforms.
            if (IsIdentity)
            {
                return point;
            }

            return this.Value.Transform(point);
        }

        public RectDouble TransformBounds(RectDouble rect)
        {
            if (IsIdentity)
            {
                return rect;
            }

            // Non-identity bounds go through the matrix's own rectangle transform, so the result
            // depends on that method.
            return this.Value.Transform(rect);
        }

        /// <exclude />
        public static Transform Parse(string source)
        {
            // A null provider is passed, but the two-argument overload ignores it anyway.
            return Parse(source, null);
        }

        /// <exclude />
        public static Transform Parse(string source, IFormatProvider? provider)
        {
            // The provider argument is ignored. Parsing always uses invariant en-US, so markup
            // strings read the same under every culture.
            Matrix3x2Double matrix = Matrix3x2Double.Parse(source, provider: TypeConverterHelper.InvariantEnglishUS);
            return new MatrixTransform(matrix);
        }

        /// <exclude />
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Transform result)
        {
            if (!Matrix3x2Double.TryParse(s, out Matrix3x2Double matrix))
            {
                result = null;
                return false;
            }

            result = new MatrixTransform(matrix);
            return true;
        }

        /// <exclude />
        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Transform result)
        {
            // Unlike Parse, this overload passes the caller's provider on to
            // Matrix3x2Double.TryParse.
            if (!Matrix3x2Double.TryParse(s, provider, out Matrix3x2Double matrix))
            {
                result = null;
                return false;
            }

            result = new MatrixTransform(matrix);
            return true;
        }

        public override string ToString()
        {
            return ToString(null, null);
        }

        public string ToString(IFormatProvider provider)
        {
            return ToString(null, provider);
        }

        public string ToString(string? format, IFormatProvider? provider)
        {
            // Only the matrix is formatted, so different subclasses with equal matrices produce
            // the same text.
            return Value.ToString(format, provider);
        }
    }
}
