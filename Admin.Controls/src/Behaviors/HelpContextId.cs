namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    /// <summary>
    /// A topic of the online help; its name is the topic id that HelpProvider.ShowHelp appends.
    /// </summary>
    public enum HelpContextId
    {
        HID_GDMS_4800_CONFIGURE_SERVER_EDIT
    }
}
