namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Members are positional. Inserting one renumbers the later members.
    /// </summary>
    public enum CustomMenuType
    { Admin, Clients, Module, View = Module, Patching = Module, Reports = Module, DefaultMenu = Module, All,
      // the client tree's and the main menu's names
      FileMenu = Clients, Set = Clients, ServerMenu = Clients, Menu = Admin, CategoryMenu = Module,
      Extra = All + 1, Reporting, Settings };

    public enum PaneType
    { Clients, NotificationBar };
}
