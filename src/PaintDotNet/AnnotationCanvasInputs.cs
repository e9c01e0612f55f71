using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Resources;
using System.Reflection;

namespace PaintDotNet;

/// <summary>
/// What the main window gives the annotation add-on's canvas besides the image: the calibration
/// (the length of one pixel in each unit, from the document's resolution), the unit names and
/// symbols, and the add-on's settings models, kept as XML files (XmlSerializeHelper) under
/// Config\Default\&lt;kind&gt;\&lt;name&gt;.xml beside the program, where DrawWorkType keeps its work
/// type style (Config\Default\WorkType\Default.xml); the kind is the ConfigModel element that
/// names the file (LabelStyle, MeasurementStyle, RulerStyle, Watermark, WorkType).
/// </summary>
internal static class AnnotationCanvasInputs
{
    private static readonly (MeasurementUnit Unit, double PerInch, string Symbol)[] units =
    [
        (MeasurementUnit.Inch, 1, "in"),
        (MeasurementUnit.Centimeter, Resolution.CmPerInch, "cm"),
        (MeasurementUnit.Millimeter, Resolution.CmPerInch * 10, "mm"),
        (MeasurementUnit.Micron, Resolution.CmPerInch * 10_000, "µm"),
        (MeasurementUnit.Nano, Resolution.CmPerInch * 10_000_000, "nm"),
        (MeasurementUnit.Mil, 1000, "mil"),
    ];

    /// <summary>
    /// The length of one pixel in each unit at the document's resolution; a pixel is one pixel.
    /// </summary>
    public static Dictionary<MeasurementUnit, double> GetMeasureInfo(Document document)
    {
        double inchesPerPixel = document.PixelToPhysicalX(1, MeasurementUnit.Inch);
        Dictionary<MeasurementUnit, double> info = new() { [MeasurementUnit.Pixel] = 1.0 };

        foreach (var (unit, perInch, _) in units)
        {
            info[unit] = inchesPerPixel * perInch;
        }

        return info;
    }

    /// <summary>
    /// The units' display names by unit number (the resources' plural names, else the unit's name).
    /// </summary>
    public static Dictionary<int, string> GetUnitsDictionary()
    {
        return System.Enum.GetValues<MeasurementUnit>().ToDictionary(u => (int)u, u => PdnResources.GetString($"MeasurementUnit.{u}.Plural") ?? u.ToString());
    }

    /// <summary>
    /// The units' symbols by unit number.
    /// </summary>
    public static Dictionary<int, string> GetUnitSymbolsDictionary()
    {
        Dictionary<int, string> symbols = units.ToDictionary(u => (int)u.Unit, u => u.Symbol);
        symbols[(int)MeasurementUnit.Pixel] = "px";
        return symbols;
    }

    /// <summary>
    /// The folder the settings files are kept in (Config\Default beside the program).
    /// </summary>
    public static string SettingsDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Config", "Default");

    public static string GetSettingsPath(string kind, string? name)
    {
        return Path.Combine(SettingsDirectory, kind, (string.IsNullOrEmpty(name) ? "Default" : name) + ".xml");
    }

    /// <summary>
    /// Reads a settings model from its file; where there is none yet, a model with the host's
    /// defaults is saved there (so a tool never meets a missing style).
    /// </summary>
    public static T LoadOrCreate<T>(string kind, string? name)
        where T : class, new()
    {
        string path = GetSettingsPath(kind, name);

        if (File.Exists(path))
        {
            return XmlSerializeHelper.Load<T>(path);
        }

        T model = new();
        FillDefaults(model);

        try
        {
            Save(model, kind, name);
        }
        catch (Exception ex) when (ex.InnerException is IOException or UnauthorizedAccessException || ex is IOException or UnauthorizedAccessException)
        {
            // A folder the program may not write to (an installation folder) keeps no file; the
            // defaults are used all the same.
        }

        return model;
    }

    public static void Save<T>(T model, string kind, string? name)
    {
        string path = GetSettingsPath(kind, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        XmlSerializeHelper.Save(model, path);
    }

    /// <summary>
    /// The host's defaults for a style model that has no file: every style object it holds is
    /// made, with an opaque black colour, a width of 1, a font size of 12 and the font Arial
    /// where the model leaves a colour, width, size or font unset.
    /// </summary>
    internal static void FillDefaults(object model, int depth = 0)
    {
        // A style type that holds its own type is filled only so deep.
        if (depth > 8)
        {
            return;
        }

        foreach (PropertyInfo property in model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length != 0)
            {
                continue;
            }

            Type type = property.PropertyType;
            string name = property.Name.ToLowerInvariant();
            object? value = property.GetValue(model);

            if (type == typeof(string))
            {
                if (value is null && name.Contains("font"))
                {
                    property.SetValue(model, "Arial");
                }
            }
            else if (type.IsClass && !type.IsGenericType && !type.IsArray && type.GetConstructor(Type.EmptyTypes) is not null)
            {
                if (value is null)
                {
                    value = Activator.CreateInstance(type)!;
                    property.SetValue(model, value);
                }

                FillDefaults(value, depth + 1);
            }
            else if (type == typeof(int) && (int)value! == 0 && name.EndsWith("color"))
            {
                property.SetValue(model, unchecked((int)0xFF000000));
            }
            else if ((type == typeof(int) || type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                && Convert.ToDouble(value) == 0 && (name.EndsWith("width") || name.EndsWith("size")))
            {
                property.SetValue(model, Convert.ChangeType(name.Contains("font") ? 12 : 1, type));
            }
        }
    }

    /// <summary>
    /// The name a new image is saved under, by the naming rule of the add-on's configuration
    /// (NamingRuleHelper; %E is the magnification).
    /// </summary>
    public static string GetNewImageName(ConfigModel config, decimal gainMultiple)
    {
        return NamingRuleHelper.GetNameFromXml(config, null, gainMultiple.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Moves the rule's running number (%I) on once a new image was saved, and keeps it.
    /// </summary>
    public static void AdvanceImageNumber(ConfigModel config)
    {
        config.ContinueNum++;
        Save(config, "Config", null);
    }
}
