/*
 * Provides shared, stateless resampling kernels for the MagicScaler library: a cubic, Lanczos-3,
 * and three Magic Kernel variants defined here as piecewise polynomials. Each custom kernel
 * reports its support radius. It returns a weight for distance x and 0 beyond that radius.
 */
using PhotoSauce.MagicScaler.Interpolators;

namespace PaintDotNet.Imaging;

internal static class MagicKernelInterpolators
{
    public static readonly IInterpolator CubicSmooth = new CubicInterpolator(1, 0);

    public static readonly IInterpolator Lanczos3 = new LanczosInterpolator(3);

    public static readonly IInterpolator MagicKernel = new MagicKernelInterpolator();

    public static readonly IInterpolator MagicKernelSharp2013 = new MagicKernelSharp2013Interpolator();

    public static readonly IInterpolator MagicKernelSharp2021 = new MagicKernelSharp2021Interpolator();

    private sealed class MagicKernelInterpolator
        : IInterpolator
    {
        public MagicKernelInterpolator()
        {
        }

        public double Support => 1.5;

        public double GetValue(double x)
        {
            if (x <= 1d / 2)
            {
                // The weight is 3/4 at x = 0. At x = 1/2 both pieces give 1/2, so the kernel is
                // continuous.
                return (3d / 4) - (x * x);
            }
            else if (x <= 3d / 2)
            {
                var r = x - (3d / 2);
                // The weight falls to 0 at x = 3/2, which matches Support.
                return (1d / 2) * (r * r);
            }
            else
            {
                return 0;
            }
        }
    }

    private sealed class MagicKernelSharp2013Interpolator
        : IInterpolator
    {
        public MagicKernelSharp2013Interpolator()
        {
        }

        public double Support => 5d / 2;

        public double GetValue(double x)
        {
            if (x <= 1d / 2)
            {
                // The peak weight is 17/16 at x = 0. At x = 1/2 this piece and the next both give
                // 5/8.
                return (17d / 16) - ((7d / 4) * (x * x));
            }
            else if (x <= 3d / 2)
            {
                // (1/4) * ((4x^2) - (11x) + 7)
                return (1d / 4) * ((4d * (x * x)) - (11d * x) + 7d);
            }
            else if (x <= 5d / 2)
            {
                var r = x - (5d / 2);
                // This is the negative lobe. At x = 3/2 it gives -1/8, matching the middle piece's
                // (1/4)(9 - 16.5 + 7), and it reaches 0 at 5/2.
                return -(1d / 8) * (r * r);
            }
            else
            {
                return 0d;
            }
        }
    }

    private sealed class MagicKernelSharp2021Interpolator
        : IInterpolator
    {
        public MagicKernelSharp2021Interpolator()
        {
        }

        /// <summary>
        /// Five polynomial pieces span out to x = 9/2.
        /// </summary>
        public double Support => 9d / 2;

        public double GetValue(double x)
        {
            if (x <= 1d / 2)
            {
                // The weight is 577/576 at x = 0. At x = 1/2 it is 338/576, which equals the next
                // piece's value there.
                return (577d / 576) - ((239d / 144) * (x * x));
            }
            else if (x <= 3d / 2)
            {
                // (1/144) * ((140x^2) - (379x) + 239)
                return (1d / 144) * ((140d * x * x) - (379d * x) + 239);
            }
            else if (x <= 5d / 2)
            {
                //  -(1/144) * ((24x^2) - (113x) + 130)
                return -(1d / 144) * ((24d * x * x) - (113d * x) + 130);
            }
            else if (x <= 7d / 2)
            {
                //  (1/144) * ((4x^2) - (27x) + 45)
                return (1d / 144) * ((4d * x * x) - (27d * x) + 45);
            }
            else if (x <= 9d / 2)
            {
                // -(1/1152) * ((4x^2) - (36x) + 81)
                return -(1d / 1152) * ((4d * x * x) - (36d * x) + 81);
            }
            else
            {
                // The last piece already reaches 0 at x = 9/2: 4(81/4) - 36(9/2) + 81 = 0.
                return 0d;
            }
        }
    }
}
