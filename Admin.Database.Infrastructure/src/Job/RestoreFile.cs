using System.Runtime.Serialization;
using _Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job
{
    /// <summary>
    /// Represents a restore file
    /// </summary>
    [DataContract]
    public class RestoreFile
    {
        /// <summary>
        /// Gets or sets db id.
        /// </summary>
        /// <value> The db id.</value>
        [DataMember]
        public int DBID { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value> The name of the file.</value>
        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return DBID + 22 + FileName;
        }

        /// <summary>
        /// A null value throws NullReferenceException.
        /// </summary>
        public static RestoreFile Convert(_Contracts.RestoreFile value)
        {
            return new RestoreFile { DBID = value.DBID, FileName = value.FileName };
        }

        /// <summary>
        /// This is internal, so only this assembly builds contract restore files from it, as
        /// AddRestoreJobParam.Convert does.
        /// </summary>
        internal _Contracts.RestoreFile Convert()
        {
            return new _Contracts.RestoreFile()
            { FileName = FileName, DBID = DBID };
        }
    }
}
