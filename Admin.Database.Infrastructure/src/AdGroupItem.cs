/*
 * Serializable description of a group: its name, its own identifier and its parent's identifier,
 * both held as strings, and a Used flag.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Ad group item
    /// </summary>
    [DataContract]
    public sealed class AdGroupItem
    {
        #region data members

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public string ParentGuid { get; set; }


        [DataMember]
        public bool Used { get; set; }

        #endregion
    }
}
