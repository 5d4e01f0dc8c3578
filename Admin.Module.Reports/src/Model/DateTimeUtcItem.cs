/*
 * Data item subtype that keeps category, key and value unchanged in DataItemBase.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model
{
	public class DateTimeUtcItem : DataItemBase
	{
		public DateTimeUtcItem(string category, string key, object value)
			: base(category, key, value)
		{
		}
	}
}
