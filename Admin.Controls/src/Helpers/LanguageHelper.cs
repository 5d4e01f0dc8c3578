using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Provides static methods to use available languages.
	/// </summary>
	public static class LanguageHelper
	{
		/// <summary>
		/// Filled on the first call and returned as the same instance afterwards, so all callers
		/// share one list.
		/// </summary>
		private static List<LanguageCode> _langs;

		/// <summary>
		/// Gets a list of available languages.
		/// </summary>
		/// <returns>A list of available languages.</returns>
		public static List<LanguageCode> GetAvailableLanguages()
		{
			if (_langs != null)
				return _langs;

			_langs = new List<LanguageCode>();

			ResourceManager manager = ResourceManagerService.GetManager(typeof(Res), "Common");

			foreach (LanguageCode l in Enum.GetValues(typeof(LanguageCode)))
			{
				try
				{
					// Enum names use underscores, so a name of the form xx_YY becomes the culture
					// name xx-YY.
					string culture = l.ToString().Replace('_', '-');
					// test if culture specific resource is available
					bool found = manager.GetResourceSet(CultureInfo.GetCultureInfo(culture), true, false) != null;
					// test if there is a general resource available
					found = found || manager.GetResourceSet(CultureInfo.GetCultureInfo(culture.Substring(0, 2)), true, false) != null;

					if (found)
						_langs.Add(l);
				}
				catch
				{
					// GetCultureInfo throws for a name that is not a known culture; that language
					// is left out.
					continue;
				}
			}

			return _langs;
		}
	}
}
