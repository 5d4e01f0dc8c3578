/*
 * Tests MessageItemViewModel, the row for one client message: its display name, the alias of its
 * server, its user text, and how its setters write through to the wrapped ClientMessageItem.
 * Settings come from a transparent proxy that answers only GetServerAlias, so the alias text shows
 * exactly which server name the row asked for.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Clients
{
    public class MessageItemViewModelTests
    {
        /// <summary>
        /// Settings that answer only GetServerAlias, with "alias of " and the server name.
        /// </summary>
        private sealed class AliasSettings : RealProxy
        {
            public AliasSettings() : base(typeof(IAdminSettings)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Every other settings member returns null; the first argument is the server name
                // asked about.
                var result = call.MethodName == nameof(IAdminSettings.GetServerAlias) ? "alias of " + call.Args[0] : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Each row gets a fresh alias proxy as its settings.
        /// </summary>
        private static MessageItemViewModel Row(ClientMessageItem item) =>
            new MessageItemViewModel((IAdminSettings)new AliasSettings().GetTransparentProxy(), item);

        [Fact]
        public void ARowShowsTheMachineWithItsCommentAndTheAliasOfItsServer()
        {
            var withComment = Row(new ClientMessageItem { ID = 3, ServerName = "mms", MachineName = "PC01", Comment = "Lab" });
            var without = Row(new ClientMessageItem { ID = 4, ServerName = "mms", MachineName = "PC02" });

            // A comment is added in parentheses after the machine name; without a comment the name
            // stands alone.
            Assert.Equal("PC01 (Lab)", withComment.DisplayName);
            Assert.Equal("PC02", without.DisplayName);
            // The row asks the settings for the alias of the message's server name, mms.
            Assert.Equal("alias of mms", withComment.Alias);
        }

        [Fact]
        public void AMessageWithoutUserIsShownAsSentToAllLoggedOnUsers()
        {
            Assert.Equal("anna", Row(new ClientMessageItem { UserName = "anna" }).User);
            // An empty user name shows the localized all-logged-on-users text from the Clients
            // resources.
            Assert.Equal(ResHelper<Res>.Get("MessagesView.AllLoggedOnUsers"), Row(new ClientMessageItem { UserName = "" }).User);
        }

        [Fact]
        public void ASetterWritesToTheMessageAndNotifiesOnlyOnAChange()
        {
            var item = new ClientMessageItem { IsMessageRead = false };
            var row = Row(item);
            var changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Setting the value it already has raises nothing; only the change to true raises
            // PropertyChanged, once, and the wrapped item is updated too.
            row.IsMessageRead = false;
            row.IsMessageRead = true;

            Assert.True(item.IsMessageRead);
            Assert.Equal(new[] { "IsMessageRead" }, changed);
        }
    }
}
