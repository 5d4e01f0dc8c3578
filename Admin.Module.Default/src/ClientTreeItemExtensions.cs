/*
 * Gives client tree items a DisplayNameOrAlias extension that returns whatever the shared
 * display-name converter produces for that item.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	internal static class ClientTreeItemExtensions
	{
		internal static string DisplayNameOrAlias(this ClientTreeItem clientTreeItem)
		{
			return ClientTreeItemToDisplayNameConverter.Convert(clientTreeItem);
		}
	}
}
