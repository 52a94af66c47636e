/*
 * Edge-detection filters that each return a new 32-bit ARGB bitmap and leave the source unchanged.
 * Filter copies the source into a BGRA byte array, optionally converts it to luminance, optionally
 * blurs it with one normalised Gaussian pass, then convolves it with one or more edge kernels and
 * merges their responses per channel. Convolve repeats border pixels past the edges, clamps each
 * result to 0–255 and makes every pixel opaque. WritePixels then builds the output bitmap from the
 * array. The Laplacian-of-Gaussian variants always work in grayscale.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace BatchProcess.Core
{
    /// <summary>
    /// Edge-detection filters for ImageFilter: each returns a new bitmap made by convolving the source with
    /// the named kernels. grayscale works on the luminance only; invert gives dark edges on a white ground.
    /// </summary>
    public static class BitmapFilterExtensions
    {
        /// <summary>
        /// Its weights sum to zero, so a flat area gives 0: a uniform 100 yields 8*100 - 8*100 = 0,
        /// which is black, or white when inverted. Negative responses clamp to 0.
        /// </summary>
        static readonly double[,] Laplacian3x3 = { { -1, -1, -1 }, { -1, 8, -1 }, { -1, -1, -1 } };
        /// <summary>
        /// The centre 24 balances the 24 surrounding -1s, so this kernel also sums to zero.
        /// </summary>
        static readonly double[,] Laplacian5x5 =
        {
            { -1, -1, -1, -1, -1 }, { -1, -1, -1, -1, -1 }, { -1, -1, 24, -1, -1 }, { -1, -1, -1, -1, -1 }, { -1, -1, -1, -1, -1 }
        };
        /// <summary>
        /// The -1s, -2s and centre 16 sum to zero: -4 - 4 - 8 + 16 = 0.
        /// </summary>
        static readonly double[,] LaplacianOfGaussian =
        {
            { 0, 0, -1, 0, 0 }, { 0, -1, -2, -1, 0 }, { -1, -2, 16, -2, -1 }, { 0, -1, -2, -1, 0 }, { 0, 0, -1, 0, 0 }
        };
        /// <summary>
        /// Normalise divides by the sum so the weights add up to 1 and brightness is kept: here the
        /// sum is 16, so the centre weight becomes 4/16 = 0.25.
        /// </summary>
        static readonly double[,] Gaussian3x3 = Normalise(new double[,] { { 1, 2, 1 }, { 2, 4, 2 }, { 1, 2, 1 } });
        /// <summary>
        /// Its raw weights sum to 256, the 16 x 16 outer product of 1 4 6 4 1.
        /// </summary>
        static readonly double[,] Gaussian5x5Type1 = Normalise(new double[,]
        {
            { 1, 4, 6, 4, 1 }, { 4, 16, 24, 16, 4 }, { 6, 24, 36, 24, 6 }, { 4, 16, 24, 16, 4 }, { 1, 4, 6, 4, 1 }
        });
        /// <summary>
        /// Its raw weights sum to 159, so the centre becomes 15/159.
        /// </summary>
        static readonly double[,] Gaussian5x5Type2 = Normalise(new double[,]
        {
            { 2, 4, 5, 4, 2 }, { 4, 9, 12, 9, 4 }, { 5, 12, 15, 12, 5 }, { 4, 9, 12, 9, 4 }, { 2, 4, 5, 4, 2 }
        });
        /// <summary>
        /// X responds to change from left to right and Y to change from top to bottom; Filter
        /// merges the two as a gradient magnitude.
        /// </summary>
        static readonly double[,] Sobel3x3X = { { -1, 0, 1 }, { -2, 0, 2 }, { -1, 0, 1 } };
        static readonly double[,] Sobel3x3Y = { { 1, 2, 1 }, { 0, 0, 0 }, { -1, -2, -1 } };
        static readonly double[,] PrewittX = { { -1, 0, 1 }, { -1, 0, 1 }, { -1, 0, 1 } };
        static readonly double[,] PrewittY = { { 1, 1, 1 }, { 0, 0, 0 }, { -1, -1, -1 } };
        // The eight compass directions: each is the one before turned by 45 degrees
        static readonly double[][,] Kirsch = Enumerable.Range(0, 8).Select(KirschKernel).ToArray();

        public static Bitmap Laplacian3x3Filter(this Bitmap source, bool grayscale, bool invert)
        {
            return Filter(source, grayscale, invert, null, Laplacian3x3);
        }

        public static Bitmap Laplacian5x5Filter(this Bitmap source, bool grayscale, bool invert)
        {
            return Filter(source, grayscale, invert, null, Laplacian5x5);
        }

        /// <summary>
        /// Grayscale is forced on for this filter and for all the Gaussian-smoothed variants below.
        /// </summary>
        public static Bitmap LaplacianOfGaussianFilter(this Bitmap source, bool invert)
        {
            return Filter(source, true, invert, null, LaplacianOfGaussian);
        }

        public static Bitmap Laplacian3x3OfGaussian3x3Filter(this Bitmap source, bool invert)
        {
            // Smoothing runs as a separate pass with its own radius, so a 5x5 blur can precede a
            // 3x3 Laplacian.
            return Filter(source, true, invert, Gaussian3x3, Laplacian3x3);
        }

        public static Bitmap Laplacian3x3OfGaussian5x5Filter1(this Bitmap source, bool invert)
        {
            return Filter(source, true, invert, Gaussian5x5Type1, Laplacian3x3);
        }

        public static Bitmap Laplacian3x3OfGaussian5x5Filter2(this Bitmap source, bool invert)
        {
            return Filter(source, true, invert, Gaussian5x5Type2, Laplacian3x3);
        }

        public static Bitmap Laplacian5x5OfGaussian3x3Filter(this Bitmap source, bool invert)
        {
            return Filter(source, true, invert, Gaussian3x3, Laplacian5x5);
        }

        public static Bitmap Laplacian5x5OfGaussian5x5Filter1(this Bitmap source, bool invert)
        {
            return Filter(source, true, invert, Gaussian5x5Type1, Laplacian5x5);
        }

        public static Bitmap Laplacian5x5OfGaussian5x5Filter2(this Bitmap source, bool invert)
        {
            return Filter(source, true, invert, Gaussian5x5Type2, Laplacian5x5);
        }

        public static Bitmap Sobel3x3Filter(this Bitmap source, bool grayscale, bool invert)
        {
            return Filter(source, grayscale, invert, null, Sobel3x3X, Sobel3x3Y);
        }

        public static Bitmap PrewittFilter(this Bitmap source, bool grayscale, bool invert)
        {
            return Filter(source, grayscale, invert, null, PrewittX, PrewittY);
        }

        public static Bitmap KirschFilter(this Bitmap source, bool grayscale, bool invert)
        {
            // Eight kernels, so Filter keeps the strongest of the eight responses.
            return Filter(source, grayscale, invert, null, Kirsch);
        }

        static double[,] Normalise(double[,] kernel)
        {
            // Cast flattens the 2D array, so the divisor is the sum of all cells; it is only
            // applied to the Gaussians, whose sums are positive.
            double sum = kernel.Cast<double>().Sum();
            var result = new double[kernel.GetLength(0), kernel.GetLength(1)];
            for (int y = 0; y < kernel.GetLength(0); y++)
                for (int x = 0; x < kernel.GetLength(1); x++)
                    result[y, x] = kernel[y, x] / sum;
            return result;
        }

        static double[,] KirschKernel(int turn)
        {
            // Ring of the 3x3 border cells clockwise from the top left; 5s on three neighbouring cells, -3 elsewhere
            int[][] ring = { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 0, 2 }, new[] { 1, 2 }, new[] { 2, 2 }, new[] { 2, 1 }, new[] { 2, 0 }, new[] { 1, 0 } };
            var kernel = new double[3, 3];
            for (int i = 0; i < 8; i++)
                kernel[ring[i][0], ring[i][1]] = ((i - turn + 8) % 8) < 3 ? 5 : -3;
            return kernel;
        }

        /// <summary>
        /// Optionally smooths first; then one kernel gives the edge value, two give the gradient magnitude and more
        /// give the strongest response
        /// </summary>
        static Bitmap Filter(Bitmap source, bool grayscale, bool invert, double[,] smoothing, params double[][,] kernels)
        {
            int width = source.Width, height = source.Height;
            byte[] pixels = ReadPixels(source);
            if (grayscale)
                for (int i = 0; i < pixels.Length; i += 4)
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = (byte)Math.Round(pixels[i] * 0.114 + pixels[i + 1] * 0.587 + pixels[i + 2] * 0.299);
            if (smoothing != null)
                pixels = Convolve(pixels, width, height, v => v[0], smoothing);

            // Example for Sobel at a step from 0 to 255: Gx = 4*255 = 1020 and Gy = 0, so sqrt
            // gives 1020, which Convolve clamps to 255.
            byte[] result = Convolve(pixels, width, height,
                v => kernels.Length == 1 ? v[0] : kernels.Length == 2 ? Math.Sqrt(v[0] * v[0] + v[1] * v[1]) : v.Max(), kernels);
            if (invert)
                for (int i = 0; i < result.Length; i += 4)
                {
                    // Only the colour bytes are inverted; alpha stays 255 as Convolve set it.
                    result[i] = (byte)(255 - result[i]);
                    result[i + 1] = (byte)(255 - result[i + 1]);
                    result[i + 2] = (byte)(255 - result[i + 2]);
                }
            return WritePixels(result, width, height);
        }

        static byte[] Convolve(byte[] pixels, int width, int height, Func<double[], double> combine, params double[][,] kernels)
        {
            var result = new byte[pixels.Length];
            // 1 for 3x3 kernels and 2 for 5x5; it is taken from the first kernel, so every kernel
            // in one call must be the same size, as all callers here pass.
            int radius = kernels[0].GetLength(0) / 2;
            // Overwritten for every channel of every pixel before combine reads it.
            var responses = new double[kernels.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int offset = (y * width + x) * 4;
                    // Only the three colour channels are convolved.
                    for (int channel = 0; channel < 3; channel++)
                    {
                        for (int k = 0; k < kernels.Length; k++)
                        {
                            double sum = 0;
                            for (int ky = -radius; ky <= radius; ky++)
                                for (int kx = -radius; kx <= radius; kx++)
                                {
                                    // Edges repeat the border pixel
                                    int sx = Math.Min(width - 1, Math.Max(0, x + kx)), sy = Math.Min(height - 1, Math.Max(0, y + ky));
                                    // Reads from the input array, never from result, so each
                                    // output uses unfiltered neighbours.
                                    sum += pixels[(sy * width + sx) * 4 + channel] * kernels[k][ky + radius, kx + radius];
                                }
                            responses[k] = sum;
                        }
                        // Clamping turns negative Laplacian responses into 0 and oversized
                        // gradients into 255.
                        result[offset + channel] = (byte)Math.Min(255, Math.Max(0, Math.Round(combine(responses))));
                    }
                    // Source transparency is dropped: every output pixel is opaque.
                    result[offset + 3] = 255;
                }
            return result;
        }

        static byte[] ReadPixels(Bitmap source)
        {
            // Drawing into a 32bppArgb copy gives any source format the same four-byte layout; the
            // copy is disposed once it has been read.
            using (var copy = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(copy))
                    g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height));
                var data = copy.LockBits(new Rectangle(0, 0, copy.Width, copy.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var pixels = new byte[copy.Width * copy.Height * 4];
                for (int y = 0; y < copy.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * copy.Width * 4, copy.Width * 4);
                copy.UnlockBits(data);
                return pixels;
            }
        }

        static Bitmap WritePixels(byte[] pixels, int width, int height)
        {
            // The new bitmap belongs to the caller, who must dispose it.
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(pixels, y * width * 4, data.Scan0 + y * data.Stride, width * 4);
            bitmap.UnlockBits(data);
            return bitmap;
        }
    }
}
