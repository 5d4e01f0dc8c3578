/*
 * Adapts a ClientDetailsData for binding. The netgroup and hardware items are exposed as they are,
 * while the client item is wrapped in a new ClientItemViewModel.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;

public class ClientDetailsDataViewModel : ViewModelBase
{
    public ClientItemViewModel ClientViewItem { get; set; }

    public HardwareInventoryItem HardwareInfo { get; set; }

    public NetgroupItem NetgroupItem { get; set; }

    public ClientDetailsDataViewModel(ClientDetailsData item)
    {
        // These objects are shared with the loaded data rather than wrapped, so edits such as a
        // changed comment land on the loaded NetgroupItem itself.
        NetgroupItem = item.NetgroupItem;
        HardwareInfo = item.HardwareInfo;
        ClientViewItem = new ClientItemViewModel(item.ClientViewItem);
    }
}
