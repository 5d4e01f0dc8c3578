/*
 * Wraps one optional UserType setting for productivity content as a data contract; GetDefault
 * returns a new instance with Settings set to UserType.Undef rather than null.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ProductivityContentDataParam
    {
        [DataMember]
        public UserType? Settings { get; set; }

        public static ProductivityContentDataParam GetDefault() => new() { Settings = UserType.Undef }; // PRQA S 4050
    }
}
