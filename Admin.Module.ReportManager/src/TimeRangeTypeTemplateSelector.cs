/*
 * Picks a data template for a time range type value: Absolute and Relative each get their own
 * template, and anything else gets the empty one.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager
{
    public class TimeRangeTypeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RelativeTemplate { get; set; }

        public DataTemplate AbsoluteTemplate { get; set; }

        public DataTemplate EmptyTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is TimeRangeType)
            {
                switch ((TimeRangeType)item)
                {
                    case TimeRangeType.Absolute:
                        return AbsoluteTemplate;
                    case TimeRangeType.Relative:
                        return RelativeTemplate;
                }
            }

            // Reached for null items, items that are not TimeRangeType, and enum values other than
            // Absolute or Relative; returns null if EmptyTemplate was never set.
            return EmptyTemplate;
        }
    }
}
