using System.Collections.Generic;

namespace Telravo.Soomla
{
	/// <summary>
	/// The values a StorageManager keeps, one asset per id.
	/// </summary>
	public interface IStorageAsset
	{
		List<StorageAsset> GetAssets();
	}
}
