/*
 * Data contract for a new group: its name, its parent as an IDParam, and whether to assign the
 * parent's settings.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AddGroupParam
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IDParam ParentID { get; set; }

        [DataMember]
        public bool AssignParentSettings { get; set; }
    }
}
