/*
 * Reads and writes object-reference effect properties through the storage's GetValueRef and
 * SetValueRef calls. Both calls use this converter's PropertyType tag.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects;

internal class ObjectRefPropertyConverter<T>
    : EffectPropertyConverter<T>
    where T : class, IObjectRef
{
    private static readonly ObjectRefPropertyConverter<T> instance = new();
    public static EffectPropertyConverter<T> Instance => ObjectRefPropertyConverter<T>.instance;

    private ObjectRefPropertyConverter()
        : this(PropertyType.ObjectRef)
    {
    }

    /// <summary>
    /// Being private protected, this constructor lets subclasses in this assembly pick another tag.
    /// Because GetValue and SetValue are sealed, the tag is the only thing a subclass can change.
    /// </summary>
    private protected ObjectRefPropertyConverter(PropertyType propertyType)
        : base(propertyType)
    {
    }

    public sealed override T GetValue(IProperties storage, int index) => storage.GetValueRef<T>(index, PropertyType);

    public sealed override void SetValue(IProperties storage, int index, T value) => storage.SetValueRef(index, PropertyType, value);
}
