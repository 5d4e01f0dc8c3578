using System;
using System.ComponentModel;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// A <see cref="System.Collections.Generic.KeyValuePair{TKey,TValue}"/> that can be observed for changes.
    /// </summary>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    public sealed class ObservableKeyValuePair<TKey, TValue> : INotifyPropertyChanged
    {
        /// <summary>
        /// Key is fixed at construction; only Value changes and raises notifications.
        /// </summary>
        private readonly TKey _key;
        private TValue _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableKeyValuePair{TKey,TValue}"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public ObservableKeyValuePair(TKey key)
        {
            _key = key;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public TKey Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public TValue Value
        {
            get { return _value; }
            set
            {
                // Object.Equals copes with a null current or new value. An equal assignment raises
                // no event, including setting default(TValue) on a fresh instance.
                if (Object.Equals(_value, value))
                    return;

                _value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append('[');

            // A null key or value is written as nothing, e.g. key 5 with a null value gives "[5,
            // ]".
            if (Key is ValueType || Key != null)
                builder.Append(Key);

            builder.Append(", ");

            if (Value is ValueType || Value != null)
                builder.Append(Value);

            builder.Append(']');

            return builder.ToString();
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps the null check valid if the last subscriber detaches
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
