/*
 * User name, shown in the user section only when it is not blank.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class User
	{
		public string Name { get; set; }
	}
}
