/*
 * Turns setting values of any formattable, parsable type into strings and back, always in the
 * invariant culture, so stored text reads back the same whatever the user's locale.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class ParsableValueSettingConverter<T>
        : SettingConverter<T>
        where T : IFormattable, IParsable<T>
    {
        private ParsableValueSettingConverter()
        {
        }

        /// <summary>
        /// A null format gives each type's general format, written in the invariant culture.
        /// </summary>
        protected override string OnConvertToStorage(Type valueType, T value) => value.ToString(null, CultureInfo.InvariantCulture);

        /// <summary>
        /// Parsing uses the same invariant culture as writing, so stored values round-trip.
        /// </summary>
        protected override T OnConvertFromStorage(Type valueType, string storageValue) => T.Parse(storageValue, CultureInfo.InvariantCulture);

        /// <summary>
        /// The constructor is private, so this one shared object per type argument serves all
        /// callers.
        /// </summary>
        internal static readonly ParsableValueSettingConverter<T> Instance = new ParsableValueSettingConverter<T>();
    }
}
