namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts
{
	public enum DatabaseError
	{
		/// <summary>
		/// Success is 0, so an unset value reads as Success.
		/// </summary>
		Success = 0,
		/// <summary>
		/// No connection to database
		/// </summary>
		ErrNoDatabaseConnection = 1,

		/// <summary>
		/// Error while performing database operation
		/// </summary>
		ErrDatabaseOperation = 2,

		/// <summary>
		/// Error while read, insert, delete or update no data found
		/// </summary>
		ErrNoData = 3,
	}
}
