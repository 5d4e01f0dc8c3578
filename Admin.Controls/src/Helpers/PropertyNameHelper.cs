using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Provides static methodes to handle property names.
	/// </summary>
	public static class PropertyNameHelper
	{
		/// <summary>
		/// Gets the property name of a lambda expression.
		/// </summary>
		/// <typeparam name="TSource">The type of the source.</typeparam>
		/// <param name="propertyLambda">A lambda expression.</param>
		/// <returns>The property name of a lambda expression.</returns>
		public static string GetPropertyName<TSource>(Expression<Func<TSource, object>> propertyLambda)
		{
			Type type = typeof(TSource);

			MemberExpression member = null;
			// A property of value type is boxed to object, so its access arrives wrapped in a
			// Convert UnaryExpression.
			if (propertyLambda.Body is MemberExpression)
				member = (MemberExpression)propertyLambda.Body;
			// If the operand is not a member access, this cast throws InvalidCastException, not
			// the ArgumentException below.
			if (propertyLambda.Body is UnaryExpression)
				member = (MemberExpression)((UnaryExpression)propertyLambda.Body).Operand;

			if (member == null)
				throw new ArgumentException($"Expression '{propertyLambda.ToString()}' does not refer to a property");

			PropertyInfo propInfo = member.Member as PropertyInfo;
			if (propInfo == null)
				throw new ArgumentException($"Expression '{propertyLambda.ToString()}' refers to a field, not a property.");

			// Passes when the property is reflected from TSource or from a base class of it.
			if (type != propInfo.ReflectedType && !type.IsSubclassOf(propInfo.ReflectedType))
				throw new ArgumentException($"Expresion '{propertyLambda.ToString()}' refers to a property that is not from type {type}.");

			return propInfo.Name;
		}
	}
}
