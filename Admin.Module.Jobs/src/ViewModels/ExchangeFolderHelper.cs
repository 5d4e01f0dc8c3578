/*
 * Parses a flat list of settings strings, indexed by ExchangeFolderField, into a mailbox folder
 * mode and a public-folder flag. For include or exclude modes, it also appends one folder item per
 * pipe-separated name to the given collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	public class ExchangeFolderHelper
	{
		/// <summary>
		/// Positions of each setting in the string list; Last is the minimum count, 4, that the
		/// list must have.
		/// </summary>
		public enum ExchangeFolderField
		{
			MbxOption = 0,
			MbxIncludes = 1,
			MbxExcludes = 2,
			PfdOption = 3,
			
			Last = 4
		}

		public static void GetFromString(ObservableCollectionEx<String> folderStrings, ObservableCollection<ExchangeFolderItemViewModel> mbxItems,
			ref FolderType mbxType, ref bool checkPublicFolders)
		{
			// The defaults are set before validation, so an early return still leaves the outputs
			// as All and true.
			mbxType = FolderType.All;
			checkPublicFolders = true;

			if (folderStrings == null || mbxItems == null || folderStrings.Count() < (int) ExchangeFolderField.Last)
				return;

			int folderTypeValue = 0;
			String folderString = string.Empty;

			// If the text does not parse, the mode stays All. The cast accepts any integer, and
			// values outside the known modes reach the default branch, which adds no folders.
			if (int.TryParse(folderStrings[(int) ExchangeFolderField.MbxOption], out folderTypeValue))
				mbxType = (FolderType)folderTypeValue;

			if (int.TryParse(folderStrings[(int) ExchangeFolderField.PfdOption], out folderTypeValue))
				checkPublicFolders = (folderTypeValue == 3);
			

			switch (mbxType)
			{

				case FolderType.All:
					folderString = string.Empty;
					break;
				case FolderType.Includes:
					folderString = folderStrings[(int) ExchangeFolderField.MbxIncludes];
					break;
				case FolderType.Excludes:
					folderString = folderStrings[(int) ExchangeFolderField.MbxExcludes];
					break;
				default:
					folderString = string.Empty;
					break;
			}

			if (!string.IsNullOrEmpty(folderString))
			{
				// Empty pieces are dropped, so "a||b|" yields a and b. Items are appended, and
				// existing entries in mbxItems are kept.
				string[] folders = folderString.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
				foreach (var folder in folders)
				{
					mbxItems.Add(new ExchangeFolderItemViewModel
					{
						MachineName = String.Empty,
						Folder = folder
					});
				}
			}
		}
	}
}
