/*
 * Response contract for automatic client move settings: an interval, a date-time, default-settings
 * and self-activated-only flags, and the list of move rules.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetAutoMoveClientSettingsResult
    {
        [DataMember()]
        public int Interval
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so a missing element deserializes as DateTime.MinValue; the property
        /// shares its name with its type, which C# resolves from context.
        /// </summary>
        [DataMember()]
        public DateTime DateTime
        {
            get;
            set;
        }

        [DataMember()]
        public bool UseDefaultSettings
        {
            get;
            set;
        }

        [DataMember()]
        public bool MoveOnlySelfActivated
        {
            get;
            set;
        }

        /// <summary>
        /// Rules may arrive null rather than as an empty list when nothing was sent.
        /// </summary>
        [DataMember()]
        public List<MoveClientRule> Rules
        {
            get;
            set;
        }
    }
}
