/*
 * Describes one named, typed value: its name, its element type, a default, and an optional
 * validation predicate with the error text that goes with it. IsValid casts an untyped value to T
 * and applies the predicate, and a missing predicate counts as valid. There are three
 * constructors: name only (the default is default(T)), name with an explicit default, and name
 * with predicate and error, which chains to the name-only one.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Specifies a new bind value of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">A value type.</typeparam>
    public sealed class BindValue<T> : IBindValue
    {
        /// <summary>
        /// Gets the validate delegate for this bind value.
        /// </summary>
        public Predicate<T> Validate;
        /// <summary>
        /// Gets the name of the bind value.
        /// </summary>
        public String Name { get; private set; }
        /// <summary>
        /// Gets the default value of the bind value.
        /// </summary>
        public Object DefaultValue { get; private set; }
        /// <summary>
        /// Gets the error message of the bind value.
        /// </summary>
        public String Error { get; private set; }
        /// <summary>
        /// Gets the value type of the bind value.
        /// </summary>
        public Type ValueType => typeof(T);
        /// <summary>
        /// Validates a bind value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>True, if the bind value is valid; otherwise, false.</returns>
        public Boolean IsValid(Object value)
        {
            // With no predicate every value passes, null included. The cast throws
            // InvalidCastException when value is not a T, and for a value-type T a null value also
            // throws.
            return Validate == null || Validate((T)value);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BindValue{T}"/> class.
        /// </summary>
        /// <param name="name">The name of the bind value.</param>
        public BindValue(String name)
        {
            // DefaultValue is typed as Object, so for a value type T the default is boxed, for
            // example 0 for Int32. For a reference type it is null.
            Name = name; DefaultValue = default(T);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BindValue{T}"/> class.
        /// </summary>
        /// <param name="name">The name of the bind value.</param>
        /// <param name="defaultValue">The default value of the bind value.</param>
        public BindValue(String name, T defaultValue)
        {
            Name = name; DefaultValue = defaultValue;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BindValue{T}"/> class.
        /// </summary>
        /// <param name="name">The name of the bind value.</param>
        /// <param name="validate">The validate delegate of the bind value.</param>
        /// <param name="error">The error message of the bind value.</param>
        public BindValue(String name, Predicate<T> validate, String error) : this(name)
        {
            // The default value stays default(T) because this constructor chains to the name-only
            // one, which sets it.
            Validate = validate; Error = error;
        }
    }
}
