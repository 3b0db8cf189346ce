using System.Collections.Generic;

namespace Telravo.InApp
{
	/// <summary>
	/// The products a StoreListener offers.
	/// </summary>
	public interface IStoreAssets
	{
		List<StoreAsset> GetAssets();
	}
}
