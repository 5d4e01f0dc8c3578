/*
 * Groups long ids by server name. Each LongIDsParamElem holds one server name and its list of ids,
 * and LongIDsParam keeps a list of these entries, serialized as IDs. The constructors and Add
 * methods merge input by server name, most of them ignoring case, and Items flattens the result
 * back into single LongIDParam values. Enumerating a LongIDsParam yields the per-server entries,
 * not single ids.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

    [DataContract]
    public struct LongIDsParamElem
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public List<long> IDs { get; set; }

        public LongIDsParamElem(string server, IEnumerable<long> ids)
            : this()
        {
            ServerName = server;
            // Copies the ids into a new list, so later changes to the source sequence do not show
            // here; a null ids throws ArgumentNullException.
            IDs = ids.ToList();
        }

        public override bool Equals(object obj)
        {
            LongIDsParamElem other = (LongIDsParamElem)obj;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ServerName == other.ServerName
                && IDs.UnorderedSequenceEqual(other.IDs);
        }

        public static bool operator ==(LongIDsParamElem a, LongIDsParamElem b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(LongIDsParamElem a, LongIDsParamElem b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            return ObjectExtensions.CalcHash(this, ServerName, IDs);
        }
    }

    [DataContract]
    public sealed class LongIDsParam : IEnumerable<LongIDsParamElem>
    {
        public LongIDsParam(string serverName, IEnumerable<long> ids)
        {
            IDs = new List<LongIDsParamElem>
                  {
                      new LongIDsParamElem(serverName, ids)
                  };
        }

        public LongIDsParam()
        {
            IDs = new List<LongIDsParamElem>();
        }

        public LongIDsParam(string server, long id)
        {
            IDs = new List<LongIDsParamElem>
                  {
                      new LongIDsParamElem(server, new[] { id })
                  };
        }

        public LongIDsParam(LongIDParam id)
            : this(id.ServerName, id.ID)
        {
        }

        /// <summary>
        /// Flattens all the given sequences and groups entries by exact, case-sensitive server
        /// name, joining their id lists. For example, ("a", [1]), ("a", [2]) and ("A", [3]) give
        /// two entries: ("a", [1, 2]) and ("A", [3]).
        /// </summary>
        public LongIDsParam(params IEnumerable<LongIDsParamElem>[] elems)
        {
            IDs = elems.SelectMany(n => n).ToLookup(k => k.ServerName, k => k.IDs)
                       .Select(k => new LongIDsParamElem(k.Key, k.SelectMany(s => s)))
                       .ToList();
        }

        public LongIDsParam(IEnumerable<LongIDParam> ids)
        {
            IDs = new List<LongIDsParamElem>();
            Add(ids);
        }

        public LongIDsParam(IEnumerable<LongIDsParam> ids)
        {
            IDs = new List<LongIDsParamElem>();

            // Merges entries from all the given objects by server name, ignoring case; the first
            // spelling met becomes the entry's name, and the input is walked again for each name.
            foreach (string serverName in ids.SelectMany(id => id.IDs.Select(s => s.ServerName)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                IDs.Add(new LongIDsParamElem(
                    serverName,
                    ids.SelectMany(s => s.IDs).Where(id => string.Compare(id.ServerName, serverName, StringComparison.OrdinalIgnoreCase) == 0).SelectMany(i => i.IDs)));
            }
        }

        public LongIDsParam(IEnumerable<LongIDsParamElem> ids)
        {
            IDs = new List<LongIDsParamElem>();

            // A null or empty sequence leaves IDs empty instead of reaching Add.
            if (ids != null && ids.Any())
            {
                Add(ids);
            }
        }

        [DataMember]
        public List<LongIDsParamElem> IDs { get; set; }

        [XmlIgnore, IgnoreDataMember]
        public IEnumerable<string> ServerNames => IDs.Select(item => item.ServerName);

        /// <summary>
        /// Collects the ids from every entry whose name matches s, ignoring case; an unknown name
        /// yields an empty sequence.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IEnumerable<long> this[string s] => IDs.Where(item => string.Compare(item.ServerName, s, StringComparison.OrdinalIgnoreCase) == 0).SelectMany(r => r.IDs);

        public void Add(IEnumerable<LongIDsParamElem> ids)
        {
            // Groups the given entries by server name, ignoring case, and appends one new entry
            // per name; unlike the LongIDParam overloads, it does not look for entries already
            // held in IDs.
            foreach (string serverName in ids.Select(s => s.ServerName).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                IDs.Add(new LongIDsParamElem(serverName, ids.Where(id => string.Compare(id.ServerName, serverName, StringComparison.OrdinalIgnoreCase) == 0).SelectMany(i => i.IDs)));
            }
        }

        public void Add(IEnumerable<LongIDParam> ids)
        {
            // Groups the ids by server name, ignoring case, then appends each group to a matching
            // existing entry or adds a new entry. List.Find returns a default struct with a null
            // ServerName when nothing matches, which the IsNullOrEmpty check detects.
            foreach (KeyValuePair<string, long[]> item in ids.GroupBy(p => p.ServerName, p => p.ID, StringComparer.OrdinalIgnoreCase).Select(p => new KeyValuePair<string, long[]>(p.Key, p.ToArray())))
            {
                LongIDsParamElem elem = IDs.Find(p => string.Compare(p.ServerName, item.Key, StringComparison.OrdinalIgnoreCase) == 0);

                if (!string.IsNullOrEmpty(elem.ServerName))
                {
                    // elem is a copy of the struct, but its IDs list is shared with the stored
                    // entry, so AddRange changes the stored list.
                    elem.IDs.AddRange(item.Value);
                }
                else
                {
                    IDs.Add(new LongIDsParamElem(item.Key, item.Value));
                }
            }
        }

        public void Add(LongIDParam item)
        {
            // Uses the same lookup as the bulk Add: on a case-insensitive match the id is appended
            // to that server's list, otherwise a new one-id entry is added.
            LongIDsParamElem elem = IDs.Find(k => string.Compare(item.ServerName, k.ServerName, StringComparison.OrdinalIgnoreCase) == 0);

            if (!string.IsNullOrEmpty(elem.ServerName))
            {
                elem.IDs.Add(item.ID);
            }
            else
            {
                IDs.Add(new LongIDsParamElem(item.ServerName, new[] { item.ID }));
            }
        }

        /// <summary>
        /// Yields one LongIDParam per stored id, in entry order and then list order; for example,
        /// ("a", [1, 2]) and ("b", [3]) yield (a, 1), (a, 2), (b, 3).
        /// </summary>
        public IEnumerable<LongIDParam> Items()
        {
            for (int i = 0; i < IDs.Count; i++)
            {
                for (int j = 0; j < IDs[i].IDs.Count; j++)
                {
                    yield return new LongIDParam(IDs[i].ServerName, IDs[i].IDs[j]);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => IDs.GetEnumerator();

        IEnumerator<LongIDsParamElem> IEnumerable<LongIDsParamElem>.GetEnumerator() => IDs.GetEnumerator();

        public void Clear()
        {
            IDs.Clear();
        }
    }
}
