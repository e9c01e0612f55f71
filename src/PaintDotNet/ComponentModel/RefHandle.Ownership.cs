using System;

namespace PaintDotNet.ComponentModel
{
    internal partial struct RefHandle<T>
    {
        /// <summary>
        /// The named form of the constructor: <c>addRef: true</c> takes a new reference of its own
        /// (through <see cref="ObjectRefExtensions.CreateRef(IObjectRef, Type)"/>) and owns it;
        /// <c>takeOwnership: true</c> owns the given reference itself; with neither the handle only
        /// borrows it and never disposes it.
        /// </summary>
        public RefHandle(T? refT, bool addRef = false, bool takeOwnership = false)
        {
            if (addRef && takeOwnership)
            {
                throw new ArgumentException($"{nameof(addRef)} and {nameof(takeOwnership)} cannot both be set");
            }

            if (addRef && refT is not null)
            {
                this.refT = (T)(object)((IObjectRef)refT).CreateRef(typeof(T));
                this.ownsRef = true;
            }
            else
            {
                this = new RefHandle<T>(refT, ownsRef: takeOwnership);
            }
        }
    }
}
