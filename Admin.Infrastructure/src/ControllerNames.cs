/*
 * Holds the string key for the default view controller.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure
{
    public static class ControllerNames
    {
        public const string DefaultView = "Controller_DefaultView";
    }
}
