/*
 * Tree node that wraps one AdGroupItem and can sit under a parent node of the same type.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
  public sealed class AdItemViewModel : TreeViewItemViewModel
  {
    public AdGroupItem Item { get; }

    public AdItemViewModel(AdItemViewModel parent, AdGroupItem item) : base(parent)
    {
      Item = item;
    }
  }
}
