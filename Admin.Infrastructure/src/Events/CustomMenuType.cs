namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Members are positional. Inserting one renumbers the later members.
    /// </summary>
    public enum CustomMenuType
    { Admin, Clients, Module, View = Module, Patching = Module, Reports = Module, DefaultMenu = Module, All,
      // the client tree's and the main menu's names
      FileMenu = Clients, Set = Clients, ServerMenu = Clients, Menu = Admin, CategoryMenu = Module,
      Extra = All + 1, Reporting, Settings, Cancel, ShowWindowsClients,
      // the Clients module's names: its grid pages' menus and the overview's client menu
      SoftwareInventory = Module, HardwareInventory = Module, DynamicClient = Clients, CustomMenu = Clients,
      // the Statistic module's name for a module without a menu of its own
      Clear = ShowWindowsClients + 1,
      // the ReportManager module's menu
      ReportManager = Module };

    public enum PaneType
    { Clients, NotificationBar };
}
