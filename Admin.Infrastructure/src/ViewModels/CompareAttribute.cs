/*
 * Validation attribute for properties that passes only when the validated value equals OtherValue
 * according to object.Equals.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CompareAttribute : ValidationAttribute
    {
        public string OtherProperty { get; private set; }
        public object OtherValue { get; set; }

        public CompareAttribute(string otherProperty)
        {
            // Rejects a null or empty name with ArgumentNullException, even though an empty string
            // is not null.
            if (string.IsNullOrEmpty(otherProperty))
            {
                throw new ArgumentNullException("otherProperty");
            }

            OtherProperty = otherProperty;
        }

        public override bool IsValid(object value)
        {
            // Two nulls count as equal, so a null value passes while OtherValue is unset; a boxed
            // int 5 matches 5 but not 5L, because the types differ.
            return object.Equals(value, OtherValue);
        }
    }
}
