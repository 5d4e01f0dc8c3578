/*
 * Value type that pairs a server name with a name and compares both without regard to case. It can
 * be used as a key and converts implicitly to a NamesParam.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public struct NameParam : IEquatable<NameParam>
    {
        /// <summary>
        /// The default struct with both strings null. Only another NameParam whose two fields are
        /// both null equals it.
        /// </summary>
        public static readonly NameParam Empty;

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Name { get; set; }

        public NameParam(string serverName, string name)
            : this()
        {
            this.ServerName = serverName;
            this.Name = name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            var other = obj as NameParam?;
            if (!other.HasValue)
                return false;
            return Equals(other.Value);
        }

        public bool Equals(NameParam other)
        {
            if (ReferenceEquals(this, other))
                return true;
            // Ordinal case-insensitive comparison on both fields, so ("SRV", "pc1") equals ("srv",
            // "PC1"). Two nulls match, but null and an empty string do not.
            return string.Equals(this.ServerName, other.ServerName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public static implicit operator NamesParam(NameParam d)
        {
            return new NamesParam(d);
        }

        public static bool operator ==(NameParam a, NameParam b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(NameParam a, NameParam b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            // Hashes the invariant-uppercased strings, so values that are equal under the
            // case-insensitive Equals get the same hash. A null field is passed on as null.
            return this.CalcHash(ServerName?.ToUpperInvariant(), Name?.ToUpperInvariant());
        }
    }
}
