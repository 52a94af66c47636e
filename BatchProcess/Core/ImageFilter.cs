/*
 * Loads an image file, applies one edge-detection filter picked by an ImageFilterType value, and
 * can write the result back over the source file. EditImage calls ApplyFilter, then saves the
 * returned bitmap to the same path and disposes it. ApplyFilter decodes the file and maps each
 * enum value to a Bitmap extension method, passing on the invert flag and, for paired variants, a
 * grayscale flag. The class keeps no state.
 */
using System.IO;

namespace BatchProcess.Core
{
    public static class ImageFilter
    {
        /// <summary>
        /// 根据图像滤波器对图像进行特征提取
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="filter"></param>
        public static bool EditImage(string imagePath, ImageFilterType filter,bool invert=true)
        {
            // Read or decode errors from ApplyFilter, such as a missing file, are thrown as
            // exceptions rather than returned as false.
            System.Drawing.Bitmap bitmap = ApplyFilter(imagePath, filter, invert);
            // A null result leaves the file on disk untouched and reports false.
            if (bitmap == null) { return false; }
            // The using block disposes the filtered bitmap once it has overwritten imagePath.
            using (bitmap)
                bitmap.Save(imagePath);
            return true;
        }
        /// <summary>
        /// 应用滤波器
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap ApplyFilter(string imagePath, ImageFilterType filter,bool invert = true)
        {
            // The bitmap reads from a copy of the file in memory, which it keeps for its lifetime, so
            // no file handle stays open and EditImage can save back to the same path.
            System.Drawing.Bitmap destinationBitmap = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(new MemoryStream(File.ReadAllBytes(imagePath)));
            if (destinationBitmap == null) { return null; }

            // Each case returns straight away, so exactly one filter runs per call.
            switch (filter)
            {
                // None returns the decoded image as is, so EditImage rewrites the file without
                // filtering it.
                case ImageFilterType.None:
                    return destinationBitmap;
                // Laplacian 3x3
                case ImageFilterType.Laplacian3x3:
                    // Each plain/Gray pair calls the same method and differs only in the first
                    // argument, true for the Gray variant.
                    return destinationBitmap.Laplacian3x3Filter(false, invert);
                case ImageFilterType.Laplacian3x3Gray:
                    return destinationBitmap.Laplacian3x3Filter(true, invert);
                // Laplacian 5x5
                case ImageFilterType.Laplacian5x5:
                    return destinationBitmap.Laplacian5x5Filter(false, invert);
                case ImageFilterType.Laplacian5x5Gray:
                    return destinationBitmap.Laplacian5x5Filter(true, invert);
                // Laplacian of Gaussian
                case ImageFilterType.LaplacianOfGaussian:
                    // The Laplacian-of-Gaussian filters take only the invert flag and have no
                    // grayscale switch.
                    return destinationBitmap.LaplacianOfGaussianFilter(invert);
                // Laplacian of Gaussian 3x3
                case ImageFilterType.Laplacian3x3OfGaussian3x3:
                    return destinationBitmap.Laplacian3x3OfGaussian3x3Filter(invert);
                case ImageFilterType.Laplacian5x5OfGaussian3x3:
                    return destinationBitmap.Laplacian5x5OfGaussian3x3Filter(invert);
                // Laplacian of Gaussian 5x5
                case ImageFilterType.Laplacian3x3OfGaussian5x5:
                    return destinationBitmap.Laplacian3x3OfGaussian5x5Filter1(invert);
                case ImageFilterType.Laplacian5x5OfGaussian5x5:
                    return destinationBitmap.Laplacian5x5OfGaussian5x5Filter1(invert);
                // Laplacian of Gaussian Alternative 5x5
                case ImageFilterType.Laplacian3x3OfGaussian5x5Alternative:
                    return destinationBitmap.Laplacian3x3OfGaussian5x5Filter2(invert);
                case ImageFilterType.Laplacian5x5OfGaussian5x5Alternative:
                    return destinationBitmap.Laplacian5x5OfGaussian5x5Filter2(invert);
                // Sobel
                case ImageFilterType.Sobel3x3:
                    return destinationBitmap.Sobel3x3Filter(false, invert);
                case ImageFilterType.Sobel3x3Gray:
                    return destinationBitmap.Sobel3x3Filter(true, invert);
                // Prewitt
                case ImageFilterType.Prewitt:
                    return destinationBitmap.PrewittFilter(false, invert);
                case ImageFilterType.PrewittGray:
                    return destinationBitmap.PrewittFilter(true, invert);
                // Kirsch
                case ImageFilterType.Kirsch:
                    return destinationBitmap.KirschFilter(false, invert);
                case ImageFilterType.KirschGray:
                    return destinationBitmap.KirschFilter(true, invert);
                // Values outside the listed members, such as an integer cast to ImageFilterType,
                // are handled like None.
                default:
                    return destinationBitmap;
            }
        }
    }
}
