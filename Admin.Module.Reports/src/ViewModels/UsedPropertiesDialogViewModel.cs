using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// NonShared gives every import its own instance, and therefore its own view, so two open
    /// dialogs never share state.
    /// </summary>
    [Export(typeof(IUsedPropertiesDialogViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class UsedPropertiesDialogViewModel : ViewModel, IUsedPropertiesDialogViewModel
    {
        private ApplicationExtendedData _applicationItem;

        #region IDialogViewModel

        public Control View
        {
            get;
            private set;
        }

        public UsedPropertiesDialogViewModel()
        {
            View = new UsedPropertiesDialog() { DataContext = this };
        }

        #endregion

        #region NotifyingProperties

        public ApplicationExtendedData ApplicationItem
        {
            get
            {
                return _applicationItem;
            }
            set
            {
                if (_applicationItem != value)
                {
                    _applicationItem = value;

                    // Assigning null leaves UsedFields at its previous value and only raises the
                    // ApplicationItem notification.
                    if (_applicationItem != null)
                    {
                        // Flags accumulate from None. For example, an item with only Checksum and
                        // Vendor filled yields Checksum | Vendor, and an item with every field
                        // empty yields None, replacing the default.
                        UsedFields usedFields = UsedFields.None;

                        if (!string.IsNullOrEmpty(_applicationItem.Checksum))
                        {
                            usedFields |= UsedFields.Checksum;
                        }

                        if (!string.IsNullOrEmpty(_applicationItem.Copyright))
                        {
                            usedFields |= UsedFields.Copyright;
                        }

                        if (!string.IsNullOrEmpty(_applicationItem.FileName))
                        {
                            usedFields |= UsedFields.FileName;
                        }

                        if (!string.IsNullOrEmpty(_applicationItem.ProductName))
                        {
                            usedFields |= UsedFields.ProductName;
                        }

                        if (!string.IsNullOrEmpty(_applicationItem.Vendor))
                        {
                            usedFields |= UsedFields.Vendor;
                        }

                        UsedFields = usedFields;
                    }

                    NotifyPropertyChanged("ApplicationItem");
                }
            }
        }

        public UsedFields UsedFields
        {
            get
            {
                // The stored value falls back to FileName | ProductName until UsedFields is first
                // set.
                return GetValue("UsedFields", UsedFields.FileName | UsedFields.ProductName);
            }
            set
            {
                SetValue("UsedFields", value);
            }
        }

        #endregion
    }
}
