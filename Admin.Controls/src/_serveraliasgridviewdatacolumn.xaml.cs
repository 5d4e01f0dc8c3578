/*
 * A grid column with a localized "Alias" header that shows only for a master admin. For anyone
 * else, the constructor hides the column and sets the header menu's locked property so it stays
 * hidden.
 */
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    ///     Interaction logic for ServerAliasGridViewDataColumn.xaml
    /// </summary>
    public sealed partial class ServerAliasGridViewDataColumn
    {
        public ServerAliasGridViewDataColumn()
        {
            InitializeComponent();

            Header = ResHelper<Res>.Get("Common.Alias");

            // Read once here, so a later change to the setting does not update an existing column.
            var isMasterAdmin = CompositionResolver.Instance
                .Resolve<IAdminSettings>()
                .IsMasterAdmin;

            IsVisible = isMasterAdmin;
            SetValue(GridViewHeaderMenu.IsLockedProperty, !isMasterAdmin);
        }
    }
}
