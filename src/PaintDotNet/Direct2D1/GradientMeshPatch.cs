namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;

/// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH" name=""/>
public struct GradientMeshPatch
    : IEquatable<GradientMeshPatch>
{
    // 16 points need to be defined (4 per edge) to define the shape of a patch
    // The points X_00, X_03, X_30, and X_33 are the corner points, where X corresponds to the patch
    // Points named X_01, X_02, X_10, X_13, X_20, X_23, X_31, and X_32 lie on the edges of a patch
    // Points named X_11, X_12, X_21, X_22 are not located on a patch's border and can therefore be thought of as internal points
    // Visually, you can relate this scheme to the following arrangement of points.
    // 
    //               Top edge                                                  
    //      00  ●     ●     ●     ●  03       
    //                                        
    //      10  ●    11●    12●    13●  Right edge   
    // Left         Internal                       
    // edge         Points                     
    //       |    |                  |     |   
    //      20  ●    21●    22●    23●         
    //                                        
    //      30  ●     ●     ●     ●  33       
    //                Bottom edge            


    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point00" name=""/>
    public Point2Float Point00 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point01" name=""/>
    public Point2Float Point01 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point02" name=""/>
    public Point2Float Point02 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point03" name=""/>
    public Point2Float Point03 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point10" name=""/>
    public Point2Float Point10 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point11" name=""/>
    public Point2Float Point11 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point12" name=""/>
    public Point2Float Point12 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point13" name=""/>
    public Point2Float Point13 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point20" name=""/>
    public Point2Float Point20 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point21" name=""/>
    public Point2Float Point21 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point22" name=""/>
    public Point2Float Point22 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point23" name=""/>
    public Point2Float Point23 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point30" name=""/>
    public Point2Float Point30 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point31" name=""/>
    public Point2Float Point31 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point32" name=""/>
    public Point2Float Point32 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/point33" name=""/>
    public Point2Float Point33 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/color00" name=""/>
    public ColorRgba128Float Color00 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/color03" name=""/>
    public ColorRgba128Float Color03 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/color30" name=""/>
    public ColorRgba128Float Color30 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/color33" name=""/>
    public ColorRgba128Float Color33 { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/topEdgeMode" name=""/>
    public PatchEdgeMode TopEdgeMode { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/leftEdgeMode" name=""/>
    public PatchEdgeMode LeftEdgeMode { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/bottomEdgeMode" name=""/>
    public PatchEdgeMode BottomEdgeMode { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_MESH_PATCH/rightEdgeMode" name=""/>
    public PatchEdgeMode RightEdgeMode { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="GradientMeshPatch"/> struct.
    /// </summary>
    /// <param name="point00">Specifies the point at (0,0) of the patch.</param>
    /// <param name="point01">Specifies the point at (0,1) of the patch.</param>
    /// <param name="point02">Specifies the point at (0,2) of the patch.</param>
    /// <param name="point03">Specifies the point at (0,3) of the patch.</param>
    /// <param name="point10">Specifies the point at (1,0) of the patch.</param>
    /// <param name="point11">Specifies the point at (1,1) of the patch.</param>
    /// <param name="point12">Specifies the point at (1,2) of the patch.</param>
    /// <param name="point13">Specifies the point at (1,3) of the patch.</param>
    /// <param name="point20">Specifies the point at (2,0) of the patch.</param>
    /// <param name="point21">Specifies the point at (2,1) of the patch.</param>
    /// <param name="point22">Specifies the point at (2,2) of the patch.</param>
    /// <param name="point23">Specifies the point at (2,3) of the patch.</param>
    /// <param name="point30">Specifies the point at (3,0) of the patch.</param>
    /// <param name="point31">Specifies the point at (3,1) of the patch.</param>
    /// <param name="point32">Specifies the point at (3,2) of the patch.</param>
    /// <param name="point33">Specifies the point at (3,3) of the patch.</param>
    /// <param name="color00">The color at coordinate (0,0) of the patch.</param>
    /// <param name="color03">The color at coordinate (0,3) of the patch.</param>
    /// <param name="color30">The color at coordinate (3,0) of the patch.</param>
    /// <param name="color33">The color at coordinate (3,3) of the patch.</param>
    /// <param name="topEdgeMode">Mode of the patch on the top edge.</param>
    /// <param name="leftEdgeMode">Mode of the patch on the left edge.</param>
    /// <param name="bottomEdgeMode">Mode of the patch on the bottom edge.</param>
    /// <param name="rightEdgeMode">Mode of the patch on the right edge.</param>
    public GradientMeshPatch(
        Point2Float point00,
        Point2Float point01,
        Point2Float point02,
        Point2Float point03,
        Point2Float point10,
        Point2Float point11,
        Point2Float point12,
        Point2Float point13,
        Point2Float point20,
        Point2Float point21,
        Point2Float point22,
        Point2Float point23,
        Point2Float point30,
        Point2Float point31,
        Point2Float point32,
        Point2Float point33,
        ColorRgba128Float color00,
        ColorRgba128Float color03,
        ColorRgba128Float color30,
        ColorRgba128Float color33,
        PatchEdgeMode topEdgeMode,
        PatchEdgeMode leftEdgeMode,
        PatchEdgeMode bottomEdgeMode,
        PatchEdgeMode rightEdgeMode)
    {
        // The properties are declared in the same order as the fields of D2D1_GRADIENT_MESH_PATCH,
        // because FromCoonsPatch reinterprets the native struct as this type. Reordering, adding
        // or removing a property would silently scramble the points, colors and edge modes that
        // come back from it.
        this.Point00 = point00;
        this.Point01 = point01;
        this.Point02 = point02;
        this.Point03 = point03;
        this.Point10 = point10;
        this.Point11 = point11;
        this.Point12 = point12;
        this.Point13 = point13;
        this.Point20 = point20;
        this.Point21 = point21;
        this.Point22 = point22;
        this.Point23 = point23;
        this.Point30 = point30;
        this.Point31 = point31;
        this.Point32 = point32;
        this.Point33 = point33;
        this.Color00 = color00;
        this.Color03 = color03;
        this.Color30 = color30;
        this.Color33 = color33;
        this.TopEdgeMode = topEdgeMode;
        this.LeftEdgeMode = leftEdgeMode;
        this.BottomEdgeMode = bottomEdgeMode;
        this.RightEdgeMode = rightEdgeMode;
    }

    /// <summary>
    /// Creates a <see cref="GradientMeshPatch"/> from the data that describes a Coons patch.
    /// </summary>
    /// <param name="point0">Describes the Cartesian coordinates of the 1st anchor point.</param>
    /// <param name="point1">Describes the Cartesian coordinates of the 1st control point between the 1st and 2nd anchor points.</param>
    /// <param name="point2">Describes the Cartesian coordinates of the 2nd control point between the 1st and 2nd anchor points.</param>
    /// <param name="point3">Describes the Cartesian coordinates of the 2nd anchor point.</param>
    /// <param name="point4">Describes the Cartesian coordinates of the 1st control point between the 2nd and 3rd anchor points.</param>
    /// <param name="point5">Describes the Cartesian coordinates of the 2nd control point between the 2nd and 3rd anchor points.</param>
    /// <param name="point6">Describes the Cartesian coordinates of the 3rd anchor point.</param>
    /// <param name="point7">Describes the Cartesian coordinates of the 1st control point between the 3rd and 4th anchor points.</param>
    /// <param name="point8">Describes the Cartesian coordinates of the 2nd control point between the 3rd and 4th anchor points.</param>
    /// <param name="point9">Describes the Cartesian coordinates of the 4th anchor point.</param>
    /// <param name="point10">Describes the Cartesian coordinates of the 1st control point between the 4th and 1st anchor points.</param>
    /// <param name="point11">Describes the Cartesian coordinates of the 2nd control point between the 4th and 1st anchor points.</param>
    /// <param name="color0">Identifies the color at the 1st anchor point.</param>
    /// <param name="color1">Identifies the color at the 2nd anchor point.</param>
    /// <param name="color2">Identifies the color at the 3rd anchor point.</param>
    /// <param name="color3">Identifies the color at the 4th anchor point.</param>
    /// <param name="topEdgeMode">Specifies the rendering mode of the 1st edge on the patch.</param>
    /// <param name="leftEdgeMode">Specifies the rendering mode of the 2nd edge on the patch.</param>
    /// <param name="bottomEdgeMode">Specifies the rendering mode of the 3rd edge on the patch.</param>
    /// <param name="rightEdgeMode">Specifies the rendering mode of the 4th edge on the patch.</param>
    /// <returns>A <see cref="GradientMeshPatch"/>.</returns>
    public static GradientMeshPatch FromCoonsPatch(
        Point2Float point0,
        Point2Float point1,
        Point2Float point2,
        Point2Float point3,
        Point2Float point4,
        Point2Float point5,
        Point2Float point6,
        Point2Float point7,
        Point2Float point8,
        Point2Float point9,
        Point2Float point10,
        Point2Float point11,
        ColorRgba128Float color0,
        ColorRgba128Float color1,
        ColorRgba128Float color2,
        ColorRgba128Float color3,
        PatchEdgeMode topEdgeMode,
        PatchEdgeMode leftEdgeMode,
        PatchEdgeMode bottomEdgeMode,
        PatchEdgeMode rightEdgeMode)
    {
        // Each BitCast needs Point2Float to match D2D_POINT_2F in size, and ColorRgba128Float to
        // match DXGI_RGBA. The native helper then turns the 12 outline points and 4 corner colors
        // into the 16-point tensor form.
        D2D1_GRADIENT_MESH_PATCH result = DirectX.GradientMeshPatchFromCoonsPatch(
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point0),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point1),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point2),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point3),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point4),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point5),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point6),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point7),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point8),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point9),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point10),
            Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point11),
            Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(color0),
            Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(color1),
            Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(color2),
            Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(color3),
            (D2D1_PATCH_EDGE_MODE)topEdgeMode,
            (D2D1_PATCH_EDGE_MODE)leftEdgeMode,
            (D2D1_PATCH_EDGE_MODE)bottomEdgeMode,
            (D2D1_PATCH_EDGE_MODE)rightEdgeMode);

        // This is a reinterpretation of the native struct, not a field-by-field copy. It is
        // correct only while this struct's layout matches D2D1_GRADIENT_MESH_PATCH exactly.
        return Safe.As<D2D1_GRADIENT_MESH_PATCH, GradientMeshPatch>(ref result);
    }

    /// <inheritdoc/>
    public readonly bool Equals(GradientMeshPatch other)
    {
        // The by-value overload forwards to the `in` overload, so both paths compare the same way.
        // OverloadResolutionPriority makes callers bind to the `in` version and avoids copying
        // this large struct.
        return Equals(in other);
    }

    /// <inheritdoc/>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in GradientMeshPatch other)
    {
        // The comparison exits early on the first difference. It checks the 16 points, then the 4
        // corner colors, then the 4 edge modes. It uses each member's Equals, whereas operator ==
        // uses each member's ==, so the two may differ wherever those members' Equals and ==
        // differ.
        if (!this.Point00.Equals(other.Point00)) return false;
        if (!this.Point01.Equals(other.Point01)) return false;
        if (!this.Point02.Equals(other.Point02)) return false;
        if (!this.Point03.Equals(other.Point03)) return false;
        if (!this.Point10.Equals(other.Point10)) return false;
        if (!this.Point11.Equals(other.Point11)) return false;
        if (!this.Point12.Equals(other.Point12)) return false;
        if (!this.Point13.Equals(other.Point13)) return false;
        if (!this.Point20.Equals(other.Point20)) return false;
        if (!this.Point21.Equals(other.Point21)) return false;
        if (!this.Point22.Equals(other.Point22)) return false;
        if (!this.Point23.Equals(other.Point23)) return false;
        if (!this.Point30.Equals(other.Point30)) return false;
        if (!this.Point31.Equals(other.Point31)) return false;
        if (!this.Point32.Equals(other.Point32)) return false;
        if (!this.Point33.Equals(other.Point33)) return false;
        if (!this.Color00.Equals(other.Color00)) return false;
        if (!this.Color03.Equals(other.Color03)) return false;
        if (!this.Color30.Equals(other.Color30)) return false;
        if (!this.Color33.Equals(other.Color33)) return false;
        if (this.TopEdgeMode != other.TopEdgeMode) return false;
        if (this.LeftEdgeMode != other.LeftEdgeMode) return false;
        if (this.BottomEdgeMode != other.BottomEdgeMode) return false;
        if (this.RightEdgeMode != other.RightEdgeMode) return false;
        return true;
    }

    /// <inheritdoc/>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        // The boxed comparison is handed to EquatableUtil, which keeps object equality in line
        // with the typed overloads.
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether the left object equals the right object.
    /// </summary>
    /// <param name="a">The object on the left side of the operator.</param>
    /// <param name="b">The object on the right side of the operator.</param>
    /// <returns>
    /// true if the two objects are equal, false otherwise.
    /// </returns>
    public static bool operator ==(
        in GradientMeshPatch a,
        in GradientMeshPatch b) => 
            a.Point00 == b.Point00 &&
            a.Point01 == b.Point01 &&
            a.Point02 == b.Point02 && 
            a.Point03 == b.Point03 &&
            a.Point10 == b.Point10 && 
            a.Point11 == b.Point11 && 
            a.Point12 == b.Point12 && 
            a.Point13 == b.Point13 &&
            a.Point20 == b.Point20 && 
            a.Point21 == b.Point21 &&
            a.Point22 == b.Point22 && 
            a.Point23 == b.Point23 && 
            a.Point30 == b.Point30 &&
            a.Point31 == b.Point31 &&
            a.Point32 == b.Point32 && 
            a.Point33 == b.Point33 &&
            a.Color00 == b.Color00 && 
            a.Color03 == b.Color03 &&
            a.Color30 == b.Color30 &&
            a.Color33 == b.Color33 &&
            a.TopEdgeMode == b.TopEdgeMode && 
            a.LeftEdgeMode == b.LeftEdgeMode &&
            a.BottomEdgeMode == b.BottomEdgeMode && 
            a.RightEdgeMode == b.RightEdgeMode;

    /// <summary>
    /// Determines whether the left object does not equal the right object.
    /// </summary>
    /// <param name="a">The object on the left side of the operator.</param>
    /// <param name="b">The object on the right side of the operator.</param>
    /// <returns>
    /// true if the two objects are not equal, false otherwise.
    /// </returns>
    public static bool operator !=(
        in GradientMeshPatch a,
        in GradientMeshPatch b) => !(a == b);

    /// <inheritdoc/>
    public override readonly int GetHashCode()
    {
        // Every member that Equals compares is hashed, so equal patches produce equal hashes. The
        // edge modes are hashed as their integer values.
        return HashCodeUtil.CombineHashCodes(
            this.Point00.GetHashCode(), 
            this.Point01.GetHashCode(), 
            this.Point02.GetHashCode(), 
            this.Point03.GetHashCode(), 
            this.Point10.GetHashCode(),
            this.Point11.GetHashCode(), 
            this.Point12.GetHashCode(), 
            this.Point13.GetHashCode(),
            this.Point20.GetHashCode(), 
            this.Point21.GetHashCode(),
            this.Point22.GetHashCode(), 
            this.Point23.GetHashCode(), 
            this.Point30.GetHashCode(),
            this.Point31.GetHashCode(), 
            this.Point32.GetHashCode(), 
            this.Point33.GetHashCode(), 
            this.Color00.GetHashCode(), 
            this.Color03.GetHashCode(), 
            this.Color30.GetHashCode(), 
            this.Color33.GetHashCode(), 
            (int)this.TopEdgeMode, 
            (int)this.LeftEdgeMode, 
            (int)this.BottomEdgeMode, 
            (int)this.RightEdgeMode);
    }
}
