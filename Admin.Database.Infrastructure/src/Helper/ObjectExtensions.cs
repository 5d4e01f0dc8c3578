namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    public static class ObjectExtensions
    {
        /// <summary>
        /// Order-sensitive hash: h = 33*h ^ field hash, wrapping on overflow. Null fields are
        /// skipped and list elements are hashed one by one. Example: fields 2 and 3 give 2, then
        /// 66^3 = 65.
        /// </summary>
        public static int CalcHash(this object obj, params object[] fields)
        {
            // If you try to compend GetHashCode methods with a single hash calculation method which gets params via GetHashCode(fieldA, fieldB), this builds
            // null references and leads to unstable build results.
            var hash = 0;

            for (var i = 0; i < fields.Length; i++)
            {
                // IList scheint alle Listen-Typen abzudecken
                if (fields[i] is IList collection)
                {
                    for (var k = 0; k < collection.Count; k++)
                    {
                        hash = (33 * hash) ^ collection[k].GetHashCode();
                    }
                }
                else if (fields[i] != null)
                {
                    hash = (33 * hash) ^ fields[i].GetHashCode();
                }
            }

            return hash;
        }

        /// <summary>
        /// Takes settings, values will be copied to a cleaned instance of the same object.
        /// </summary>
        /// <typeparam name="T">Type of the cloned instance.</typeparam>
        /// <param name="obj">Instance of the cloned instance.</param>
        public static T CloneValueTypes<T>(this T obj) where T : class, new()
        {
            // Shallow copy of value-type and string properties that have a public getter and
            // setter. Properties marked XmlIgnore or IgnoreDataMember are skipped. Other
            // properties keep what new T() gave them.
            var ret = new T();

            foreach (var prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetGetMethod().IsPublic)
                .Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string))
                .Where(p => !p.GetCustomAttributes(false).Any(item => item is XmlIgnoreAttribute || item is IgnoreDataMemberAttribute)))
            {
                var value = prop.GetValue(obj, null);
                var defaults = prop.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                // Only string or Nullable properties can be null here. For them, a DefaultValue
                // attribute replaces the null.
                if (defaults.Length > 0 && value == null)
                {
                    prop.SetValue(ret, (defaults[0] as DefaultValueAttribute)?.Value, null);
                }
                else
                {
                    prop.SetValue(ret, value, null);
                }
            }

            return ret;
        }

        /// <summary>
        /// defaultValue is used only when obj is null. A null from ToString passes through.
        /// </summary>
        public static string ToString<T>(this T obj, string defaultValue)
        {
            if (obj == null)
            {
                return defaultValue;
            }

            return obj.ToString();
        }
    }
}
