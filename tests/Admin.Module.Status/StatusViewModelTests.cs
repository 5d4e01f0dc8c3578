/*
 * Drives StatusViewModel.Refresh against a fake admin service that answers at once with a fixed
 * client list. The fake makes the refresh complete synchronously, so each test can read the status
 * cards straight away. One server, "S1", is registered in the settings, and its capabilities
 * decide which cards appear. The tests check how the cards are built from client states, when no
 * request is made, and which expanded cards stay open across a refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Tests.Infrastructure;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Status
{
    public class StatusViewModelTests
    {
        /// <summary>
        /// Runs task sequences at once and answers every request with the given result.
        /// </summary>
        private sealed class FakeAdminService : IAdminServiceProvider
        {
            /// <summary>
            /// Handed to every request callback. It must be castable to the TResult the view model
            /// asks for, or the cast throws.
            /// </summary>
            public object Result;
            /// <summary>
            /// Counts requests made through the callback overload, so a test can prove that a
            /// refresh asked nothing.
            /// </summary>
            public int Requests;

            public Task InvokeAsync(IEnumerable<Task> tasks, Action action = null)
            {
                // Each task is waited on in turn before the completion action, so everything it
                // started has finished when InvokeAsync returns.
                foreach (var task in tasks)
                {
                    task.Wait();
                }
                action?.Invoke();
                return Task.FromResult(true);
            }

            public Task InvokeAsync<TInput, TResult>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, Action<TResult> action)
            {
                Requests++;
                // The begin, end and param arguments are ignored. Every request gets the same
                // result, synchronously and on the caller's thread.
                action((TResult)Result);
                return Task.FromResult(true);
            }

            /// <summary>
            /// All other overloads throw, so a refresh that takes any other path fails the test
            /// instead of silently doing nothing.
            /// </summary>
            public void Cancel(Guid taskId) => throw new NotSupportedException();
            public Task InvokeAsync(IEnumerable<Task> tasks, ref Guid taskId, Action action = null) => throw new NotSupportedException();
            public Task InvokeAsync<TInput, TResult>(Guid currentTaskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, ref Guid taskId, Action<TResult> action) => throw new NotSupportedException();
            public Task InvokeAsync<TInput, TResult>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, ref Guid taskId, Action<TResult> action) => throw new NotSupportedException();
            public Task InvokeAsync<TInput, TResult>(ref Guid taskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, Action<TResult> action) => throw new NotSupportedException();
            public Task InvokeAsync<TInput>(ref Guid taskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, Action action) => throw new NotSupportedException();
            public Task InvokeAsync<TInput>(Guid currentTaskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, ref Guid taskId, Action action) => throw new NotSupportedException();
            public Task InvokeAsync<TInput>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, ref Guid taskId, Action action) => throw new NotSupportedException();
            public Task InvokeAsync<TInput>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, Action action = null) => throw new NotSupportedException();
            public Task InvokeAsync<TResult>(Guid currentTaskId, Func<IAdminServiceAsync, Func<AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, ref Guid taskId, Action<TResult> action) => throw new NotSupportedException();
            public Task InvokeAsync<TResult>(Func<IAdminServiceAsync, Func<AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, ref Guid taskId, Action<TResult> action) => throw new NotSupportedException();
            public Task InvokeAsync<TResult>(Func<IAdminServiceAsync, Func<AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, Action<TResult> action) => throw new NotSupportedException();
            public Task InvokeAsync(Guid currentTaskId, Func<IAdminServiceAsync, Func<AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, ref Guid taskId, Action action) => throw new NotSupportedException();
            public Task InvokeAsync(Func<IAdminServiceAsync, Func<AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, ref Guid taskId, Action action) => throw new NotSupportedException();
            public Task InvokeAsync(Func<IAdminServiceAsync, Func<AsyncCallback, object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, Action action) => throw new NotSupportedException();
        }

        private readonly FakeAdminService _service = new FakeAdminService();
        /// <summary>
        /// Built with a null argument. The constructor fills in "S1" before the view model is
        /// created.
        /// </summary>
        private readonly AdminServiceSettings _serverSettings = new AdminServiceSettings(null);
        private readonly StatusViewModel _viewModel;

        public StatusViewModelTests()
        {
            // Each test can set capabilities on this entry before a refresh, which is how the
            // firewall test switches the card.
            _serverSettings.Server["S1"] = new CommonServerSettings();
            // The fake sync context is passed so the view model's UI updates can be handled inside
            // the test; the three null arguments are not needed here.
            _viewModel = new StatusViewModel(_service, null, _serverSettings, new FakeUISyncContext(), null, null);
            // Three states: PC1 is installed with outdated signatures, PC2 is not installed, and
            // PC3 is installed and up to date.
            _service.Result = new List<ClientStatusItem>
            {
                new ClientStatusItem { ServerName = "S1", MachineName = "PC1", NetgroupID = 1, ClientInstalled = true, SigsUpToDate = false },
                new ClientStatusItem { ServerName = "S1", MachineName = "PC2", NetgroupID = 2, ClientInstalled = false },
                new ClientStatusItem { ServerName = "S1", MachineName = "PC3", NetgroupID = 3, ClientInstalled = true, SigsUpToDate = true },
            };
        }

        private static List<ClientTreeItem> Machines(params TabNetgroup.NetgroupType[] types)
        {
            // IDs start at 1, and each machine is a tree node of the given type on "S1".
            return types.Select((t, i) => new ClientTreeItem { ID = i + 1, ServerName = "S1", Type = t }).ToList();
        }

        /// <summary>
        /// Returns null when no card of that type exists, which the firewall test relies on. It
        /// throws if two cards share a type.
        /// </summary>
        private ContentData Card(ContentDataType type) => _viewModel.StatusItems.SingleOrDefault(c => c.ContentDataType == type);

        [Fact]
        public void Refresh_BuildsACardPerProtectionFromTheMachinesStates()
        {
            _viewModel.Refresh(Machines(TabNetgroup.NetgroupType.AgentTreeComputer, TabNetgroup.NetgroupType.AgentTreeComputer));

            // The fake completes at once, so the busy flag must already be cleared.
            Assert.False(_viewModel.IsBusy);
            var clients = Card(ContentDataType.Client);
            // Only PC2 lacks the client, so it is the only failing entry. All 3 machines count
            // towards the total.
            Assert.Equal("PC2", clients.Clients.Single().NameParam.Name);
            Assert.Equal(3, clients.TotalCount);
            // A machine that reported no signature state counts neither as failing nor in the total.
            var signatures = Card(ContentDataType.Signatures);
            Assert.Equal("PC1", signatures.Clients.Single().NameParam.Name);
            Assert.Equal(2, signatures.TotalCount);
            // No client reports a guard state, so the guard card has nothing to count and falls
            // back to the undefined state.
            Assert.True(Card(ContentDataType.Guard).ShowUndef);
        }

        [Fact]
        public void Refresh_AsksNothingWithoutClientMachines()
        {
            // A client computer triggers one request. The second refresh holds only a main MMS
            // node, so no request must follow it.
            _viewModel.Refresh(Machines(TabNetgroup.NetgroupType.AgentTreeComputer));
            _viewModel.Refresh(Machines(TabNetgroup.NetgroupType.MainMms));

            Assert.Equal(1, _service.Requests);
            // A refresh with no client machines must also leave no cards.
            Assert.Empty(_viewModel.StatusItems);
        }

        [Theory]
        [InlineData(Capabilities.Firewall, true)]
        [InlineData(Capabilities.AntiVirus, false)]
        public void Refresh_ShowsTheFirewallCardOnlyWhenTheServerHasTheFirewall(Capabilities capabilities, bool shown)
        {
            // Set before the refresh, because the card list is built from the server's
            // capabilities at that point.
            _serverSettings.Server["S1"].Capabilities = capabilities;

            _viewModel.Refresh(Machines(TabNetgroup.NetgroupType.AgentTreeComputer));

            // AntiVirus alone must leave the firewall card out, and Firewall must add it.
            Assert.Equal(shown, Card(ContentDataType.Firewall) != null);
        }

        [Fact]
        public void Refresh_KeepsTheExpandedCardsOpen()
        {
            _viewModel.Refresh(Machines(TabNetgroup.NetgroupType.AgentTreeComputer));
            // Both cards are opened before the refresh. Only the signatures card is expected to
            // stay open afterwards.
            Card(ContentDataType.Signatures).Expanded = true;
            Card(ContentDataType.KeyboardGuard).Expanded = true;

            // The call without machines rebuilds the cards, and the Signatures card lookup
            // afterwards still finds one.
            _viewModel.Refresh();

            Assert.True(Card(ContentDataType.Signatures).Expanded);
            // The guard card was never opened, so it stays collapsed.
            Assert.False(Card(ContentDataType.Guard).Expanded);
            // The keyboard guard card is not among the tracked ones, so it opens collapsed.
            Assert.False(Card(ContentDataType.KeyboardGuard).Expanded);
        }
    }
}
