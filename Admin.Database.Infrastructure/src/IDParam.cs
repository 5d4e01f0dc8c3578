/*
 * Value type that pairs a server name with an integer ID. It defines equality, hashing and
 * operators so it can act as a dictionary or set key, and it converts implicitly to an IDsParam.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Identifies a database item.
    /// </summary>
    [DataContract]
    public struct IDParam : IEquatable<IDParam>
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int ID { get; set; }

        public IDParam(string server, int id)
            : this()
        {
            this.ServerName = server;
            this.ID = id;
        }

        public IDParam(IDParam other)
            : this(other.ServerName, other.ID)
        {
        }

        public override bool Equals(object obj)
        {
            if (obj is IDParam) {
                return Equals((IDParam)obj);
            }
            return false;
        }

        public bool Equals(IDParam other)
        {
            // Exact match on both fields: string == is ordinal and case-sensitive, so ("A", 5) and
            // ("a", 5) are different items.
            return this.ID == other.ID && this.ServerName == other.ServerName;
        }

        public static implicit operator IDsParam(IDParam d)
        {
            return new IDsParam(d);
        }

        public static bool operator ==(IDParam a, IDParam b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(IDParam a, IDParam b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            // XORs the ServerName hash with the ID hash; a null or empty ServerName uses the
            // struct's default hash instead. Equal values have identical fields, so they still get
            // the same hash.
            return (!String.IsNullOrEmpty(ServerName) ? ServerName.GetHashCode() : base.GetHashCode()) ^ ID.GetHashCode();
        }
    }

}
