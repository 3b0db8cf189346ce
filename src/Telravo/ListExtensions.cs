using System.Collections.Generic;

namespace Telravo
{
	public static class ListExtensions
	{
		/// <summary>
		/// The item after the given one; default (null) after the last or for an item not in the
		/// list.
		/// </summary>
		public static T NextOf<T>(this List<T> list, T item)
		{
			int index = list.IndexOf(item);
			return index >= 0 && index + 1 < list.Count ? list[index + 1] : default(T);
		}
	}
}
