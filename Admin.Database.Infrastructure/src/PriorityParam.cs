/*
 * Job priority and CPU-usage setting, with a default and with conversions to and from the jobs
 * contract PriorityParam, in which Priority travels as an int.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class PriorityParam
    {
        [DataMember]
        public bool UseAllCPUs { get; set; }

        [DataMember]
        public TabJob.Priority Priority { get; set; }

        public PriorityParam()
        {
        }

        public PriorityParam(PriorityParam other)
        {
            // A null source is accepted and leaves the defaults in place: the enum's zero value
            // and UseAllCPUs set to false.
            if (other != null)
            {
                Priority = other.Priority;
                UseAllCPUs = other.UseAllCPUs;
            }
        }

        public static PriorityParam GetDefault()
        {
            // The default is Standard priority with all CPUs allowed.
            return new PriorityParam
            {
                Priority = TabJob.Priority.Standard,
                UseAllCPUs = true
            };
        }

        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.PriorityParam Convert()
        {
            // The enum goes out as its underlying integer, and UseAllCPUs is copied to the
            // contract's UseAllCpus.
            return new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.PriorityParam()
            {
                Priority = (int)Priority,
                UseAllCpus = UseAllCPUs
            };
        }

        public static PriorityParam Convert(Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.PriorityParam source)
        {
            // The int is cast back without a range check, so a value the enum does not define
            // stays as an undefined Priority.
            return new PriorityParam()
            {
                Priority = (TabJob.Priority)source.Priority,
                UseAllCPUs = source.UseAllCpus
            };
        }
    }
}
