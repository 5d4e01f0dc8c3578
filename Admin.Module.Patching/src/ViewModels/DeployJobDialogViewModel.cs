using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// Edits the name and schedule of a deploy job; the caller reads them back when the dialog is
    /// committed.
    /// </summary>
    [Export(typeof(IDeployJobDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeployJobDialogViewModel : ViewModel, IDeployJobDialogViewModel
    {
        /// <summary>
        /// Each option once, although the enum gives some of them several names.
        /// </summary>
        public IEnumerable<TabPpxdeployjobconfig.Option> Options { get; } =
            Enum.GetValues(typeof(TabPpxdeployjobconfig.Option)).Cast<TabPpxdeployjobconfig.Option>().Distinct().ToList();

        public string Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public TabPpxdeployjobconfig.Option Option
        {
            get { return GetValue<TabPpxdeployjobconfig.Option>(); }
            set { SetValue(value); }
        }

        public int OptionMinutes
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        public DateTime SelectedDateTime
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }

        public IDsParam SelectedNetgroupIds { get; private set; }

        /// <summary>
        /// The fields can be edited only in write mode and when the dialog is not read-only.
        /// </summary>
        public bool IsEnabled
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// The deploy flags and the patches stay with the caller, which puts them into the job
        /// itself.
        /// </summary>
        public void Init(string name, bool isReadOnly, TabPpxdeployjobconfig.Option option, int optionMinutes, string deployFlags, DateTime dateTime, bool isWriteMode, IDsParam netgroupIds, IEnumerable<IDParam> patchIds = null)
        {
            Name = name;
            Option = option;
            OptionMinutes = optionMinutes;
            SelectedDateTime = dateTime;
            SelectedNetgroupIds = netgroupIds;
            IsEnabled = !isReadOnly && isWriteMode;
        }

        /// <summary>
        /// A job needs a name.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Name);
        }
    }
}
