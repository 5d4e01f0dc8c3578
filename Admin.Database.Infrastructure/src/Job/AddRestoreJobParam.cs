using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabRestorejob;
using _Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job
{
    /// <summary>
    /// Parameters for GetRestoreJobsAdd method
    /// </summary>
    [DataContract]
    public class AddRestoreJobParam
    {
        /// <summary>
        /// Gets or sets the backup ID.
        /// </summary>
        /// <value> The backup ID.</value>
        [DataMember]
        public int BackupID { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value> The comment.</value>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the job name.
        /// </summary>
        /// <value> The job name.</value>
        [DataMember]
        public string JobName { get; set; }

        /// <summary>
        /// Gets or sets the restore options.
        /// </summary>
        /// <value> The options.</value>
        [DataMember]
        public Options Options { get; set; }

        /// <summary>
        /// Gets or sets the restore param.
        /// </summary>
        /// <value> The param.</value>
        [DataMember]
        public Param Param { get; set; }

        /// <summary>
        /// Gets or sets the restore files.
        /// </summary>
        /// <value> The files.</value>
        [DataMember]
        public List<RestoreFile> RestoreFiles { get; set; }

        /// <summary>
        /// Gets or sets the restore path.
        /// </summary>
        /// <value> The restore path.</value>
        [DataMember]
        public string RestorePath { get; set; }

        /// <summary>
        /// Converts the <see cref="AddRestoreJobParam"/> to <see cref="_Contracts.RestoreJob"/>
        /// </summary>
        /// <returns></returns>
        public _Contracts.RestoreJob Convert()
        {
            // RestoreFiles must not be null, because Select throws ArgumentNullException on a null
            // source. A null element throws NullReferenceException when it is converted. An empty
            // list gives an empty contract list.
            return new _Contracts.RestoreJob
            {
                BackupId = BackupID,
                Comment = Comment,
                JobName = JobName,
                Options = Options,
                Param = Param,
                RestorePath = RestorePath,
                RestoreFiles = RestoreFiles.Select(file => file.Convert()).ToList()
            };
        }
    }
}
