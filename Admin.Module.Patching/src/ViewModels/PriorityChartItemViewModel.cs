/*
 * Wraps one chart entry holding a priority, a blacklist flag and a count, passing these through
 * with change notification and building display texts from them. Description is the priority text,
 * joined with a blacklist marker when the entry is flagged. ToolTip appends the count and a
 * localized word to Description.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    public class PriorityChartItemViewModel : ViewModel
    {
        private PriorityChartItem _item;

        public PriorityChartItemViewModel(PriorityChartItem item)
        {
            _item = item;
        }

        /// <summary>
        /// Setters here announce only their own name; Description and ToolTip are recomputed from
        /// the item on each read.
        /// </summary>
        public int Count
        {
            get
            {
                return _item.Count;
            }
            set
            {
                if (value != _item.Count)
                {
                    _item.Count = value;
                    NotifyPropertyChanged(nameof(Count));
                }
            }
        }

        public bool Blacklisted
        {
            get
            {
                return _item.Blacklisted;
            }
            set
            {
                if (value != _item.Blacklisted)
                {
                    _item.Blacklisted = value;
                    NotifyPropertyChanged(nameof(Blacklisted));
                }
            }
        }

        public TabPpxpls.Criticality Priority
        {
            get
            {
                return _item.Priority;
            }
            set
            {
                if (value != _item.Priority)
                {
                    _item.Priority = value;
                    NotifyPropertyChanged(nameof(Priority));
                }
            }
        }

        /// <summary>
        /// Without the blacklist flag this is just the converted priority text. With the flag it is
        /// the priority text and the localized blacklist text joined by a slash.
        /// </summary>
        public string Description
        {
            get
            {
                return _item.Blacklisted ?
                    string.Format("{0}/{1}", PriorityToStringConverter.Convert(_item.Priority), ResHelper<Controls.Resources.Res>.Get("Common.IsBlacklisted")) : PriorityToStringConverter.Convert(_item.Priority);
            }
        }

        public string ToolTip
        {
            get
            {
                // Formats as description, colon, count, then the localized entries word; with
                // Count 3 the middle part is the number 3. It reads Description, so it follows the
                // same blacklist rule.
                return string.Format("{0}: {1} {2}", Description, Count, ResHelper<Patching.Resources.Res>.Get("PatchesView.Entries"));
            }
        }
    }
}
