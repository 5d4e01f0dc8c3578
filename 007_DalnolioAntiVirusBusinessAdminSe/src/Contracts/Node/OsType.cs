namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	public enum OsType
	{
		Unknown = 0,
		/// <summary>
		/// The values are implicit from 0: Windows is 1 and Mac is 20. Inserting a member shifts
		/// every later value.
		/// </summary>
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

		Windows11 = 21,
		WindowsServer2016 = 22,
		WindowsServer2019 = 23,
		WindowsServer2022 = 24,
		WindowsServer2025 = 25,
	}
}
