/*
 * Describes one bindable value: its name, type and default, a validity check, and the error text
 * it reports.
 */
using System.ComponentModel;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    public interface IBindValue
    {
        string Name { get; }
        object DefaultValue { get; }
        Type ValueType { get; }

        bool IsValid(object value);
        string Error { get; }
    }
}
