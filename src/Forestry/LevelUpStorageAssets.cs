using Telravo.Soomla;
using System.Collections.Generic;

namespace Forestry
{
	/// <summary>
	/// Система сохранения.
	/// </summary>
	public class LevelUpStorageAssets : IStorageAsset
	{
		private List<StorageAsset> data = new List<StorageAsset>();

		#region  Constructor
		/// <summary>
		/// Важно! Добавлять по порядку, так как эти порядок будет учитываться в разъединии имени
		/// </summary>
		/// <param name="animals"></param>
		public LevelUpStorageAssets(List<Animal> animals)
		{
			// One storage entry per level, in animal order and then level order; the assets are
			// built in the order of the list passed in.
			animals.ForEach((animal) =>
			{
				animal.levels.ForEach((levelName) =>
				{
					data.Add(new StorageAsset(levelName, false));
				});
			});
		}
		#endregion

		#region Interface Implementation
		public List<StorageAsset> GetAssets()
		{

			return data;
		}
		#endregion
	}
}
