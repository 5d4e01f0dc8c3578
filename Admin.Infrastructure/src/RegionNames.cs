/*
 * Holds the string keys of the UI regions, namely menu, module selector, client tree, default
 * view, login view and notification bar, so code refers to them by constant.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure
{
    public static class RegionNames
    {
        public const string DefaultMenu = "Region_DefaultMenu";
        public const string ModuleSelector = "Region_ModuleSelector";
        public const string ClientsTree = "Region_ClientsTree";
        public const string DefaultView = "Region_DefaultView";
        public const string LoginView = "Region_LoginView";
        public const string NotificationBar = "Region_NotificationBar";
    }
}
