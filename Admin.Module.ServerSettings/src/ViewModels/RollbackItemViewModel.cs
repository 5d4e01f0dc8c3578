/*
 * Wraps a rollback item and exposes its version entries as a bindable collection of
 * RollbackVersionItemViewModel. The collection is built on first read, and each entry gets a
 * server alias resolved through the admin settings. Every later change to the collection rewrites
 * the model's Items list in the collection's current order. The scalar properties write straight
 * through to the item and notify on change.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using System;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class RollbackItemViewModel : ViewModelBase
    {
        private readonly IAdminSettings _adminSettings;

        public RollbackItem Item { get; private set; }

        public RollbackItemViewModel(RollbackItem item, IAdminSettings adminSettings)
        {
            _adminSettings = adminSettings;
            Item = item;
        }

        ObservableCollectionEx<RollbackVersionItemViewModel> _signatureItems;
        public ObservableCollectionEx<RollbackVersionItemViewModel> SignatureItems
        {
            get
            {
                if (_signatureItems == null)
                {
                    // Null until first read; built once and cached.
                    _signatureItems = new ObservableCollectionEx<RollbackVersionItemViewModel>();

                    _signatureItems.AddRange(Item.Items.Select(item =>
                    {
                        return new RollbackVersionItemViewModel(item)
                        {
                            Alias = _adminSettings.GetServerAlias(item.ServerName)
                        };
                    }));

                    // Subscribed after AddRange, so the initial fill does not rewrite Item.Items.
                    _signatureItems.CollectionChanged += (a, b) =>
                    {
                        // Assigns a fresh list built from the wrapped items, so adds, removes and
                        // moves reach the model. Edits to an entry's fields go straight to the
                        // shared model object instead.
                        Item.Items = _signatureItems.Select(item => item.Item).ToList();
                    };
                }
                return _signatureItems;
            }
        }

        public DateTime? BlockUpdateDate
        {
            get
            {
                return Item.BlockUpdateDate;
            }
            set
            {
                if (Item.BlockUpdateDate != value)
                {
                    Item.BlockUpdateDate = value;
                    NotifyPropertyChanged("BlockUpdateDate");
                }
            }
        }

        public bool? BlockUpdateEnabled
        {
            get
            {
                return Item.BlockUpdateEnabled;
            }
            set
            {
                if (Item.BlockUpdateEnabled != value)
                {
                    Item.BlockUpdateEnabled = value;
                    NotifyPropertyChanged("BlockUpdateEnabled");
                }
            }
        }

        public UpdateType EngineType
        {
            get
            {
                return Item.EngineType;
            }
            set
            {
                if (Item.EngineType != value)
                {
                    Item.EngineType = value;
                    NotifyPropertyChanged("EngineType");
                }
            }
        }        
    }
}
