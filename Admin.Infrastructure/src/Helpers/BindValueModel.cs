/*
 * Adds validation and IDataErrorInfo to BindValueModelBase. Every Set checks the new value against
 * its IBindValue and stores that IBindValue's Error text on the value, or clears it. Validate
 * re-checks the names it is given, and Error and the indexer report the stored texts.
 */
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    public class BindValueModel: BindValueModelBase, IBindValueModel
    {
        public BindValueModel (BindValueCollection values)
            : base(values)
        {
        }

        protected override void OnSetParam (Param p)
        {
            // The key must name an item of the collection; otherwise attr is null and the next
            // line throws.
            var attr = _bindValues.Find(v => v.Name == p.Key);
            p.Error = attr.IsValid(p.Value) ? null : attr.Error;
        }

        public bool Validate (params string[] propertyName)
        {
            // A name that was never set counts as an error even if its default would be valid.
            // With no names given, the result is true.
            var errorCount = 0;
            for (int i = 0; i < propertyName.Length; i++)
            {
                var columnName = propertyName[i];
                var bindValue = _bindValues.Find(v => v.Name == columnName);
                var val = _values.Find(v => v.Key == columnName);
                if (val != null)
                {
                    val.Error = bindValue.IsValid(val.Value) ? null : bindValue.Error;
                    if (!string.IsNullOrEmpty(val.Error))
                        errorCount++;
                }
                else
                    errorCount++;
                // Notifies for every checked name so that views query the indexer again.
                this.NotifyPropertyChanged(columnName);
            }

            return errorCount < 1;
        }

        #region IDataErrorInfo
        public string Error
        {
            get
            {
                // Joins each non-empty error with a line break, and returns null when there are
                // none.
                var error = new StringBuilder();
                for (int i = 0; i < _values.Length; i++)
                    if (!string.IsNullOrEmpty(_values[i].Error))
                        error.AppendLine(_values[i].Error);
                if (error.Length > 0)
                    return error.ToString();

                return null;
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Returns null both for a name never set and for a valid value.
                var val = _values.Find(v => v.Key == columnName);
                if (val != null && !string.IsNullOrEmpty(val.Error))
                    return val.Error;
                return null;
            }
        }
        #endregion
    }
}
