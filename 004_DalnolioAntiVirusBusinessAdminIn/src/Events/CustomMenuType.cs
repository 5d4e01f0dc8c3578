namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Members are positional. Inserting one renumbers the later members.
    /// </summary>
    public enum CustomMenuType
    { Admin, Clients, Module };

    public enum PaneType
    { Clients, NotificationBar };
}
