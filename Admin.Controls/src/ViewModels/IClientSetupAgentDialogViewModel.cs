namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The wizard that sets up clients on a server.
    /// </summary>
    public interface IClientSetupAgentDialogViewModel
    {
        void Init(string serverName);
    }
}
