/*
 * Base class for settings that hold a list of strings stored as one string, split and joined on
 * Separator with the given SplitOptions.
 */
using System;
using System.Collections.Immutable;

namespace PaintDotNet.Settings.Converters
{
    internal abstract class StringListSettingConverter
        : SettingConverter<ImmutableArray<string>>
    {
        public char Separator { get; }

        public StringSplitOptions SplitOptions { get; }

        protected StringListSettingConverter(char separator, StringSplitOptions splitOptions)
        {
            this.Separator = separator;
            this.SplitOptions = splitOptions;
        }

        /// <summary>
        /// The array that Split returns is copied into an ImmutableArray.
        /// </summary>
        protected override ImmutableArray<string> OnConvertFromStorage(Type valueType, string storageValue) => 
            [.. storageValue.Split(this.Separator, this.SplitOptions)];

        /// <summary>
        /// Writing joins on the same Separator that reading splits on, so an entry that itself
        /// contains Separator comes back as two entries.
        /// </summary>
        protected override string OnConvertToStorage(Type valueType, ImmutableArray<string> value) => value.Join(this.Separator);
    }
}
