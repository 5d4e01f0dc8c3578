/*
 * Provides a key/value pair with public setters that serializers can round-trip, compared by the
 * contents of Key and Value rather than by reference. The generic class does the storing and
 * comparing. The non-generic static class only offers a factory that infers the type arguments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    //----------------------------------------------------------------------------
    // KeyValuePairs cannot be (de)serialized via Data-, XmlSerializer by default  
    //-----------------------------------------------------------------------------
    [DataContract]
    public sealed class ItemPair<TKey, TValue>
    {
        [DataMember]
        public TKey? Key { get; set; }
        [DataMember]
        public TValue? Value { get; set; }

        /// <summary>
        /// Assigns both parts as given; either may be null.
        /// </summary>
        public ItemPair(TKey? key, TValue? value)
        {
            this.Key = key;
            this.Value = value;
        }

        public ItemPair(KeyValuePair<TKey?, TValue?> pair)
        {
            this.Key = pair.Key;
            this.Value = pair.Value;
        }

        /// <summary>
        /// Takes Key and Value straight from another pair, so the two instances hold the same key
        /// and value objects.
        /// </summary>
        public ItemPair(ItemPair<TKey?, TValue?> pair)
        {
            this.Key = pair.Key;
            this.Value = pair.Value;
        }

        /// <summary>
        /// Leaves Key and Value at their defaults; XmlSerializer needs a public parameterless
        /// constructor to create instances.
        /// </summary>
        public ItemPair()
        {}

        /// <summary>
        /// Only another ItemPair with the same type arguments can match. If exactly one side has a
        /// null Key, or exactly one has a null Value, the result is false. Otherwise null parts
        /// count as equal and non-null parts use their own Equals, e.g. (null, 5) vs (null, 5)
        /// passes the XOR test and then yields true.
        /// </summary>
        public override bool Equals(Object? obj)
        {
            ItemPair<TKey, TValue>? other = obj as ItemPair<TKey, TValue>;
            if(other is null)
                return false;
            if(object.ReferenceEquals(this, other))
                return true;
            if ((this.Key == null ^ other.Key == null) ||
                (this.Value == null ^ other.Value == null))
                        return false;
            if (this.Key != null && this.Value != null)
            {
                // They are both not null
                return this.Key.Equals(other.Key) && this.Value.Equals(other.Value);
            }
            // Otherwise a null field equals the other's null field; non-null fields are compared.
            return (this.Key == null || this.Key.Equals(other.Key)) &&
                   (this.Value == null || this.Value.Equals(other.Value));
        }
        /// <summary>
        /// Overridden together with Equals; the hash comes from CalcHash applied to Key and Value.
        /// </summary>
        public override int GetHashCode() => this.CalcHash(this.Key, this.Value); // PRQA S 2707
    }
    public static class ItemPair
    {
        /// <summary>
        /// Lets the compiler infer the type arguments, e.g. ItemPair.Create("a", 1) gives an
        /// ItemPair&lt;string, int&gt;.
        /// </summary>
        public static ItemPair<TKey, TValue> Create<TKey, TValue>(TKey key, TValue value) =>
            new(key, value);
    }
}
