/*
 * Computes property-level differences between two objects of the same shape, either by changing a
 * base object in place (UpdateDiff) or by building a new instance that carries only changed values
 * (CreateDiff). Both walk writable properties through TypeDescriptor after registering the type
 * with HyperTypeDescriptionProvider, skip members marked IgnoreDataMember, and recurse into
 * properties carrying ComparePropertiesAttribute. Generic lists and dictionaries are compared as
 * sets using HashSet symmetric difference or ExceptWith, with dynamic dispatch to reach the
 * generic methods at runtime. A list overload merges two lists with a caller-supplied comparer and
 * flags changed items through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
	public static class ObjectComparer
	{
		/// <summary>
		/// Leaves on baseItem only the values both objects agree on: each differing or missing
		/// property is set to null, attributed properties are recursed into, and merge lists
		/// collect items present on only one side. The mutated baseItem is returned.
		/// </summary>
		public static object UpdateDiff(object baseItem, object refreshItem, bool checkNull = true)
		{
			if (refreshItem == null) return baseItem;

			var itemType = refreshItem.GetType();

			HyperTypeDescriptionProvider.Add(itemType);

			var propertyDescriptorCollection = TypeDescriptor.GetProperties(itemType);

			// With no base, refreshItem is returned unchanged; the element loop below relies on
			// this to seed each diff with the base element.
			if (baseItem == null) return refreshItem;

			foreach (PropertyDescriptor prop in propertyDescriptorCollection)
			{

				if (prop.IsReadOnly == true || prop.Attributes[typeof(IgnoreDataMemberAttribute)] != null) continue;


				var oldValue = prop.GetValue(baseItem);


				// A null base value stays null, so a property cleared by an earlier refresh is
				// never restored.
				if (oldValue == null)
				{
					continue;
				}
				var newValue = prop.GetValue(refreshItem);
				// A missing new value counts as disagreement and clears the base property.
				if (newValue == null)
				{
					prop.SetValue(baseItem, null);
					continue;
				}

				var compareAttribute = prop.Attributes[typeof(ComparePropertiesAttribute)] as ComparePropertiesAttribute;

				if (prop.PropertyType.IsGenericType == true && prop.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
				{
					var baseIList = (oldValue as IList);
					var newIList = (newValue as IList);
					if (compareAttribute != null)
					{
						// Example: base [A,B] and new [B,C] give the symmetric difference {A,C}.
						// Both get their UndefPath property set to true, and only C is appended
						// because A is already in the base list. The flag is set on the same item
						// instances that the lists hold.
						if (compareAttribute.MergeList == true && !string.IsNullOrEmpty(compareAttribute.UndefPath) == true)
						{
							if (baseIList != null)
							{
								dynamic copyUp = null;
								if (prop.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
								{

									var copyNew = Enumerable.ToList((dynamic)baseIList);
									copyUp = Activator.CreateInstance(typeof(HashSet<>).MakeGenericType(copyNew.GetType().GetGenericArguments()), copyNew);
								}
								else
								{
									copyUp = Activator.CreateInstance(typeof(HashSet<>).MakeGenericType(prop.PropertyType.GetGenericArguments()), new object[] { oldValue });
								}
			
								copyUp.SymmetricExceptWith((dynamic)newIList);

								if (copyUp.Count > 0)
								{
									var mergedItems = Enumerable.ToList(copyUp);
									// Descriptors are read from the first merged item and applied
									// to every item, so all items need that runtime type and a
									// property named by UndefPath.
									PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(mergedItems[0]);


									foreach (var item in mergedItems)
									{
										properties[compareAttribute.UndefPath].SetValue(item, true);

										if (!baseIList.Contains(item))
										{
											baseIList.Add(item);
										}
									}
								}
							
							}
							else
								ObjectComparer.SetValue(prop, baseItem, newIList);

						}
						else
						{
							// Elements are paired by position and the loop stops at the shorter
							// list. For example, a base of 3 and a new list of 2 yield 2 elements,
							// and the third base element is dropped.
							var newList = Activator.CreateInstance(prop.PropertyType) as IList;
							var baseEnumerator = baseIList.GetEnumerator();
							var newEnumerator = newIList.GetEnumerator();
							while (baseEnumerator.MoveNext() && newEnumerator.MoveNext())
							{
								object diff = null;
								// The first call returns the base element itself, and the second
								// call mutates it against the new element at the same index.
								diff = UpdateDiff(diff, baseEnumerator.Current, false);
								diff = UpdateDiff(diff, newEnumerator.Current, false);

								if (diff != null && newList != null)
								{
									newList.Add(diff);
								}
							}



							prop.SetValue(baseItem, newList);
						}
					}
					else
					{
						// Without the attribute, the lists are compared ignoring order, and any
						// mismatch clears the whole list.
						var diff = EnumerableExtensions.UnorderedSequenceEqual(baseIList, newIList);
						if (diff == false)
						{
							prop.SetValue(baseItem, null);
						}
					}


				}
				else
				{
					if (compareAttribute != null)
					{
						object diff = oldValue;
						diff = UpdateDiff(diff, newValue);

						prop.SetValue(baseItem, diff);
					}
					else
					{
						// Object.Equals uses the value's Equals override, so reference types
						// without one compare by identity.
						var diff = !Object.Equals(oldValue, newValue);
						if (diff == true)
						{
							prop.SetValue(baseItem, null);
						}
					}

				}
			}

			return baseItem;
		}

		/// <summary>
		/// Returns the base items that the comparer matches in the refresh list, followed by items
		/// found on only one side, each passed to setDiff. Example: base [A,B] and refresh [B,C]
		/// give B plus A and C, with setDiff called on A and C. Order follows HashSet enumeration.
		/// </summary>
		public static List<T> CreateDiff<T>(List<T> baseItems, List<T> refreshItems, IEqualityComparer<T> comparer, Action<T> setDiff)
		{
			var newBase = new List<T>();
			if (refreshItems == null || refreshItems.Count < 1)
			{
				if (refreshItems != null)
				{
					foreach (var item in refreshItems)
					{
						setDiff(item);
					}
				}
				if (baseItems != null)
				{
					newBase.AddRange(baseItems);
				}
				return newBase;
			}

			// With no base items, the refresh items are copied as they are and setDiff is not
			// called.
			if (baseItems == null || baseItems.Count < 1)
			{
				return new List<T>(refreshItems);
			}


			// IntersectWith keeps the base instances, so matched items come from baseItems rather
			// than refreshItems.
			var copyUp = new HashSet<T>(baseItems, comparer);
			copyUp.IntersectWith(refreshItems);

			var copyNew = new HashSet<T>(baseItems, comparer);
			copyNew.SymmetricExceptWith(refreshItems);
			foreach (var item in copyNew)
			{
				setDiff(item);
				if (!copyUp.Contains(item))
				{
					copyUp.Add(item);
				}
			}


			newBase.AddRange(copyUp);
			return newBase;
		}

		static object GetValue(PropertyDescriptor prop, object instance)
		{
			return prop.GetValue(instance);
		}

		static void SetValue(PropertyDescriptor prop, object instance, object value)
		{
			prop.SetValue(instance, value);
		}

		/// <summary>
		/// Builds a dictionary of the given type from KeyValuePair items. A repeated key overwrites
		/// the earlier entry through the indexer.
		/// </summary>
		private static object ToDictionary(Type dictionaryType, IEnumerable pairs)
		{
			var result = (IDictionary)Activator.CreateInstance(dictionaryType);
			foreach (dynamic pair in pairs)
			{
				result[pair.Key] = pair.Value;
			}
			return result;
		}

		/// <summary>
		/// Returns a new T holding only the values that changed, or null when nothing differs. A
		/// null oldItem returns newItem, and a null newItem returns null.
		/// </summary>
		public static T CreateDiff<T>(this T oldItem, T newItem) where T : class, new()
		{
			return CreateDiff(oldItem, newItem, typeof(T)) as T;
		}

		static object CreateDiff(object oldItem, object newItem, Type type)
		{
			if (oldItem == null)
			{
				return newItem;
			}

			if (newItem == null)
			{
				return null;
			}


			var diff = Activator.CreateInstance(type);


			var hasDiff = false;
			HyperTypeDescriptionProvider.Add(type);
			var propertyDescriptorCollection = TypeDescriptor.GetProperties(type);

			foreach (PropertyDescriptor prop in propertyDescriptorCollection)
			{
				if (prop.IsReadOnly == true || prop.Attributes[typeof(IgnoreDataMemberAttribute)] != null) continue;

				// Reference-typed properties are cleared on the new instance so that constructor
				// defaults do not look like changes. Value-typed properties keep their default.
				if (prop.PropertyType.IsValueType == false)
				{
					SetValue(prop, diff, null);
				}

				var oldValue = GetValue(prop, oldItem);
				var newValue = GetValue(prop, newItem);

				// A null new value leaves the property empty in the diff and does not count as a
				// change.
				if (newValue != null)
				{
					// NamesParam values are compared as sets of NameParam items. Any difference
					// copies the whole new value.
					if (prop.PropertyType == typeof(NamesParam))
					{
						if (oldValue != null)
						{
							var copyUp = new HashSet<NameParam>((oldValue as NamesParam)?.Items());
							copyUp.SymmetricExceptWith((newValue as NamesParam)?.Items());
							if (copyUp.Count > 0)
							{
								SetValue(prop, diff, newValue);
								hasDiff = true;
							}
						}
						else
						{
							SetValue(prop, diff, newValue);
							hasDiff = true;
						}
						continue;
					}

					var compareAttribute =
						prop.Attributes[typeof(ComparePropertiesAttribute)] as ComparePropertiesAttribute;
					if (prop.PropertyType.IsGenericType == true)
					{
						if (prop.PropertyType.GetGenericTypeDefinition() == typeof(List<>) ||
							prop.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
						{
							// Merge lists keep the symmetric difference, so old [1,2] and new
							// [2,3] give [1,3]. Dictionary entries are compared as whole key/value
							// pairs, so a changed value contributes both pairs, and ToDictionary
							// keeps whichever one is enumerated last.
							if (compareAttribute != null && compareAttribute.MergeList == true)
							{
								if (oldValue != null)
								{
									dynamic copyUp = null;
									if (prop.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
									{

										var copyNew = Enumerable.ToList((dynamic)oldValue);
										copyUp = Activator.CreateInstance(typeof(HashSet<>).MakeGenericType(copyNew.GetType().GetGenericArguments()), copyNew);
									}
									else
									{
										copyUp = Activator.CreateInstance(typeof(HashSet<>).MakeGenericType(prop.PropertyType.GetGenericArguments()), new object[] { oldValue });
									}

									copyUp.SymmetricExceptWith((dynamic)newValue);
									if (copyUp.Count > 0)
									{
										SetValue(prop, diff, prop.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>) ? ToDictionary(prop.PropertyType, (IEnumerable)copyUp) : Enumerable.ToList(copyUp));
										hasDiff = true;
									}
								}
								else
								{
									SetValue(prop, diff, newValue);
									hasDiff = true;
								}
								continue;
							}
							// Without merging, only added entries are kept: old [1,2] and new
							// [2,3] give [3], and removals do not appear.
							if (oldValue != null)
							{
								dynamic newList = null;
								if (prop.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
								{

									var newCopy = Enumerable.ToList((dynamic)newValue);
									newList = Activator.CreateInstance(typeof(HashSet<>).MakeGenericType(newCopy.GetType().GetGenericArguments()), newCopy);
								}
								else
								{
									newList = Activator.CreateInstance(typeof(HashSet<>).MakeGenericType(prop.PropertyType.GetGenericArguments()), new[] { newValue });
								}

								newList.ExceptWith((dynamic)oldValue);
								if (newList.Count > 0)
								{
									SetValue(prop, diff, prop.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>) ? ToDictionary(prop.PropertyType, (IEnumerable)newList) : Enumerable.ToList(newList));
									hasDiff = true;
								}

								continue;
							}
							SetValue(prop, diff, newValue);
							hasDiff = true;
							continue;
						}
					}
					if (compareAttribute != null)
					{
						// Recurses using the old value's runtime type. A null result means the
						// nested object is unchanged, and the property stays empty.
						var outPut = CreateDiff(oldValue, newValue, oldValue != null ? oldValue.GetType() : newValue != null ? newValue.GetType() : typeof(object));
						if (outPut != null)
						{
							SetValue(prop, diff, outPut);
							hasDiff = true;
							continue;
						}
					}
					else
					{
						var c = !Object.Equals(oldValue, newValue);
						if (c == true)
						{
							SetValue(prop, diff, newValue);
							hasDiff = true;
							continue;
						}
					}

				}
			}
			// Null signals that nothing changed, which the recursive call above relies on.
			if (hasDiff == true)
			{
				return diff;
			}
			return null;
		}


	}
}
