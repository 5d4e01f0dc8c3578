/*
 * Data item subtype that keeps category, key and value exactly as DataItemBase stores them.
 */
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model
{
	public class BoolItem : DataItemBase
	{
		public BoolItem(string category, string key, object value)
			: base(category, key, value)
		{
		}
	}
}
