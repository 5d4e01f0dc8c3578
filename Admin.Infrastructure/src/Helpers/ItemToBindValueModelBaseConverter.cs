/*
 * Turns arbitrary objects into bind-value models by reflection. The public properties of the first
 * item define one untyped BindValue per property name. Every item then gets a fresh model built
 * from that shared collection, with each property's value copied in. Convert wraps a single item
 * in a one-element array and returns the first result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Converts any object to a <see cref="IBindValueModelBase"/>.
    /// </summary>
    public class ItemToBindValueModelBaseConverter
    {
        /// <summary>
        /// Converts a IList object to a <see cref="List{IBindValueModelBase}"/>. Public properties will be copied too.
        /// </summary>
        /// <param name="items">The items to convert.</param>
        /// <returns>the new item as <see cref="List{IBindValueModelBase}"/></returns>
        public static List<IBindValueModelBase> ConvertAll<T>(IEnumerable<T> items)
        {
            var bindValue = new BindValueCollection();
            // An empty sequence returns an empty list before any item is inspected. items is
            // enumerated several times (Any, First, foreach), so a lazily built sequence is
            // evaluated again each time.
            if (!items.Any()) return new List<IBindValueModelBase>();

            var firstItem = items.First();
            // The property set comes from the runtime type of the first item, not from T. With
            // items of mixed types, only the first item's properties become bind values.
            PropertyInfo[] properties = firstItem.GetType().GetProperties();

            foreach (var item in properties)
                bindValue.Add(new BindValue<object>(item.Name));

            var allItems = new List<IBindValueModelBase>();

            foreach (var item in items)
            {
                // Every item gets its own model built from the same bind-value collection, so all
                // models share one set of names.
                IBindValueModel convertedItem = BindValueBuilder.Create(bindValue);
                foreach (var property in properties)
                {
                    // Properties whose declaring type the current item is not an instance of are
                    // skipped. This keeps GetValue from being called on a mismatched target when a
                    // later item differs in type from the first.
                    if (property.DeclaringType.IsInstanceOfType(item))
                        convertedItem.Set(property.Name, property.GetValue(item, null));
                }
                allItems.Add(convertedItem);
            }

            return allItems;
        }

        /// <summary>
        /// Converts any item to a<see cref="IBindValueModelBase"/>.
        /// </summary>
        /// <param name="item">The item to convert.</param>
        /// <returns>The new item as <see cref="IBindValueModelBase"/></returns>
        public static IBindValueModelBase Convert<T>(T item)
        {
            // The single item goes through the same path as a one-element list, so its result
            // matches what ConvertAll would give for it.
            return ConvertAll(new T[] {item}).First();
        }
    }
}
