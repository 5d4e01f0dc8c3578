/*
 * Maps raw OS version fields to an OsType value. IsWindowsPlatform first splits Windows platform
 * ids from the fixed non-Windows ids. GetOsVersion then narrows a Windows id by major and minor
 * version. In most branches productType 1 picks the client edition and any other value picks the
 * server edition. For version 10.0 the leading number of the build string decides between editions
 * that share that version. Any version that is not matched falls through to the generic Windows or
 * WindowsServer values, or to Unknown.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
	public static class OsHelper
	{
		/// <summary>
		/// Only ids 0, 2 and 500 count as Windows. Every other id goes to the non-Windows branch of
		/// GetOsVersion.
		/// </summary>
		public static bool IsWindowsPlatform(int platformId)
		{
			return platformId
				switch
				{
					0 // win32s
						or 2 //win32nt
						or 500
						=> true,
					_ => false
				};
		}

		public static OsType GetOsVersion(int platformId, int majorVersion, int minorVersion, int productType,
			int suiteMask, string osBuildNumber)
		{
			if (!IsWindowsPlatform(platformId))
			{
				if (platformId == 200) return OsType.LinuxFileServer;
				if (platformId == 201) return OsType.LinuxClient;
				if (platformId == 300) return OsType.Mac;
				return OsType.Unknown;
			}
			
			if (majorVersion == 5)
			{
				if (minorVersion == 0) return OsType.Windows2000;
				if (minorVersion == 1)
				{
					// When the 512 bit of suiteMask is set, the result is Home. Any other mask
					// gives Professional.
					if ((suiteMask & 512) == 512) return OsType.WindowsXPHome;
					return OsType.WindowsXPProfessional;
				}

				if (minorVersion == 2)
				{
					if ((suiteMask & 32768) == 32768) return OsType.WindowsHomeServer;
					if (productType == 1) return OsType.WindowsXPProfessional;
					return OsType.WindowsServer2003;
				}
			}

			if (majorVersion == 6)
			{
				switch (minorVersion)
				{
					case 0:
						if (productType == 1) return OsType.WindowsVista;
						return OsType.WindowsServer2008;
					case 1:
						if (productType == 1) return OsType.Windows7;
						return OsType.WindowsServer2008R2;
					case 2:
						if (productType == 1) return OsType.Windows8;
						return OsType.WindowsServer2012;
					case 3:
						if (productType == 1) return OsType.Windows8_1;
						return OsType.WindowsServer2012R2;
					default:
						break;
				}
			}

			if (majorVersion == 10 && minorVersion == 0)
			{
				if (productType == 1)
				{
					// Version.TryParse needs at least two parts. A bare "22631" fails and so
					// yields Windows10. "22631.0" parses to Major 22631, which is at least 22000,
					// so it yields Windows11.
					if (Version.TryParse(osBuildNumber, out var version) && version.Major >= 22000)
					{
						return OsType.Windows11;
					}

					return OsType.Windows10;
				}

				// Trace: a Major of 17763 is not below 17763 but is below 20348, so the result is
				// WindowsServer2019. A build string that does not parse skips these checks and
				// falls back to WindowsServer2016.
				if (Version.TryParse(osBuildNumber, out var versionServer))
				{
					if (versionServer.Major < 17763) return OsType.WindowsServer2016;
					if (versionServer.Major < 20348) return OsType.WindowsServer2019;
					if (versionServer.Major < 26100) return OsType.WindowsServer2022;
					return OsType.WindowsServer2025;
				}

				return OsType.WindowsServer2016;
			}

			// Any other positive major version reaches this point, for example 5.3, 6.4 or 11.x. A
			// major version of zero or less gives Unknown.
			if (majorVersion > 0)
			{
				if (productType == 1) return OsType.Windows;
				return OsType.WindowsServer;
			}

			return OsType.Unknown;
		}
	}
}
