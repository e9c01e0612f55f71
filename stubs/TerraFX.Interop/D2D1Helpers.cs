// Stand-in for the TerraFX.Interop.DirectX package, written by hand: the helper of d2d1_3helper.h
// that the files call and gen/gen.py does not emit (it emits structs, enums, constants and
// interfaces). Where the header asks d2d1.dll for the four interior points
// (D2D1GetGradientMeshInteriorPointsFromCoonsPatch), this computes them: they are the interior
// control points of the bicubic tensor-product patch equal to the Coons patch.
#pragma warning disable CS1591

namespace TerraFX.Interop.DirectX;

public static unsafe partial class DirectX
{
    /// <summary>
    /// The gradient mesh patch of a Coons patch given by its 12 outline points, clockwise from the
    /// top-left corner (point0 to point3 along the top, point3 to point6 down the right, point6 to
    /// point9 back along the bottom, point9 to point11 up the left), and the colours of the corners
    /// top-left, top-right, bottom-right and bottom-left.
    /// </summary>
    public static D2D1_GRADIENT_MESH_PATCH GradientMeshPatchFromCoonsPatch(
        D2D_POINT_2F point0, D2D_POINT_2F point1, D2D_POINT_2F point2, D2D_POINT_2F point3,
        D2D_POINT_2F point4, D2D_POINT_2F point5, D2D_POINT_2F point6, D2D_POINT_2F point7,
        D2D_POINT_2F point8, D2D_POINT_2F point9, D2D_POINT_2F point10, D2D_POINT_2F point11,
        DXGI_RGBA color0, DXGI_RGBA color1, DXGI_RGBA color2, DXGI_RGBA color3,
        D2D1_PATCH_EDGE_MODE topEdgeMode, D2D1_PATCH_EDGE_MODE leftEdgeMode,
        D2D1_PATCH_EDGE_MODE bottomEdgeMode, D2D1_PATCH_EDGE_MODE rightEdgeMode)
    {
        D2D1_GRADIENT_MESH_PATCH patch = default;
        patch.point00 = point0;
        patch.point01 = point1;
        patch.point02 = point2;
        patch.point03 = point3;
        patch.point13 = point4;
        patch.point23 = point5;
        patch.point33 = point6;
        patch.point32 = point7;
        patch.point31 = point8;
        patch.point30 = point9;
        patch.point20 = point10;
        patch.point10 = point11;

        patch.point11 = Interior(patch.point00, patch.point01, patch.point10, patch.point03, patch.point30, patch.point31, patch.point13, patch.point33);
        patch.point12 = Interior(patch.point03, patch.point02, patch.point13, patch.point00, patch.point33, patch.point32, patch.point10, patch.point30);
        patch.point21 = Interior(patch.point30, patch.point31, patch.point20, patch.point33, patch.point00, patch.point01, patch.point23, patch.point03);
        patch.point22 = Interior(patch.point33, patch.point32, patch.point23, patch.point30, patch.point03, patch.point02, patch.point20, patch.point00);

        patch.color00 = color0;
        patch.color03 = color1;
        patch.color33 = color2;
        patch.color30 = color3;
        patch.topEdgeMode = topEdgeMode;
        patch.leftEdgeMode = leftEdgeMode;
        patch.bottomEdgeMode = bottomEdgeMode;
        patch.rightEdgeMode = rightEdgeMode;
        return patch;
    }

    // The interior point next to corner c: (-4c + 6(a1 + a2) - 2(f1 + f2) + 3(n1 + n2) - o) / 9,
    // with a1, a2 the edge points next to c, f1, f2 the corners that share an edge with c, n1, n2
    // the edge points next to those corners on the far edges, and o the opposite corner.
    private static D2D_POINT_2F Interior(
        D2D_POINT_2F c, D2D_POINT_2F a1, D2D_POINT_2F a2, D2D_POINT_2F f1, D2D_POINT_2F f2,
        D2D_POINT_2F n1, D2D_POINT_2F n2, D2D_POINT_2F o)
    {
        D2D_POINT_2F result;
        result.x = ((-4 * c.x) + (6 * (a1.x + a2.x)) - (2 * (f1.x + f2.x)) + (3 * (n1.x + n2.x)) - o.x) / 9;
        result.y = ((-4 * c.y) + (6 * (a1.y + a2.y)) - (2 * (f1.y + f2.y)) + (3 * (n1.y + n2.y)) - o.y) / 9;
        return result;
    }
}
