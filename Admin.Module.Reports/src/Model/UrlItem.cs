/*
 * Data item subtype that passes category, key and any value straight to DataItemBase.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model
{
	public class UrlItem : DataItemBase
	{
		public UrlItem(string category, string key, object value)
			: base(category, key, value)
		{
		}
	}
}
