/*
 * A module-level attribute, allowed once per module and not inherited, that stores an integer
 * version.
 */
#nullable disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int version) => Version = version;
    }
}
