#region

using System;
using System.ComponentModel.Composition;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Home.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Common;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Interfaces;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiServices;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Views.Windows;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Capabilities;
using CommonServerSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.CommonServerSettings;
using JobHistory = Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels.JobHistory;

#endregion

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    [Export(typeof(IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    // ReSharper disable once PartialTypeWithSinglePart
    public partial class DefaultViewModel : Infrastructure.ViewModels.ViewModel, IDefaultViewModel, IAttachable, IDisposable
    {
    }
}
