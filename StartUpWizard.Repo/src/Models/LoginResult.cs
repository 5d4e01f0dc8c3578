/*
 * Holds the outcome of a login check, copied field by field from the service's CheckLoginResult.
 * The constructor is internal, so only this assembly creates instances, although every property
 * remains publicly settable.
 */
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models
{
	public class LoginResult
	{
		internal LoginResult(CheckLoginResult result)
		{
			ErrorCode = result.ErrorCode;
			Result = result.Result;
			// The enum cast does no validation, so a Rights value that matches no LoginRight
			// member is kept as a raw number and simply fails the allowed-rights check in
			// MmsDataService.
			Right = (LoginRight) result.Rights;
			TenantId = result.TenantId;
			TenantName = result.TenantName;
			Token = result.Token;
		}

		/// <summary>
		///     Gets or sets the error code.
		///     LoginStateCodes
		/// </summary>
		/// <value>
		///     The error code.
		/// </value>
		public int? ErrorCode { get; set; }

		/// <summary>
		///     Gets or sets a value indicating whether the result is OK.
		/// </summary>
		/// <value>
		///     <c>true</c> if result valid; otherwise <c>false</c>.
		/// </value>
		public bool Result { get; set; }

		/// <summary>
		///     Gets or sets the resultant user level right.
		/// </summary>
		/// <value>
		///     The right.
		/// </value>
		/// <remarks>
		/// Even though the specification of <see cref="Result"/> lays down it is OK, 
		/// the permissions granted might not (AllAccess, ReadWrite, RestoreBackup) to continue
		/// </remarks>
		public LoginRight Right { get; set; }

		/// <summary>
		///     Gets or sets the tenant id.
		/// </summary>
		/// <value>
		///     The tenant id.
		/// </value>
		public long? TenantId { get; set; }

		/// <summary>
		///     Gets or sets the name of the tenant.
		/// </summary>
		/// <value>
		///     The name of the tenant.
		/// </value>
		public string TenantName { get; set; }

		/// <summary>
		///     Gets or sets the token.
		/// </summary>
		/// <value>
		///     The token.
		/// </value>
		public string Token { get; set; }
	}
}
