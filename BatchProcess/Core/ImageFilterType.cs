/*
 * Lists the selectable image filters, mostly edge-detection kernels, with implicit values numbered
 * by declaration order.
 */
namespace BatchProcess.Core
{
	#region Enums

	/// <summary>
	/// The different image filter types
	/// </summary>
	public enum ImageFilterType
	{
		/// <summary>
		/// None is 0, the default for an unset field; inserting a member shifts every later value.
		/// </summary>
		None,
		Laplacian3x3,
		Laplacian3x3Gray,
		Laplacian5x5,
		Laplacian5x5Gray,
		LaplacianOfGaussian,
		Laplacian3x3OfGaussian3x3,
		Laplacian3x3OfGaussian5x5,
		Laplacian3x3OfGaussian5x5Alternative,
		Laplacian5x5OfGaussian3x3,
		Laplacian5x5OfGaussian5x5,
		Laplacian5x5OfGaussian5x5Alternative,
		Sobel3x3,
		Sobel3x3Gray,
		Prewitt,
		PrewittGray,
		Kirsch,
		KirschGray
	}

	#endregion
}
