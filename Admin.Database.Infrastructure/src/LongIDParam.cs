/*
 * Value type naming one long id on a named server. Two values are equal only when the ids match
 * and the server names match exactly, since string == compares case-sensitively.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public struct LongIDParam : IEquatable<LongIDParam>
    {
        /// <summary>
        /// The default value, with a null ServerName and ID 0.
        /// </summary>
        public static readonly LongIDParam Empty;

        public LongIDParam(string server, long id)
            : this()
        {
            ServerName = server;
            ID = id;
        }

        public LongIDParam(LongIDParam other)
            : this(other.ServerName, other.ID)
        {
        }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long ID { get; set; }

        public override bool Equals(object obj)
        {
            // Any object that is not a boxed LongIDParam, null included, is unequal.
            if (obj is LongIDParam)
            {
                return Equals((LongIDParam)obj);
            }

            return false;
        }

        public bool Equals(LongIDParam other)
        {
            return ID == other.ID &&
                   ServerName == other.ServerName;
        }

        public static bool operator ==(LongIDParam a, LongIDParam b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(LongIDParam a, LongIDParam b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            // XORs the server name hash with the id hash; a null or empty name falls back to the
            // struct's base hash instead.
            return (string.IsNullOrEmpty(ServerName) ? base.GetHashCode() : ServerName.GetHashCode()) ^ ID.GetHashCode();
        }
    }
}
