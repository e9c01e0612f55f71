using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The type of exception that should be thrown when an interface method returns exceptional HRESULT.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class ExceptionMappingAttribute : Attribute
    {
        /// <summary>
        /// The <see cref="Type"/> of exception that should be thrown.
        /// </summary>
        public Type ExceptionType
        {
            // Applied to fields, at most once each; this class does not check that the type
            // derives from Exception.
            get;
            private set;
        }

        /// <summary>
        /// Constructs an instance of the <see cref="ExceptionMappingAttribute"/> class.
        /// </summary>
        /// <param name="exceptionType">A <see cref="Type"/> of <see cref="Exception"/>.</param>
        public ExceptionMappingAttribute(Type exceptionType)
        {
            ExceptionType = exceptionType;
        }
    }
}
