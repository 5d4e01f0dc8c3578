/*
 * Data item that accepts only a string value and stores it in DataItemBase.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model
{
	public class TextItem : DataItemBase
	{
		public TextItem(string category, string key, string value)
			: base(category, key, value)
		{
		}
	}
}
