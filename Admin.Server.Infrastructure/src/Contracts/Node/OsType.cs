/*
 * Operating system kinds. Unknown is 0, the implicit members run from 1 (Windows) to 20 (Mac), and
 * the explicit values 21 to 25 continue that run. The aliases share values with those members, so
 * converting an aliased value back to a name may return either name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	public enum OsType
	{
		Unknown = 0,
		Windows,
		Windows2000,
		WindowsXPHome,
		WindowsXPProfessional,
		WindowsVista,
		Windows7,
		Windows8,
		Windows8_1,
		Windows10,
		WindowsServer,
		WindowsServer2003,
		WindowsServer2008,
		WindowsServer2008R2,
		WindowsServer2012,
		WindowsServer2012R2,
		WindowsServer10,
		WindowsHomeServer,
		LinuxClient,
		LinuxFileServer,
		Mac,

		/// <summary>
		/// A new member must take 26 or a higher value; otherwise it would share a value with an
		/// existing member.
		/// </summary>
		Windows11 = 21,
		WindowsServer2016 = 22,
		WindowsServer2019 = 23,
		WindowsServer2022 = 24,
		WindowsServer2025 = 25,

		// Other names for the members above, as the OS text converter names them
		Win95 = Windows,
		Win2000 = Windows2000,
		WinXPHome = WindowsXPHome,
		WinXpProf = WindowsXPProfessional,
		WinVista = WindowsVista,
		Win7 = Windows7,
		Win8 = Windows8,
		Win8_1 = Windows8_1,
		Win10 = Windows10,
		Win11 = Windows11,
		WinServerUnknown = WindowsServer,
		Win2003 = WindowsServer2003,
		Win2008 = WindowsServer2008,
		Win2008R2 = WindowsServer2008R2,
		Win2012 = WindowsServer2012,
		Win2012R2 = WindowsServer2012R2,
		Win2016 = WindowsServer2016,
		Win2019 = WindowsServer2019,
		Win2022 = WindowsServer2022,
		Win2025 = WindowsServer2025,
		WinHomeServer = WindowsHomeServer,
		Linux = LinuxClient,
		LinuxFileServerG = LinuxFileServer,
	}
}
