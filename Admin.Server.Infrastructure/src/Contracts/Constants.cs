/*
 * Shared service names, XML namespaces and endpoint URIs for the admin services.
 * DefaultContractNamespace is stamped on the data contracts here, and AdminServiceNamespace on the
 * three service contracts. Changing either one changes the wire names that clients must match.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts
{
	public static class Constants
	{
		#region Constants

		// Service Name
		public const string AdminFileServiceName = "MmsFileServiceAdmin";

		public const string AdminServiceName = "MmsServiceAdmin";

		// Namespaces
		public const string AdminServiceNamespace = "http://services.vendor.example/mms/admin";

		public const string AdminFileServiceNamespace = "http://services.vendor.example/mms/admin/file";

		public const string DefaultContractNamespace = "http://contracts.vendor.example/mms";

		public const string DefaultServiceNamespace = "http://services.vendor.example/mms";

		/// <summary>
		/// Each file service URI is its admin service URI plus one more path segment.
		/// </summary>
		public const string UriServiceAdminNetTcp = "net.tcp://localhost:7182/dalnolio/mms/admin/";

		public const string UriFileServiceAdminNetTcp = "net.tcp://localhost:7182/dalnolio/mms/admin/file/";

		public const string UriServiceAdminNetPipe = "net.pipe://localhost/dalnolio/mms/admin/";
		public const string UriFileServiceAdminNetPipe = "net.pipe://localhost/dalnolio/mms/admin/file/";
		#endregion
	}
}
