using Dalnolio.AntiVirus.Business.Admin.Database.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Utilities;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
	/// <summary>
	/// Contains extension methods for reading fields of result arrays.
	/// </summary>
	internal static class ServiceExtensions
	{
		#region private

		/// <summary>
		/// Returns defaultValue when data is null, index is null or at least data.Length, the
		/// element is null, parsing throws, or an enum value fails IsValid.
		/// </summary>
		static private object GetField(string[] data, int? index, object defaultValue, Type t)
		{
			// With a null index the lifted comparison is false, so nothing is read.
			if (data != null && index < data.Length && data[(int)index] != null)
			{
				/// array handling (used for binary files)
				if (t == typeof(byte[]))
				{
					// byte[] is checked before the Nullable unwrap and is parsed as
					// TypeCode.Object.
					return ValueConverter.ParseValue(TypeCode.Object, data[(int)index]);
				}

				/// handle Nullable<T>
				if (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
				{
					// Unwrap so that, for example, int? is parsed as Int32; the boxed Int32 still
					// unboxes to int?.
					t = Nullable.GetUnderlyingType(t);
				}

				try
				{
					/// handle base types
					if (!t.IsEnum)
					{
						return ValueConverter.ParseValue(Type.GetTypeCode(t), data[(int)index]);
					}

					/// handle enums
					if (!string.IsNullOrEmpty(data[(int)index]))
					{
						// Enum text is parsed as the underlying numeric type, so an int-backed
						// enum expects text such as "2". An empty string falls through to the
						// default.
						var temp = ValueConverter.ParseValue(Type.GetTypeCode(Enum.GetUnderlyingType(t)), data[(int)index]);
						if (EnumExtensions.IsValid(t, temp))
						{
							return Enum.ToObject(t, temp);
						}
					}
				}
				catch
				{
				}
			}

			return defaultValue;
		}
		#endregion
		#region public

		/// <summary>
		/// Gets a field from a resulting string array.
		/// </summary>
		/// <typeparam name="T">Requested field type.</typeparam>
		/// <param name="data">Resulting string array including the requested field.</param>
		/// <param name="index">Index of requested field (zero based); NULL for no value available.</param>
		/// <param name="defaultValue">Value returned when the field is not available.</param>
		/// <returns>Converted field value.</returns>
		static public T GetField<T>(this string[] data, int? index, T defaultValue)
		{

			return (T)GetField(data, index, defaultValue, typeof(T));
		}

		/// <summary>
		/// Gets a field from a resulting string array.
		/// </summary>
		/// <typeparam name="T">Requested field type.</typeparam>
		/// <param name="data">Resulting string array including the requested field.</param>
		/// <param name="index">Index of requested field (zero based); NULL for no value available.</param>
		/// <returns>Converted field value.</returns>
		static public T GetField<T>(this string[] data, int? index)
		{
			// default(T) is null for reference and nullable types, and zero for numeric types and
			// enums.
			return (T)GetField(data, index, default(T), typeof(T));
		}
		#endregion
	}
}
