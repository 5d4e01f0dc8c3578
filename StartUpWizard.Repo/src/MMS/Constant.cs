/*
 * Holds the service name and XML namespaces that the contract and channel attributes use, so the
 * names on the wire match what the admin service expects.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS
{
    public static class Constant
    {
        #region Constants

        public const string AdminServiceName = "MmsServiceAdmin";
        public const string AdminServiceNamespace = "http://services.dalnolio.de/mms/admin";
        public const string DefaultContractNamespace = "http://contracts.dalnolio.de/mms";
        public const string DefaultServiceNamespace = "http://services.dalnolio.de/mms";

        #endregion
    }
}
