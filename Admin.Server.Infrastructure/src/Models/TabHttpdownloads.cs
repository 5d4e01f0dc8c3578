/*
 * Numeric codes for the httpdownloads table: the kind of file each download row carries, and the
 * stage that row has reached.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table httpdownloads
     */
	public static class TabHttpdownloads
	{
		[System.Serializable]
		public enum FileType
		{
			PatchList = 1,
			PatchSignature = 2,
			PatchWsusSignature = 3,
			PatchFile = 4,
			PatchBinary = 5,
			PrereqBinary = 6,
			ScanPatchSignatureSet = 7,
			ScanPatchSignature = 8,
		}

		/// <summary>
		/// Values run 0 to 9 without gaps, but not in file-type order: Error is 6 and sits before
		/// PrereqProcessed at 7.
		/// </summary>
		[System.Serializable]
		public enum StatusCode
		{
			Added = 0,
			Downloading = 1,
			LstProcessed = 2,
			PlsProcessed = 3,
			WsuvProcessed = 4,
			DetectJobsProcessed = 5,
			Error = 6,
			PrereqProcessed = 7,
			ScanPatchSignatureSetProcessed = 8,
			ScanPatchSignatureProcessed = 9,
		}
	}
}
