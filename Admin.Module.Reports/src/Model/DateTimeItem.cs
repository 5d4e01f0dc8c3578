/*
 * Date item whose Value hides the base property and returns the stored DateTime formatted for the
 * current UI culture.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model
{
	public class DateTimeItem : DataItemBase
	{
		private DateTime _dateTime;

		/// <summary>
		/// Applies only through a DateTimeItem reference; through DataItemBase, Value still yields
		/// the boxed DateTime.
		/// </summary>
		public new string Value => _dateTime.ToString(System.Globalization.CultureInfo.CurrentUICulture);

		public DateTimeItem(string category, string key, DateTime value)
			: base(category, key, value)
		{
			_dateTime = value;
		}
	}
}
