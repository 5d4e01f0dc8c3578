/*
 * Keeps a list of server names and the one currently picked, both readable by binding. MEF creates
 * a separate instance for each import, and Init fills the list once the instance exists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// Lists the servers handed to Init; the first one is selected until the user picks another.
    /// </summary>
    [Export(typeof(ISelectServerNameDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectServerNameDialogViewModel : ViewDialogModelBase, ISelectServerNameDialogViewModel
    {
        public ObservableCollection<string> Servers { get; } = new ObservableCollection<string>();

        public string SelectedServer
        {
            get { return GetValue<string>(nameof(SelectedServer)); }
            set { SetValue(nameof(SelectedServer), value); }
        }

        public void Init(IEnumerable<string> servers)
        {
            foreach (var server in servers)
            {
                Servers.Add(server);
            }
            // With an empty sequence FirstOrDefault gives null, so nothing is selected. A second
            // Init call appends to the names already listed and selects the first one again; a
            // null sequence throws in the foreach.
            SelectedServer = Servers.FirstOrDefault();
        }
    }
}
