/*
 * Holds one firewall rule's data: IDs, names, reason, application, direction, protocol and start
 * and end port strings. The Ports property turns the two port strings into a single display value.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    public sealed class FirewallExtendedData
    {
        public int ID { get; set; }

        public int ProfileId { get; set; }

        public int PolicyId { get; set; }

        public string Name { get; set; }

        public string Reason { get; set; }

        public string ReferenceApplication { get; set; }

        public string ApplicationName { get; set; }

        public TabPolicy.Direction Direction { get; set; }

        public int Protocol { get; set; }

        public string StartPort { get; set; }

        public string EndPort { get; set; }
    
        /// <summary>
        /// Strips leading and trailing '|' characters from both port strings. If the end port is
        /// then empty, the start port is returned alone; otherwise the result is "start - end". For
        /// example, StartPort "|80|" with EndPort "|" gives "80", and with EndPort "|90" it gives
        /// "80 - 90". StartPort and EndPort must both be non-null, since Trim is called on each of
        /// them.
        /// </summary>
        public string Ports
        {
            get
            {
                string end = EndPort.Trim(new char[] { '|' });
                string start = StartPort.Trim(new char[] { '|' });
                if (string.IsNullOrEmpty(end))
                    return start;

                return string.Format("{0} - {1}", start, end);
            }
        }
    }
}
