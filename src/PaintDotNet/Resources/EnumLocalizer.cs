/*
 * Builds and caches, per enum type, a map from each distinct value of that type to a
 * LocalizedEnumValue whose display name comes from the string resource named after the type and
 * value. Create hands out one shared instance per Type under a lock on the static table, and the
 * constructor resolves every name once, so later lookups only read the finished map.
 */
namespace PaintDotNet.Resources
{
    internal sealed partial class EnumLocalizer
    {
        private readonly Type enumType;
        private readonly Dictionary<Enum, LocalizedEnumValue> localizedEnumValueMap;

        public static LocalizedEnumValue GetLocalizedEnumValue(Type enumType, Enum enumValue)
        {
            return Create(enumType).GetLocalizedEnumValue(enumValue);
        }

        private static readonly Dictionary<Type, EnumLocalizer> enumTypeToLocalizerCache = [];

        public static EnumLocalizer Create(Type enumType)
        {
            lock (enumTypeToLocalizerCache)
            {
                if (!enumTypeToLocalizerCache.TryGetValue(enumType, out EnumLocalizer? enumLocalizer))
                {
                    enumLocalizer = new EnumLocalizer(enumType);
                    enumTypeToLocalizerCache.Add(enumType, enumLocalizer);
                }

                return enumLocalizer;
            }
        }

        private EnumLocalizer(Type enumType)
        {
            this.enumType = enumType;

            this.localizedEnumValueMap = [];

            string localizedEnumTypeName = this.enumType.Name;

            // Distinct merges aliases: for enum E { A = 1, B = 1 } GetValues yields two equal
            // values, and without it the Add below would throw on the duplicate key.
            Enum[] enumValues = Enum
                .GetValues(this.enumType)
                .Cast<Enum>()
                .Distinct()
                .ToArray();

            foreach (Enum enumValue in enumValues)
            {
                string enumValueName = enumValue.ToString();
                // Uses Type.Name rather than the full name, so enum Foo with value Bar gives the
                // key "Foo.Bar" whatever its namespace.
                string enumValueNameResourceKey = localizedEnumTypeName + "." + enumValueName;
                string localizedName = PdnResources.GetString(enumValueNameResourceKey, KeyNotFoundResult.ReturnStringName)!;

                LocalizedEnumValue localizedEnumValue = new(this.enumType, enumValue, enumValueName, localizedName);
                this.localizedEnumValueMap.Add(enumValue, localizedEnumValue);
            }
        }

        public Type EnumType => this.enumType;

        public Enum[] GetEnumValues()
        {
            return this.localizedEnumValueMap.Keys.ToArray();
        }

        public LocalizedEnumValue GetLocalizedEnumValue(Enum enumValue)
        {
            // Only values returned by GetValues are keys, so an undefined value, such as an
            // integer cast to the enum, throws here.
            if (!this.localizedEnumValueMap.TryGetValue(enumValue, out LocalizedEnumValue? localizedEnumValue))
            {
                throw new KeyNotFoundException();
            }

            return localizedEnumValue;
        }

        public LocalizedEnumValue[] GetLocalizedEnumValues()
        {
            return this.localizedEnumValueMap.Values.ToArray();
        }
    }
}
