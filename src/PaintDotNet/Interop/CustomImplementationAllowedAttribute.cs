/*
 * Marks an interface, at most once per interface, and is not inherited.
 */
namespace PaintDotNet.Interop;

[AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
internal sealed class CustomImplementationAllowedAttribute : Attribute
{
}
