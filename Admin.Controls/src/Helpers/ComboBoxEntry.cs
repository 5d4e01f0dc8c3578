namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// An item of a combo box: the value it stands for and the text it shows.
    /// </summary>
    public class ComboBoxEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxEntry"/> class with a text.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="text">The text shown.</param>
        public ComboBoxEntry(object value, string text)
        {
            Value = value;
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxEntry"/> class whose text is read
        /// from resources in the current locale.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="resourceKey">The resource key, e.g. "Common.cmbxItemWindows".</param>
        /// <param name="res">The resources the key is read from.</param>
        public ComboBoxEntry(object value, string resourceKey, IResHelper res)
            : this(value, res[resourceKey])
        {
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets the text shown.
        /// </summary>
        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
