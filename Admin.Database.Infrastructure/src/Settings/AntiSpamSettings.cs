/*
 * Holds a data-contract group of anti-spam options whose unset values stay null, with a
 * null-tolerant copy constructor, value equality and a factory for the default values.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class AntiSpamSettings : IEquatable<AntiSpamSettings>
    {
        [DataMember]
        public bool? Enabled { get; set; }

        [DataMember]
        public string SpamPrefix { get; set; }

        [DataMember]
        public string PossibleSpamPrefix { get; set; }

        public AntiSpamSettings()
        {
        }

        /// <summary>
        /// A null source returns early and leaves every property null.
        /// </summary>
        public AntiSpamSettings(AntiSpamSettings other)
        {
            if (other == null)
            {
                return;
            }
            Enabled = other.Enabled;
            SpamPrefix = other.SpamPrefix;
            PossibleSpamPrefix = other.PossibleSpamPrefix;
        }

        /// <summary>
        /// Enabled is compared as a nullable value, so two nulls match; the prefixes use ordinal
        /// string equality, where two null prefixes also match.
        /// </summary>
        public bool Equals(AntiSpamSettings other)
        {
            return Enabled == other.Enabled &&
                   string.Equals(SpamPrefix, other.SpamPrefix) &&
                   string.Equals(PossibleSpamPrefix, other.PossibleSpamPrefix);
        }

        /// <summary>
        /// Unlike the parameterless constructor, which leaves everything null, this returns
        /// explicit values: disabled, with empty prefixes.
        /// </summary>
        public static AntiSpamSettings GetDefault()
        {
            return new AntiSpamSettings()
            {
                Enabled = false,
                PossibleSpamPrefix = string.Empty,
                SpamPrefix = string.Empty
            };
        }
    }
}
