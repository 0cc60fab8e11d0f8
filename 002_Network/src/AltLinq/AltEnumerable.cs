using System;
using System.Collections.Generic;

namespace AltLinq
{
	/// <summary>
	/// The program's own sequence extensions, used in place of System.Linq.
	/// </summary>
	public static class AltEnumerable
	{
		/// <summary>
		/// The items that match the predicate, in order, evaluated lazily.
		/// </summary>
		public static IEnumerable<T> Where<T>(this IEnumerable<T> _Source, Func<T, bool> _Predicate)
		{
			foreach (T _Item in _Source)
			{
				if (_Predicate(_Item))
				{
					yield return _Item;
				}
			}
		}

		/// <summary>
		/// How many items match the predicate.
		/// </summary>
		public static int Count<T>(this IEnumerable<T> _Source, Func<T, bool> _Predicate)
		{
			int _Count = 0;
			foreach (T _Item in _Source)
			{
				if (_Predicate(_Item))
				{
					++_Count;
				}
			}
			return _Count;
		}

		/// <summary>
		/// The items in a new list, in order.
		/// </summary>
		public static List<T> ToList<T>(this IEnumerable<T> _Source)
		{
			return new List<T>(_Source);
		}
	}
}
