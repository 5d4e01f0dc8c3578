using System.Collections.Generic;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMms;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    ///  Represents an MMS item.   </summary>
    [DataContract]
    public class MmsItem
    {
        /// <summary>
        ///  Initializes a new instance of the  <see cref="MmsItem"/>  class.
        /// </summary>
        public MmsItem()
        {
            // DataContractSerializer does not run this constructor. A deserialized item therefore
            // keeps null strings and lists, and Authorized false, wherever the payload lacks them.
            // These defaults only hold for items created in code.
            Name = string.Empty;
            ProgramVersion = string.Empty;
            Engine1Versions = new List<string>();
            Engine2Versions = new List<string>();
            ClientUpdateVersion = string.Empty;
            // New items count as authorized until this is set otherwise.
            Authorized = true;
        }

        /// <summary>
        /// Gets or sets the netgroup identifier.
        /// </summary>
        /// <value>The  Netgroup ID.</value>
        [DataMember]
        public IDParam NetgroupID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The  Name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The  Type.</value>
        [DataMember]
        public NetgroupType? ServerType { get; set; }

        /// <summary>
        /// Gets or sets the last access.
        /// </summary>
        /// <value>The  Last Access.</value>
        [DataMember]
        public System.DateTime? LastAccess { get; set; }

        /// <summary>
        /// Gets or sets the program version.
        /// </summary>
        /// <value>The  Program Version.</value>
        [DataMember]
        public string ProgramVersion { get; set; }

        /// <summary>
        /// Gets or sets the program update date.
        /// </summary>
        /// <value>The  Program Update Date.</value>
        [DataMember]
        public System.DateTime? ProgramUpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the program update state.
        /// </summary>
        /// <value>The   Program Update State.</value>
        [DataMember]
        public ProgramUpdateState? ProgramUpdateState { get; set; }

        /// <summary>
        /// Gets or sets the engine1 versions.
        /// </summary>
        /// <value>The   Engine1 Versions.</value>
        [DataMember]
        public List<string> Engine1Versions { get; set; }

        /// <summary>
        /// Gets or sets the engine2 versions.
        /// </summary>
        /// <value>The  Engine2 Versions.</value>
        [DataMember]
        public List<string> Engine2Versions { get; set; }

        /// <summary>
        /// Gets or sets the client update version.
        /// </summary>
        /// <value>The  Client Update Version.</value>
        [DataMember]
        public string ClientUpdateVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MmsItem" /> is authorized.
        /// </summary>
        /// <value>  <c>true</c> if authorized; otherwise,  <c>false</c>.</value>
        [DataMember]
        public bool Authorized { get; set; }
    }
}
