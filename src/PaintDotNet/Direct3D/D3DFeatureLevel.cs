namespace PaintDotNet.Direct3D;

/// <summary>
/// Direct3D feature levels; each value equals the native D3D_FEATURE_LEVEL, so 0xb000 is level 11.0.
/// </summary>
public enum D3DFeatureLevel
{
    Level_1_0_Generic = 0x100,
    Level_1_0_Core = 0x1000,
    Level_9_1 = 0x9100,
    Level_9_2 = 0x9200,
    Level_9_3 = 0x9300,
    Level_10_0 = 0xa000,
    Level_10_1 = 0xa100,
    Level_11_0 = 0xb000,
    Level_11_1 = 0xb100,
    Level_12_0 = 0xc000,
    Level_12_1 = 0xc100,
    Level_12_2 = 0xc200,
    D3DFeatureLevel110 = Level_11_0,
    FL_11_0 = Level_11_0,
}
