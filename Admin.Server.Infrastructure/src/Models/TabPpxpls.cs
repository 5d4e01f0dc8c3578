/*
 * Codes for the ppxpls table: patch architecture, column widths, criticality, download file kinds,
 * language and platform.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table ppxpls
     */
	public static class TabPpxpls
	{
		[System.Serializable]
		public enum Architecture
		{
			Unknown = 0,
			x86 = 1,
			Sparc = 2,
			Parisc = 3,
			PPC = 4,
			/// <summary>
			/// Architecture skips 5, so x86_64 is 6.
			/// </summary>
			x86_64 = 6,
			IA64 = 7
		}

		/// <summary>
		/// These values are sizes rather than states: 200 for the vendor ID column and 400 for the
		/// product column.
		/// </summary>
		[System.Serializable]
		public enum ColumnLength
		{
			VendorID = 200,
			Product = 400
		}

		[System.Serializable]
		public enum Criticality
		{
			Low = 0,
			Normal = 1,
			High = 2,

			// Other names for the members above
			Medium = Normal,
			/// <summary>
			/// Medium and Mid both equal Normal (1), so neither is a separate level.
			/// </summary>
			Mid = Normal,
		}

		[System.Serializable]
		public enum DownloadFileType
		{
			Pls = 0,
			Plp = 1,
			Binary = 2,
			Mcescan = 3,
			ScanSig = 4,
		}

		[System.Serializable]
		public enum Language
		{
			Unknown = 0,
			ENGLISH = 1,
			PORTUGUESE = 2,
			FRENCH = 3,
			ITALIAN = 4,
			GERMAN = 5,
			SPANISH = 6,
			DUTCH = 7,
			FINNISH = 8,
			SWEDISH = 9,
			KOREAN = 10,
			JAPANESE = 11,
			CHINESE_CHS = 12,
			CHINESE_CHT = 13,
			CZECH = 14,
			DANISH = 15,
			HUNGARIAN = 16,
			NORWEGIAN = 17,
			POLISH = 18,
			PORTUGUESE_PTG = 19,
			TURKISH = 20,
			RUSSIAN = 21,
			GREEK = 22,
			CHINESE_CHH = 23,
			JAPANESE_NEC = 24,
			ARABIC = 25,
			HEBREW = 26,
			/// <summary>
			/// MULTI_LANG is 255, far past the language codes 1 to 26. All is its alias.
			/// </summary>
			MULTI_LANG = 255,

			// Other names for the members above
			English = ENGLISH,
			/// <summary>
			/// Portuguese maps to PORTUGUESE_PTG (19), while PortugueseBrazil maps to PORTUGUESE
			/// (2). The plain-case and upper-case Portuguese names are therefore different codes.
			/// </summary>
			Portuguese = PORTUGUESE_PTG,
			PortugueseBrazil = PORTUGUESE,
			French = FRENCH,
			Italian = ITALIAN,
			German = GERMAN,
			Spanish = SPANISH,
			Dutch = DUTCH,
			Finnish = FINNISH,
			Swedish = SWEDISH,
			Korean = KOREAN,
			Japanese = JAPANESE,
			ChineseSimplified = CHINESE_CHS,
			ChineseTraditional = CHINESE_CHT,
			Czech = CZECH,
			Danish = DANISH,
			Hungarian = HUNGARIAN,
			Norwegian = NORWEGIAN,
			Polish = POLISH,
			Turkish = TURKISH,
			Russian = RUSSIAN,
			Greek = GREEK,
			ChineseInternational = CHINESE_CHH,
			JapaneseNEC = JAPANESE_NEC,
			Arabic = ARABIC,
			Hebrew = HEBREW,
			All = MULTI_LANG,
		}

		[System.Serializable]
		public enum Platform
		{
			Unknown = 0,
			Windows = 1,
			RedHat = 2,
			Solaris = 3,
			HPUX = 4,
			AIX = 5,
			SuSe = 6,
			OSX = 7,
		}
	}
}
