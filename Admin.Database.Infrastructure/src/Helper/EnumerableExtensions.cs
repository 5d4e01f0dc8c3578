/*
 * LINQ-style helpers over sequences, lists, arrays and dictionaries: lookup, distinct, in-place
 * sorting, equality checks, deep cloning, paging, joining into strings, intersection and tree
 * walking. Several methods are lazy iterators (DistinctBy, Descendants, ConvertToInt, ForEach,
 * Sync), so their side effects and failures happen only while the result is enumerated. The list
 * methods change the passed list in place. The Resize method returns a new array instead.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    public static class EnumerableExtensions
    {
        /// <summary>
        /// Sentinel that stands in for null items in UnorderedSequenceEqual, because Dictionary
        /// does not accept null keys.
        /// </summary>
        private static readonly object NullItemKey = new object();

        public static SortedList<TKey, TValue> ToSortedList<TSource, TKey, TValue>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            var result = new SortedList<TKey, TValue>();

            // A null source or selector gives an empty list. A duplicate key makes SortedList.Add
            // throw ArgumentException.
            if (source != null && keySelector != null && valueSelector != null)
            {
                foreach (var item in source)
                {
                    result.Add(keySelector(item), valueSelector(item));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first match, or default(T) when there is none. A null list throws when the
        /// foreach starts.
        /// </summary>
        public static T Find<T>(this IEnumerable<T> list, Func<T, bool> comparison)
        {
            foreach (var item in list)
            {
                if (comparison(item))
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Lazy; keeps the first item for each key under the default HashSet comparer and skips
        /// later items with the same key.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var knownKeys = new HashSet<TKey>();

            foreach (var item in source)
            {
                if (knownKeys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        public static T Find<T>(this T[] array, Predicate<T> match)
        {
            if (array == null)
            {
                return default(T);
            }

            // A null array returns default(T) above. Otherwise this is a linear scan that returns
            // the first match.
            for (int i = 0; i < array.Length; i++)
            {
                if (match(array[i]))
                {
                    return array[i];
                }
            }

            return default(T);
        }

        /// <summary>
        /// In-place bubble sort on the selected key. After each outer pass the largest remaining
        /// item sits at index write. Items move only when strictly greater, so equal keys keep
        /// their order. Example [3,1,2]: with write=2, 3 moves past 1 and then past 2, giving
        /// [1,2,3]; with write=1 there is no change.
        /// </summary>
        public static void Sort<TSource, TValue>(this IList<TSource> source, Func<TSource, TValue> selector)
        {
            for (int write = source.Count - 1; write >= 0; write--)
            {
                for (int sort = 1; sort <= write; sort++)
                {
                    var item1 = source.ElementAt(sort - 1);
                    var item2 = source.ElementAt(sort);

                    var current = selector(item1);
                    var next = selector(item2);
                    if (System.Collections.Generic.Comparer<TValue>.Default.Compare(current, next) > 0)
                    {
                        // Removing item1 from index sort-1 shifts item2 down into that slot, and
                        // inserting at index sort puts item1 after it, which swaps the two.
                        source.Remove(item1);
                        source.Insert(sort, item1);
                    }
                }
            }
        }

        /// <summary>
        /// Compares two collections as multisets, ignoring order, using the items' Equals and
        /// GetHashCode.
        /// </summary>
        public static bool UnorderedSequenceEqual(this ICollection a, ICollection b)
        {
            // 1. Both null
            if (a == null && b == null)
            {
                return true;
            }

            // 2. One null other not or counts not equal
            if (a == null || b == null || a.Count != b.Count)
            {
                return false;
            }

            var lookup = new Dictionary<object, int>();
            int value;

            // get counts of a
            foreach (var item in a.Cast<object>().Select(x => x ?? NullItemKey))
            {
                // Counts how often each item occurs in a.
                if (lookup.TryGetValue(item, out value))
                {
                    lookup[item] = value + 1;
                }
                else
                {
                    lookup.Add(item, 1);
                }
            }

            // compare with b
            foreach (var item in b.Cast<object>().Select(x => x ?? NullItemKey))
            {
                // Each item of b uses up one occurrence. Example: a={x,x,y} and b={x,y,y}; the
                // second y finds a count of 0 and returns false.
                if (lookup.TryGetValue(item, out value))
                {
                    if (value == 0)
                    {
                        return false;
                    }

                    lookup[item] = value - 1;
                }
                else
                {
                    return false;
                }
            }

            // Because the counts are equal and every item of b found a match, every count should
            // be back at zero here.
            foreach (var count in lookup.Values)
            {
                if (count != 0)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsEqual<T>(this IList<T> items, IList<T> other)
        {
            // Exactly one null gives false. Two nulls reach ReferenceEquals and give true.
            if ((items == null && other != null) || (items != null && other == null))
            {
                return false;
            }

            if (ReferenceEquals(items, other))
            {
                return true;
            }

            if (items.Count != other.Count)
            {
                return false;
            }

            // Checks only that each element of items occurs somewhere in other. Order is ignored
            // and repeat counts are not compared.
            for (var i = 0; i < items.Count; i++)
            {
                if (!other.Contains(items[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static Dictionary<TKey, TValue> Clone<TKey, TValue>(this Dictionary<TKey, TValue> items) where TValue : IDeepCloneable<TValue>
        {
            // The clone keeps the source's key comparer. Keys are reused, and each value is
            // replaced by its DeepClone.
            var clone = new Dictionary<TKey, TValue>(items.Comparer);

            foreach (var item in items)
            {
                clone.Add(item.Key, item.Value.DeepClone());
            }

            return clone;
        }

        public static List<T> Clone<T>(this List<T> items) where T : IDeepCloneable<T>
        {
            // A null or empty list gives a new empty list.
            if (items == null || items.Count < 1)
            {
                return new List<T>();
            }

            return new List<T>(items.Select(item => item.DeepClone()));
        }

        public static IEnumerable<T> Clone<T>(this IEnumerable<T> items) where T : IDeepCloneable<T>
        {
            // Eager: the deep copies are made now, not on enumeration.
            if (items == null)
            {
                return new List<T>();
            }

            return new List<T>(items.Select(item => item.DeepClone()));
        }

        public static T[] Resize<T>(this T[] items, params T[] p)
        {
            // Array.Resize allocates a new array, so the caller's array is left unchanged and the
            // caller must use the return value. Example: [1,2].Resize(3,4) returns [1,2,3,4].
            Array.Resize(ref items, items.Length + p.Length);
            Array.Copy(p, 0, items, items.Length - p.Length, p.Length);

            return items;
        }

        public static bool ItemsEquals<T>(this IList<T> items, IList<T> other)
        {
            // Order-sensitive comparison with object.Equals. Two nulls, or the same instance, give
            // true.
            if (ReferenceEquals(items, other))
            {
                return true;
            }

            if (items == null || other == null || items.Count != other.Count)
            {
                return false;
            }

            for (var i = 0; i < items.Count; i++)
            {
                if (!Equals(items[i], other[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static void Paging<T>(this IEnumerable<T> items, int pageSize, Action<T> each, Action<int> page)
        {
            // Example: 7 items with pageSize 3 give ceil(7/3.0) = 3 pages of 3, 3 and 1 items, and
            // page is called with 0, 1 and 2. The source is enumerated again for Count and for
            // each page.
            var count = (int)Math.Ceiling(items.Count() / (double)pageSize);

            for (var i = 0; i < count; i++)
            {
                foreach (var item in items.Skip(i * pageSize).Take(pageSize))
                {
                    each(item);
                }

                page?.Invoke(i);
            }
        }

        public static string Join(this IEnumerable list, string separator, bool enumAsNumeric = false)
        {
            if (list == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            foreach (var item in list)
            {
                // The separator goes in front of an item only once something has already been
                // written.
                if (sb.Length > 0)
                {
                    sb.Append(separator);
                }

                if (enumAsNumeric)
                {
                    // With enumAsNumeric, enums are written as their underlying integer, converted
                    // with the enum's own type code, instead of their name.
                    if (item is Enum e)
                    {
                        sb.Append(Convert.ChangeType(item, e.GetTypeCode(), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        sb.Append(item);
                    }
                }
                else
                {
                    sb.Append(item);
                }
            }

            return sb.ToString();
        }

        public static string Join(this IEnumerable list, char separator)
        {
            return list.Join(separator.ToString());
        }

        /// <summary>
        /// Intersection of all inner sequences: the first one seeds the set, and each later one
        /// narrows it. No sequences give an empty list. Duplicates are removed, and the order
        /// follows the HashSet.
        /// </summary>
        public static List<T> IntersectAll<T>(this IEnumerable<IEnumerable<T>> lists)
        {
            HashSet<T> hashSet = null;

            foreach (var list in lists)
            {
                if (hashSet == null)
                {
                    hashSet = new HashSet<T>(list);
                }
                else
                {
                    hashSet.IntersectWith(list);
                }
            }

            if (hashSet != null)
            {
                return hashSet.ToList();
            }

            return new List<T>();
        }

        public static void AddRange<TSource>(this IList<TSource> source, IEnumerable<TSource> items)
        {
            foreach (var item in items)
            {
                source.Add(item);
            }
        }

        public static void ReplaceRange<TSource>(this IList<TSource> source, IEnumerable<TSource> items)
        {
            // Clears source first, so the list ends up holding exactly the items.
            source.Clear();
            foreach (var item in items)
            {
                source.Add(item);
            }
        }

        /// <summary>
        /// Lazy, depth-first pre-order walk over a stack of enumerators, with no recursion. Each
        /// element is yielded before its children. A null from descendBy marks a leaf. Example: A
        /// with child B, which has child C, then sibling D, yields A, B, C, D.
        /// </summary>
        public static IEnumerable<T> Descendants<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> descendBy)
        {
            var stack = new Stack<IEnumerator<T>>();
            stack.Push(source.GetEnumerator());

            while (stack.Count > 0)
            {
                var enumerator = stack.Peek();

                if (enumerator.MoveNext())
                {
                    var element = enumerator.Current;

                    yield return element;

                    var enumerable = descendBy(element);
                    if (enumerable != null)
                    {
                        stack.Push(enumerable.GetEnumerator());
                    }
                }
                else
                {
                    // This level is exhausted, so the walk returns to the parent's enumerator.
                    stack.Pop();
                }
            }
        }

        public static void RemoveRange<TSource>(this IList<TSource> source, IEnumerable<TSource> items)
        {
            foreach (var item in items)
            {
                source.Remove(item);
            }
        }

        public static IEnumerable<int> ConvertToInt(this IEnumerable<string> enumeration, int defaultValue)
        {
            foreach (var item in enumeration)
            {
                // An unparsable item yields defaultValue, so the output keeps the length and
                // positions of the input.
                if (int.TryParse(item, out var value))
                {
                    yield return value;
                }
                else
                {
                    yield return defaultValue;
                }
            }
        }

        /// <summary>
        /// This is a shortcut for entering "StringComparer.OrdinalIgnoreCase" when using the LINQ Contains method directly.
        /// </summary>
        public static bool ContainsI(this IEnumerable<string> items, string item)
        {
            return items.Contains(item, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lazy: action runs only when the result is enumerated, and again on each enumeration.
        /// </summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (var item in enumeration)
            {
                action(item);
                yield return item;
            }
        }

        // Combines two enumertions if where are differences in the size, the defaultValue argument will be used.
        public static IEnumerable<TResult> Sync<TSource, TResult>(this IEnumerable<TSource> enumeration, IEnumerable<TSource> second, Func<TSource, TSource, TResult> action, TSource defaultValue)
        {
            var aItems = enumeration.GetEnumerator();
            var bItems = second.GetEnumerator();

            // The length follows the first sequence, and extra items in second are ignored.
            // Example: [1,2,3] with [10] and default 0 calls action(1,10), action(2,0) and
            // action(3,0).
            while (aItems.MoveNext())
            {
                yield return action(aItems.Current, bItems.MoveNext() ? bItems.Current : defaultValue);
            }
        }

        /// <summary>
        /// Groups an enumeration to a <see cref="Dictionary{TKey,TValue}"/>, the returned dictionary gets populated with a list of the source enumeration as value.
        /// </summary>
        /// <param name="list">The source enumeration.</param>
        /// <param name="keySelector">Key values.</param>
        /// <param name="valueSelector">Selector for the a value which gets grouped by the specified key.</param>
        /// <typeparam name="T">The application specific type of the source enumeration.</typeparam>
        /// <typeparam name="TKey">The inferred type of the dictionary.</typeparam>
        /// <typeparam name="TValue">The value selector type.</typeparam>
        /// <returns>A grouped dictionary with a list.</returns>
        public static Dictionary<TKey, List<TValue>> ToDictionaryEx<T, TKey, TValue>(this IEnumerable<T> list, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
        {
            // ToLookup keeps the groups in order of the key's first appearance. ToDictionary
            // throws if a key is null.
            return list.ToLookup(k => keySelector(k), k => valueSelector(k)).ToDictionary(k => k.Key, k => k.ToList());
        }

        /// <summary>
        /// This method extends the <see cref="Enumerable"/> Class by a custom comparer, which uses the specified comparison delegate.
        /// </summary>
        /// <typeparam name="TSource">The anonymous type of our calling lists.</typeparam>
        /// <param name="enumerable">The calling list object.</param>
        /// <param name="comparer">The comparison method.</param>
        /// <returns>The distinct list.</returns>
        public static IEnumerable<TSource> Distinct<TSource>(this IEnumerable<TSource> enumerable, Func<TSource, TSource, bool> comparer)
        {
            return enumerable.Distinct(new GenericComparer<TSource>(comparer));
        }
    }
}
