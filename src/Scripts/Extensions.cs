/*
 * Copies a list by cloning each element through ICloneable into a new List.
 */
using System.Collections.Generic;
using System.Linq;

static class Extensions
{
	public static IList<T> Clone<T>(this IList<T> listToClone) where T: System.ICloneable
	{
		return listToClone.Select(item => (T)item.Clone()).ToList();
	}
}
