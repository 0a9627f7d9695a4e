using System.Collections.Generic;

public static class Util
{
	/// <summary>
	/// A string is valid when it is neither null nor empty.
	/// </summary>
	public static bool isValid(this string s)
	{
		return !string.IsNullOrEmpty(s);
	}

	/// <summary>
	/// Stable in-place sort: an element moves before another only when the comparison puts it
	/// strictly before, so comparisons that never return 0 still terminate.
	/// </summary>
	public static void InsertionSort<T>(List<T> list, System.Comparison<T> comparison)
	{
		for (int i = 1; i < list.Count; i++) {
			T item = list[i];
			int j = i - 1;
			while (j >= 0 && comparison(list[j], item) > 0) {
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}
}
