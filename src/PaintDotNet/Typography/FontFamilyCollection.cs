using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Typography
{
    /// <summary>
    /// The font families of a source (such as the fonts installed on the system). The list is
    /// built on first use by <see cref="Initialize"/>, which hands it over with
    /// <see cref="SetFontFamilies"/>; a derived class that learns that its source changed calls
    /// <see cref="UninitializeFontList"/>, so the next use builds it again, and
    /// <see cref="OnCollectionChanged"/>, which raises <see cref="CollectionChanged"/>.
    /// </summary>
    public abstract class FontFamilyCollection
        : IReadOnlyCollection<FontFamily>,
          IDisposable
    {
        private readonly object sync = new object();
        private FontFamily[]? fontFamilies;

        /// <summary>
        /// Raised when the source changed; the list is built again on its next use. It may be
        /// raised on a worker thread.
        /// </summary>
        public event EventHandler? CollectionChanged;

        protected FontFamilyCollection()
        {
        }

        /// <summary>
        /// Builds the list: calls <see cref="SetFontFamilies"/>.
        /// </summary>
        protected abstract void Initialize();

        protected void SetFontFamilies(IEnumerable<FontFamily> families)
        {
            ArgumentNullException.ThrowIfNull(families);
            FontFamily[] array = families.ToArray();
            lock (this.sync)
            {
                this.fontFamilies = array;
            }
        }

        /// <summary>
        /// Drops the list, as if the collection had just been made.
        /// </summary>
        protected void UninitializeFontList()
        {
            lock (this.sync)
            {
                this.fontFamilies = null;
            }
        }

        protected virtual void OnCollectionChanged()
        {
            this.CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private FontFamily[] GetFontFamiliesArray()
        {
            lock (this.sync)
            {
                if (this.fontFamilies is null)
                {
                    Initialize();
                }

                return this.fontFamilies ?? Array.Empty<FontFamily>();
            }
        }

        public int Count => GetFontFamiliesArray().Length;

        public IEnumerator<FontFamily> GetEnumerator()
        {
            return ((IEnumerable<FontFamily>)GetFontFamiliesArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual void Dispose()
        {
        }
    }
}
