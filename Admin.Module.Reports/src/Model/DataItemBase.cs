/*
 * Abstract base for a report entry's category, key and value; Key and Value stay settable, while
 * Category is fixed once the constructor assigns it.
 */
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model
{
	public abstract class DataItemBase
	{
		public string Key { get; set; }

		public object Value { get; set; }

		public string Category { get; }

		public DataItemBase(string category, string key, object value)
		{
			Key = key;
			Value = value;
			Category = category;
		}
	}
}
