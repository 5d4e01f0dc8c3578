/*
 * Holds named values for a BindValueCollection. _values keeps only keys that have been set, and
 * reading any other key falls back to its IBindValue's DefaultValue. Set stores a value only when
 * it is new or differs, then calls OnSetParam, which BindValueModel overrides to validate, and
 * then raises PropertyChanged. Comparison, diff, clone and copy all walk the collection's
 * IBindValue names through Get and Set, so they see defaults too and notify like any Set.
 */
using System;
using System.ComponentModel;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    public class BindValueModelBase: IBindValueModelBase
    {
        protected sealed class Param
        {
            public string Key;
            public object Value;
            public string Error;
        }

        protected readonly BindValueCollection _bindValues;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool HasValues
        {
            get
            {
	            // True as soon as any key was set, even to its default value.
	            return _values.Length != 0;
            }
        }

        /// <summary>
        /// Grows by one entry per new key, in the order the keys were first set.
        /// </summary>
        protected Param[] _values = new Param[0];

        public BindValueModelBase (BindValueCollection values)
        {
            _bindValues = values;
        }

        public object Get (string key)
        {
            var val = _values.Find(v => v.Key == key);
            if (val != null)
                return val.Value;

            // The key must name an item of the collection; otherwise Find yields null and this
            // line throws.
            return _bindValues.Find(v => v.Name == key).DefaultValue;
        }

        public T GetValue<T> (string key)
        {
            // A null value cast to a value type T throws.
            return (T)Get(key);
        }

        public object Get(Enum key)
        {
            // The enum member's name is used as the key, so member names must match IBindValue
            // names.
            return Get(key.ToString());
        }

        public T GetValue<T>(Enum key)
        {
            return GetValue<T>(key.ToString());
        }

        public void Set (string key, object value)
        {
            var val = _values.Find(v => v.Key == key);
            // The static Equals handles null on either side, and a key seen for the first time is
            // stored even when its value equals the default.
            if (val == null || !Equals(val.Value,value))
            {
                if (val == null)
                {
                    val = new Param() { Key = key, Value = value };
                    Array.Resize(ref _values, _values.Length + 1);
                    _values[_values.Length - 1] = val;
                }
                else
                    val.Value = value;
                // Validation runs before the notification, so handlers already see the new error.
                this.OnSetParam(val);
                this.NotifyPropertyChanged(key);
            }
        }

        public void Set (Enum key, object value)
        {
            Set(key.ToString(), value);
        }

        protected virtual void OnSetParam (Param p)
        {
        }

        protected void NotifyPropertyChanged (string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public IBindValueModelBase GetDiff(IBindValueModelBase model)
        {
            // Holds only the names whose values differ, each set to the other model's value; if
            // nothing differs, its HasValues is false. Example: this A=1, B=2 and the other A=1,
            // B=3 give a result holding only B=3.
            IBindValueModelBase resultModel = BindValueBuilder.CreateBase(_bindValues);

            for (int i = 0; i < _bindValues.Count; i++)
            {
                var bindValue = _bindValues[i];
                
                if (!Equals(this.Get(bindValue.Name), model.Get(bindValue.Name)))
                    resultModel.Set(bindValue.Name, model.Get(bindValue.Name));
            }
            return resultModel;
        }

        public bool IsDiff(IBindValueModelBase model)
        {
            for (int i = 0; i < _bindValues.Count; i++)
            {
                var bindValue = _bindValues[i];

                // Stops at the first name whose values differ.
                if (!Equals(Get(bindValue.Name), model.Get(bindValue.Name)))
                    return true;
            }
            return false;
        }

        public virtual IBindValueModelBase Clone()
        {
            // Every name is set explicitly, so the clone's HasValues is true for any non-empty
            // collection. It is always a BindValueModelBase proxy, even when this is a
            // BindValueModel.
            var model = BindValueBuilder.CreateBase(_bindValues);
            for (int i = 0; i < _bindValues.Count; i++)
            {
                var attr = _bindValues[i];
                model.Set(attr.Name, Get(attr.Name));
            }
            return model;
        }

        public void Set(IBindValueModelBase model)
        {
            for (int i = 0; i < _bindValues.Count; i++)
            {
                var bindValue = _bindValues[i];
                // Goes through Set, so only names whose values change raise PropertyChanged.
                Set(bindValue.Name, model.Get(bindValue.Name));
            }
        }
    }
}
