namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Login
{
	public enum LoginRights
	{
		/// <summary>
		/// The ReadOnly user can only browse data but not change.
		/// </summary>
		ReadOnly,

		/// <summary>
		/// The ReadWrite user can browse and write data, but not e.g. backup the database.
		/// </summary>
		ReadWrite,

		/// <summary>
		/// RestoreBackup is implicitly 2. AllAccess is 255, which leaves 3 to 254 unassigned.
		/// </summary>
		RestoreBackup,

		/// <summary>
		/// An AllAccess user has full access and can do everything.
		/// </summary>
		AllAccess = byte.MaxValue,

		// Other names for the members above
		Readable = ReadOnly,
		Modifiable = ReadWrite,
		Full = AllAccess,

		None = -1,
	}
}
