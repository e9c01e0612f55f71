namespace PaintDotNet.Direct3D10
{
    /// <summary>
    /// Indicates the functionality level (and hence the capabilities) of the current Direct3D 10
    /// interface type.
    /// </summary>
    public enum FeatureLevel1
    {
        /// <summary>
        /// Indicates that the interface has the functionality levels found in Direct3D 10.0.
        /// </summary>
        Direct3D_10_0 = 0xa000,

        /// <summary>
        /// Indicates that the interface has the functionality levels found in Direct3D 10.1.
        /// </summary>
        Direct3D_10_1 = 0xa100,

        /// <summary>
        /// Indicates that the interface has the functionality levels found in Direct3D 9.1.
        /// </summary>
        /// <remarks>
        /// The value 0x9100 is used to represent Direct3D 9.1 functionality. This uses the
        /// subsequent format to Direct3D 10, which appends extra subversions for revisions within
        /// the major version (as 10.1). 91 is suffixed to indicate functionality
        /// subsumed/encompassed within the Direct3D 10 interface, while allowing 9.1 capabilities
        /// support to be determined using these DirectX API functions. Note that if all required
        /// Direct3D 9.1 features are supported (9.1 cannot be optional); this enum will be returned
        /// by devices created with D3D10CreateDevice with fallback enabled.
        /// </remarks>
        Direct3D_9_1 = 0x9100,

        /// <summary>
        /// Indicates that the interface has the functionality levels found in Direct3D 9.2, which
        /// is similar to that of Direct3D 9.1
        /// </summary>
        /// <remarks>
        /// The value 0x9200 is used to represent Direct3D 9.2 functionality. This uses the
        /// subsequent format to Direct3D 10, which appends extra subversions for revisions within
        /// the major version (as 10.1). 92 is suffixed to indicate functionality
        /// subsumed/encompassed within the Direct3D 10 interface, while allowing 9.1/9.2
        /// capabilities support to be determined using these DirectX API functions.
        /// </remarks>
        Direct3D_9_2 = 0x9200,

        /// <summary>
        /// Indicates that the interface has the functionality levels found in Direct3D 9.3, which
        /// is similar to that of Direct3D 9.1/9.2.
        /// </summary>
        /// <remarks>
        /// The value 0x9300 is used to represent Direct3D 9.3 functionality. This uses the
        /// subsequent format to Direct3D 10, which appends extra subversions for revisions within
        /// the major version (as 10.1). 93 is suffixed to indicate functionality
        /// subsumed/encompassed within the Direct3D 10 interface, while allowing 9.1/9.2/9.3
        /// capabilities support to be determined using these DirectX API functions.
        /// </remarks>
        Direct3D_9_3 = 0x9300,
    }
}
