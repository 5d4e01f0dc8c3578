/*
 * Wraps caller-supplied delegates in an IEqualityComparer<T>, so that hashed collections and LINQ
 * operators can compare T values by custom rules.
 */
using System;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
	public sealed class GenericComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, T, bool> _equals;
		private readonly Func<T, int> _getHashCode;

		public GenericComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
		{
			if (equals == null) throw new ArgumentNullException("equals");
			if (getHashCode == null) throw new ArgumentNullException("getHashCode");
			_equals = equals;
			_getHashCode = getHashCode;
		}

		/// <summary>
		/// Without a hash delegate every object hashes to 0. Hashed collections still work, but
		/// they put all items in one bucket and call the equality delegate on every lookup.
		/// </summary>
		public GenericComparer(Func<T, T, bool> equals)
		{
			if (equals == null) throw new ArgumentNullException("equals");
			_equals = equals;
			_getHashCode = (x) => 0;
		}

		public bool Equals(T x, T y) => _equals(x, y);
		public int GetHashCode(T obj) => _getHashCode(obj);
	}
}
