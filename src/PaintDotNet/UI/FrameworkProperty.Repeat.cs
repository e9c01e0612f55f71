/*
 * Gives framework-level elements one place to register dependency properties, and every overload
 * hands its arguments unchanged to the matching VisualProperty method. Where an overload takes
 * metadata, the type is narrowed to FrameworkPropertyMetadata. That lets FrameworkElement later
 * fetch it with TryGetPropertyMetadata<FrameworkPropertyMetadata> and read AffectsMeasure and
 * AffectsArrange to decide what to invalidate and which sub-properties to watch. The read-only
 * overloads return a DependencyPropertyKey, which the owner keeps private while exposing its
 * DependencyProperty.
 */
namespace PaintDotNet.UI;

internal static class FrameworkProperty
{
    /// <summary>
    /// Takes no metadata, so whatever metadata the property ends up with comes from VisualProperty,
    /// not from a FrameworkPropertyMetadata built here; FrameworkElement uses this form for
    /// TagProperty.
    /// </summary>
    public static DependencyProperty Register(
        string name,
        Type propertyType,
        Type ownerType)
    {
        return VisualProperty.Register(
            name,
            propertyType,
            ownerType);
    }

    public static DependencyProperty Register(
        string name,
        Type propertyType,
        Type ownerType,
        FrameworkPropertyMetadata metadata)
    {
        return VisualProperty.Register(
            name,
            propertyType,
            ownerType,
            metadata);
    }

    /// <summary>
    /// Unlike the attached and read-only overloads, this one declares its validation callback
    /// non-nullable; FrameworkElement uses it for the size limits, for example
    /// DoubleIsNaNOrPositiveFinite on Width and Height.
    /// </summary>
    public static DependencyProperty Register(
        string name,
        Type propertyType,
        Type ownerType,
        FrameworkPropertyMetadata metadata,
        ValidateValueCallback validateValueCallback)
    {
        return VisualProperty.Register(
            name,
            propertyType,
            ownerType,
            metadata,
            validateValueCallback);
    }

    /// <summary>
    /// The attached forms also pass targetType along, alongside ownerType, unchanged.
    /// </summary>
    public static DependencyProperty RegisterAttached(
        string name,
        Type propertyType,
        Type targetType,
        Type ownerType)
    {
        return VisualProperty.RegisterAttached(
            name,
            propertyType,
            targetType,
            ownerType);
    }

    public static DependencyProperty RegisterAttached(
        string name,
        Type propertyType,
        Type targetType,
        Type ownerType,
        FrameworkPropertyMetadata metadata)
    {
        return VisualProperty.RegisterAttached(
            name,
            propertyType,
            targetType,
            ownerType,
            metadata);
    }

    public static DependencyProperty RegisterAttached(
        string name,
        Type propertyType,
        Type targetType,
        Type ownerType,
        FrameworkPropertyMetadata metadata,
        ValidateValueCallback? validateValueCallback)
    {
        return VisualProperty.RegisterAttached(
            name,
            propertyType,
            targetType,
            ownerType,
            metadata,
            validateValueCallback);
    }

    /// <summary>
    /// Returns a key rather than the property, so the caller can hold the write access and hand out
    /// only the key's DependencyProperty.
    /// </summary>
    public static DependencyPropertyKey RegisterAttachedReadOnly(
        string name,
        Type propertyType,
        Type targetType,
        Type ownerType,
        FrameworkPropertyMetadata metadata)
    {
        return VisualProperty.RegisterAttachedReadOnly(
            name,
            propertyType,
            targetType,
            ownerType,
            metadata);
    }

    public static DependencyPropertyKey RegisterAttachedReadOnly(
        string name,
        Type propertyType,
        Type targetType,
        Type ownerType,
        FrameworkPropertyMetadata metadata,
        ValidateValueCallback? validateValueCallback)
    {
        return VisualProperty.RegisterAttachedReadOnly(
            name,
            propertyType,
            targetType,
            ownerType,
            metadata,
            validateValueCallback);
    }

    /// <summary>
    /// FrameworkElement registers IsInitialized, IsLoaded and the ActualSize, ActualWidth and
    /// ActualHeight properties through this form and writes them with SetValue on the private key.
    /// </summary>
    public static DependencyPropertyKey RegisterReadOnly(
        string name,
        Type propertyType,
        Type ownerType,
        FrameworkPropertyMetadata metadata)
    {
        return VisualProperty.RegisterReadOnly(
            name,
            propertyType,
            ownerType,
            metadata);
    }

    public static DependencyPropertyKey RegisterReadOnly(
        string name,
        Type propertyType,
        Type ownerType,
        FrameworkPropertyMetadata metadata,
        ValidateValueCallback? validateValueCallback)
    {
        return VisualProperty.RegisterReadOnly(
            name,
            propertyType,
            ownerType,
            metadata,
            validateValueCallback);
    }
}
