/*
 * Contracts for models that keep values by name. The base reads, sets, compares, diffs and clones
 * them and raises change notifications; the derived one adds validation by name and IDataErrorInfo
 * errors.
 */
using System.ComponentModel;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    public interface IBindValueModelBase: INotifyPropertyChanged
    {
        object Get(string key);
        T GetValue<T>(string key);

        object Get(Enum key);
        T GetValue<T>(Enum key);

        void Set(string key, object value);
        void Set(Enum key, object value);

        IBindValueModelBase GetDiff(IBindValueModelBase model);
        bool IsDiff(IBindValueModelBase model);

        bool HasValues { get; }

        IBindValueModelBase Clone();
        void Set(IBindValueModelBase model);
    }

    public interface IBindValueModel : IBindValueModelBase, INotifyPropertyChanged, IDataErrorInfo
    {
        bool Validate(params string[] propertyName);
    }
}
