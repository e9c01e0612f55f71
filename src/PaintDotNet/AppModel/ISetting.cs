using System;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// A setting as plugins see it (see ISettingsService).
    /// </summary>
    public interface ISetting
    {
        string Path { get; }

        Type ValueType { get; }

        object DefaultValue { get; }

        object? Value { get; set; }

        bool IsReadOnly { get; }
    }

    public interface ISetting<T>
        : ISetting
    {
        new T DefaultValue { get; }

        new T Value { get; set; }
    }

    /// <summary>
    /// A setting with a range, such as a number.
    /// </summary>
    public interface IScalarAppSetting<T>
        : ISetting<T>
        where T : struct, IComparable<T>
    {
        T MinValue { get; }

        T MaxValue { get; }
    }

    /// <summary>
    /// Gives plugins the settings they are allowed to see.
    /// </summary>
    public interface ISettingsService
    {
        ISetting GetSetting(string path);
    }
}
