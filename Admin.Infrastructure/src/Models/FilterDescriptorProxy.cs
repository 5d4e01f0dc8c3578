using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// A saved field filter: the operator as a number, and its value either as a date or as text.
    /// </summary>
    public sealed class FilterDescriptorProxy : IDeepCloneable<FilterDescriptorProxy>
    {
        public int Operator { get; set; }

        public DateTime? ValueDate { get; set; }

        public string ValueString { get; set; }

        public bool IsCaseSensitive { get; set; }

        public override bool Equals(object obj)
        {
            return obj is FilterDescriptorProxy f && Operator == f.Operator && ValueDate == f.ValueDate
                   && ValueString == f.ValueString && IsCaseSensitive == f.IsCaseSensitive;
        }

        public override int GetHashCode()
        {
            return Operator;
        }

        public FilterDescriptorProxy DeepClone()
        {
            return (FilterDescriptorProxy)MemberwiseClone();
        }
    }
}
