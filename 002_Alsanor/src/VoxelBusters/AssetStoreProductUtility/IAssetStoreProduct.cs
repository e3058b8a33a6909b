using UnityEngine;

/// <summary>
/// Namespace for Voxel Busters Asset Store Utility Scripts
/// </summary>
namespace VoxelBusters.AssetStoreProductUtility 
{
	/// <summary>
	/// Defines asset store product.
	/// </summary>
	public interface IAssetStoreProduct
	{
		#region Properties
		
		/// <summary>
		/// Gets the asset store product.
		/// </summary>
		/// <value>The asset store product.</value>	
		AssetStoreProduct AssetStoreProduct
		{
			// Read-only: implementers expose the product, but callers cannot replace it through
			// this interface.
			get;
		}
		#endregion
	}
}
