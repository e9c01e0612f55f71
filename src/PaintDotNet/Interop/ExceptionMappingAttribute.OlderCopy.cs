/*
 * Lets a field carry one exception type as metadata, fixed by the constructor and readable
 * afterwards, with at most one such attribute per field.
 */
using System;

namespace PaintDotNet.Interop
{
    [AttributeUsage(AttributeTargets.Field,
                    AllowMultiple=false)]
    internal sealed class ExceptionMappingAttribute
        : Attribute
    {
        public Type ExceptionType
        {
            get;
            private set;
        }

        public ExceptionMappingAttribute(Type exceptionType)
        {
            this.ExceptionType = exceptionType;
        }
    }
}
