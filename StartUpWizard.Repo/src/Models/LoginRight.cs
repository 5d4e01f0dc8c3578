using System.Linq;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models
{
    /// <summary>
    /// Values copied from Contract.
    /// </summary>
    public enum LoginRight : int
    {
        /// <summary>
        /// Special Flag
        /// </summary>
        ReadOnly = 0,

        /// <summary>
        /// Special Flag
        /// </summary>
        ReadWrite = 1,

        /// <summary>
        /// Special Flag
        /// </summary>
        RestoreBackup = 2,

        /// <summary>
        /// Special Flag
        /// </summary>
        AllAccess = 255,
    }
}
