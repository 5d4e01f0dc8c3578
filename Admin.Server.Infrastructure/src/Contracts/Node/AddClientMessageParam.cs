/*
 * Request contract carrying a message text, its type code, a user name and the netgroup ids it
 * targets; unlike most contracts here the class is not sealed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public class AddClientMessageParam
    {
        /// <summary>
        /// Explicit Order values fix the serialized sequence as Message, NetgroupIds, Type,
        /// Username instead of the default alphabetical order, so renumbering them changes the wire
        /// layout.
        /// </summary>
        [DataMember(Order = 1)]
        public string Message
        {
            get;
            set;
        }
        [DataMember(Order = 2)]
        public List<int> NetgroupIds
        {
            get;
            set;
        }
        [DataMember(Order = 3)]
        public int Type
        {
            get;
            set;
        }
        [DataMember(Order = 4)]
        public string Username
        {
            get;
            set;
        }
    }
}
