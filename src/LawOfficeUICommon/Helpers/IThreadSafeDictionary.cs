using System.Collections.Generic;

namespace LawOfficeUICommon.Helpers
{
	/// <summary>
	/// Adds MergeSafe and RemoveSafe to the standard dictionary contract.
	/// </summary>
	public interface IThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
		void MergeSafe(TKey key, TValue newValue);
		/// <summary>
		/// Removes an item, if it exists, no exception will be thrown if the item does not exist
		/// </summary>
		/// <param name="key"></param>
		void RemoveSafe(TKey key);
	}
}
