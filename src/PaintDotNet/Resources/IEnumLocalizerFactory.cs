using System.Collections.ObjectModel;

namespace PaintDotNet.Resources
{
    /// <summary>
    /// The localized name of one value of an enum (LocalizedEnumValue), as the effects see it
    /// through the IEnumLocalizerFactory service.
    /// </summary>
    internal interface ILocalizedEnumValue
    {
        Type EnumType { get; }

        Enum EnumValue { get; }

        string EnumValueName { get; }

        string LocalizedName { get; }
    }

    /// <summary>
    /// The localized names of all the values of an enum.
    /// </summary>
    internal interface ILocalizedEnumValues
        : IReadOnlyList<ILocalizedEnumValue>
    {
    }

    /// <summary>
    /// The localizer of one enum type (EnumLocalizer).
    /// </summary>
    internal interface IEnumLocalizer
    {
        Type EnumType { get; }

        ILocalizedEnumValues GetLocalizedEnumValues();
    }

    /// <summary>
    /// The service that gives the localizer of an enum type (EnumLocalizer.Create).
    /// </summary>
    internal interface IEnumLocalizerFactory
    {
        IEnumLocalizer Create(Type enumType);
    }

    internal sealed partial class LocalizedEnumValue
        : ILocalizedEnumValue
    {
    }

    internal sealed partial class EnumLocalizer
        : IEnumLocalizer
    {
        ILocalizedEnumValues IEnumLocalizer.GetLocalizedEnumValues()
        {
            return new LocalizedEnumValues(GetLocalizedEnumValues());
        }

        private sealed class LocalizedEnumValues
            : ReadOnlyCollection<ILocalizedEnumValue>, ILocalizedEnumValues
        {
            public LocalizedEnumValues(LocalizedEnumValue[] values)
                : base(values)
            {
            }
        }
    }

    /// <summary>
    /// The IEnumLocalizerFactory that the program gives its effects: EnumLocalizer's own cache.
    /// </summary>
    internal sealed class EnumLocalizerFactory
        : IEnumLocalizerFactory
    {
        public static EnumLocalizerFactory Instance { get; } = new();

        private EnumLocalizerFactory()
        {
        }

        public IEnumLocalizer Create(Type enumType)
        {
            return EnumLocalizer.Create(enumType);
        }
    }
}
