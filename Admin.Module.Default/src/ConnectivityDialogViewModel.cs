/*
 * Drives a connectivity dialog that lists per-server endpoint results, grouped by server, and
 * refreshes them from the connectivity service. Init and the Refresh command lead to OnRefresh,
 * which requests results into HandleResult and then decides whether to schedule a retry. While any
 * entry is not Ok, a one-shot ten-second timer calls OnRefresh again, which re-arms it, so polling
 * repeats until every entry is Ok or the view unloads. Copy and expander commands maintain a copy
 * notice and the set of open categories.
 */
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Services;

using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	/// <summary>
	/// NonShared creation gives each import its own instance, and with it its own view and timer.
	/// </summary>
	[Export(typeof(IConnectivityDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ConnectivityDialogViewModel : ViewModel, IConnectivityDialogViewModel, IDialogViewModel
	{
		private readonly IConnectivityService _connectivityService;

		private DispatcherTimer _retryTimer;

		public ObservableCollection<ServerConnectivity> ServerConnectivity { get; } = new ObservableCollection<ServerConnectivity>();

		public ObservableCollection<string> OpenCategories { get; } = new ObservableCollection<string>();

		[ImportingConstructor]
		public ConnectivityDialogViewModel(IConnectivityService connectivityService)
		{
			_connectivityService = connectivityService;

#pragma warning disable S1199 // Nested code blocks should be used only for grouping statements that otherwise wouldn't be allowed.
			{
				this.RefreshCommand = new DelegateCommand(OnRefresh);
				this.CopyToClipboardCommand = new DelegateCommand(OnClickCopyToClipboard);
				this.ExpanderClickedCommand = new DelegateCommand(OnExpanderClicked);

				// 테이블뷰의 그룹 설정 응답
				CollectionViewSource.GetDefaultView(this.ServerConnectivity)
					.GroupDescriptions
					.Add(new PropertyGroupDescription { PropertyName = $"Server" });

				// The view is created once here with this model as its DataContext; unloading
				// stops any pending retry and loading re-runs the retry check.
				this.View = new ConnectivityDialog { DataContext = this };
				this.View.Unloaded += (_, __) => _retryTimer?.Stop();
				this.View.Loaded += (_, __) => CheckConnectivityRetry();
			}
#pragma warning restore S1199 // Nested code blocks should be used only for grouping statements that otherwise wouldn't be allowed.
		}

		public Control View { get; }

		public ICommand RefreshCommand { get; }

		public ICommand CopyToClipboardCommand { get; }

		public ICommand ExpanderClickedCommand { get; }

		public string DomainCopyInfo
		{
			get => GetValue<string>();
			set
			{
				// DomainCopied is derived from this value, so its change is raised here too.
				SetValue(value);
				NotifyPropertyChanged(nameof(DomainCopied));
			}
		}

		public void Init()
		{
			OnRefresh(null);
		}

		public bool DomainCopied
		{
			get { return !string.IsNullOrWhiteSpace(DomainCopyInfo); }
		}

		private void OnRefresh(object obj)
		{
			DomainCopyInfo = string.Empty;
			_connectivityService.CheckServerConnectivityStatus(this.HandleResult);
			CheckConnectivityRetry();
		}

		private void OnClickCopyToClipboard(object obj)
		{
			// Null parameters are ignored; otherwise the value goes to the clipboard as Unicode
			// text and the notice text is formatted with it.
			if (obj == null)
			{
				return; // do nothing
			}

			Clipboard.SetData(DataFormats.UnicodeText, obj);
			DomainCopyInfo = string.Format(CultureInfo.InvariantCulture, ResHelper<Res>.Get("ConnectivityDialog.DomainCopyInfoText"), obj);
		}

		private void OnExpanderClicked(object obj)
		{
			// Non-string parameters are ignored; a category name is toggled in or out of
			// OpenCategories.
			if (!(obj is string category))
			{
				return;
			}

			if (OpenCategories.Contains(category))
			{
				OpenCategories.Remove(category);
			}
			else
			{
				OpenCategories.Add(category);
			}
		}

		private void HandleResult(IEnumerable<Database.Infrastructure.Dashboard.ServerEndpointConnectivity> result)
		{
			var resultItems = new List<ServerConnectivity>();
			// A null result leaves the list empty, so the displayed entries are cleared rather
			// than kept.
			if (result != null)
			{
				resultItems = result.Select((endpoint) => new ServerConnectivity(endpoint)).ToList();
			}

			this.ServerConnectivity.ReplaceRange(resultItems);
		}

		private void CheckConnectivityRetry()
		{
			// Stopping the previous timer first keeps at most one retry pending. An empty list
			// counts as all Ok, so no retry is scheduled.
			_retryTimer?.Stop();

			if (this.ServerConnectivity.All((status) => status.ConnectivityStatus == Services.ServerConnectionState.Ok))
			{
				return;
			}

			var timer = new DispatcherTimer
			{
				Interval = TimeSpan.FromSeconds(10)
			};
			timer.Tick += (_, __) =>
			{
				// The timer stops itself before refreshing, so each tick fires once and OnRefresh
				// decides whether a new timer is needed.
				timer.Stop();
				OnRefresh(null);
			};
			_retryTimer = timer;
			timer.Start();
		}
	}
}
