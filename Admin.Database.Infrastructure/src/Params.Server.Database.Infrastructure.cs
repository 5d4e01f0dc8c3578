/*
 * Holds per-server groups of machine names and of integer IDs as data contracts, plus a
 * per-weekday restriction record with an hour, and a holder of three ID sets. NamesParam and
 * IDsParam each keep a list of per-server elements. Their constructors and Add overloads merge
 * input by server name, ignoring case in most paths. Items flattens the groups back into single
 * server/value pairs. IDsParamElem is a struct whose IDs list is shared between copies, which lets
 * Add change an element returned by List.Find in place. InternetTimeItem converts to and from
 * InetCtrlTime, casting each day's state to its integer value and carrying the time as whole
 * hours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Groups machine names by server. Enumerating it with foreach yields the per-server elements,
    /// while Items yields one server/name pair per name.
    /// </summary>
    [DataContract]
    public sealed class NamesParam : IEnumerable<NamesParamElem>
    {
        /// <summary>
        /// The only serialized state; every other member reads or changes this list.
        /// </summary>
        [DataMember]
        public List<NamesParamElem> Names { get; set; }

        /// <summary>
        /// Computed from Names on each enumeration and not serialized. A server held in two
        /// elements, for example after the params constructor with names differing in case, appears
        /// twice.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IEnumerable<string> ServerNames
        {
            get { return Names.Select(s => s.ServerName); }
        }

        public NamesParam()
        {
            Names = new List<NamesParamElem>();
        }

        public NamesParam(string serverName, string machineName)
        {
            Names = new List<NamesParamElem>()
            {
                new NamesParamElem(serverName, new string[] { machineName })
            };
        }

        public NamesParam(string serverName, IEnumerable<string> machineNames)
        {
            Names = new List<NamesParamElem>()
            {
                new NamesParamElem(serverName, machineNames)
            };
        }

        public NamesParam(NameParam machineName)
        {
            Names = new List<NamesParamElem>()
            {
                new NamesParamElem(machineName.ServerName, new string[] { machineName.Name })
            };
        }

        /// <summary>
        /// Flattens all sequences, groups by server name with the default case-sensitive comparer,
        /// and concatenates the name lists. Example: [A:{x}] and [A:{y}, B:{z}] give [A:{x,y},
        /// B:{z}]; "a" would stay a separate group, and duplicate names are kept.
        /// </summary>
        public NamesParam(params IEnumerable<NamesParamElem>[] elems)
        {
            Names = (from n in from m in elems
                               from p in m
                               select p
                     group n.Names by n.ServerName into k
                     select new NamesParamElem(k.Key, from s in k
                                                      from l in s
                                                      select l)).ToList();
        }

        /// <summary>
        /// One element per dictionary key, in the dictionary's enumeration order; keys are already
        /// unique under the dictionary's own comparer, so no merging is done here.
        /// </summary>
        public NamesParam(IDictionary<string, List<string>> dic)
        {
            Names = (from item in dic
                     select new NamesParamElem(item.Key, item.Value)).ToList();
        }

        public NamesParam(IEnumerable<NameParam> names)
        {
            // Groups ignoring case; each group keeps the casing and position of its first pair.
            // Example: ("Srv","a"), ("SRV","b") give Srv:{a,b}.
            Names = names.GroupBy(item => item.ServerName, item => item.Name, StringComparer.OrdinalIgnoreCase)
                     .Select(g => new NamesParamElem(g.Key, g.ToArray()))
                     .ToList();
        }

        /// <summary>
        /// Every server gets an empty name list, so Any returns false and Count returns 0 until
        /// names are added.
        /// </summary>
        public NamesParam(IEnumerable<string> serverNames)
        {
            Names = new List<NamesParamElem>(from item in serverNames
                                             select new NamesParamElem(item, new string[0]));
        }

        /// <summary>
        /// Counts names, not elements. An instance holding only [B:{}] has one element yet returns
        /// false.
        /// </summary>
        public bool Any()
        {
            return Names.SelectMany(s => s.Names).Any();
        }

        /// <summary>
        /// Total number of names across all servers. Example: [A:{x,y}, B:{}] gives 2.
        /// </summary>
        public int Count()
        {
            return Names.SelectMany(s => s.Names).Count();
        }

        public void Clear()
        {
            Names.Clear();
        }

        public void Add(NamesParamElem param)
        {
            // Find returns the default value when no server matches ignoring case, so an empty or
            // null ServerName on the result is read as "not found". An element stored with an
            // empty server name is therefore never merged into; a new element is appended instead.
            var existing = Names.Find(item =>
                string.Compare(item.ServerName, param.ServerName, StringComparison.OrdinalIgnoreCase) == 0);

            if (!string.IsNullOrEmpty(existing.ServerName))
            {
                // Appends to the matched element's own list, so the stored element sees the new
                // names; duplicates are not removed.
                existing.Names.AddRange(param.Names);
            }
            else
            {
                Names.Add(param);
            }
        }

        public void Add(string serverName, IEnumerable<string> names)
        {
            var existing = Names.Find(item =>
                string.Compare(item.ServerName, serverName, StringComparison.OrdinalIgnoreCase) == 0);

            if (!string.IsNullOrEmpty(existing.ServerName))
            {
                existing.Names.AddRange(names);
            }
            else
            {
                Names.Add(new NamesParamElem(serverName, names));
            }
        }

        /// <summary>
        /// Deferred iterator: nothing is read until enumeration, and indexes into the current lists
        /// at each step.
        /// </summary>
        public IEnumerable<NameParam> Items()
        {
            for (var i = 0; i < Names.Count; i++)
                for (var j = 0; j < Names[i].Names.Count; j++)
                    yield return new NameParam(Names[i].ServerName, Names[i].Names[j]);
        }

        public IEnumerator<NamesParamElem> GetEnumerator()
        {
            return Names.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Names.GetEnumerator();
        }
    }

    /// <summary>
    /// Copies of this struct share the same IDs list instance, which the Add methods of IDsParam
    /// rely on.
    /// </summary>
    [DataContract]
    public struct IDsParamElem
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public List<int> IDs { get; set; }

        public IDsParamElem(string server, IEnumerable<int> ids)
            : this()
        {
            ServerName = server;
            // Null ids give an empty list; otherwise the input is copied into a new list owned by
            // this element.
            IDs = ids == null ? new List<int>() : ids.ToList();
        }

        public override bool Equals(object obj)
        {
            var elem = (IDsParamElem)obj;
            // Server names are compared case-sensitively here, unlike the lookups in IDsParam; IDs
            // are compared through the UnorderedSequenceEqual helper.
            return ReferenceEquals(this, elem) || ServerName == elem.ServerName && EnumerableExtensions.UnorderedSequenceEqual(IDs, elem.IDs);
        }

        public static bool operator ==(IDsParamElem a, IDsParamElem b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(IDsParamElem a, IDsParamElem b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            return this.CalcHash(ServerName, IDs);
        }
    }

    /// <summary>
    /// Groups integer IDs by server name in the same way NamesParam groups machine names. Foreach
    /// yields the per-server elements, and Items yields single IDParam pairs.
    /// </summary>
    [DataContract]
    public sealed class IDsParam : IEnumerable<IDsParamElem>
    {
        [DataMember]
        public List<IDsParamElem> IDs { get; set; }

        [XmlIgnore, IgnoreDataMember]
        public IEnumerable<string> ServerNames
        {
            get { return IDs.Select(item => item.ServerName); }
        }

        /// <summary>
        /// Concatenates the IDs of every element whose server matches s ignoring case; yields
        /// nothing when none matches.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IEnumerable<int> this[string s]
        {
            get { return IDs.Where(item => string.Compare(item.ServerName, s, StringComparison.OrdinalIgnoreCase) == 0).SelectMany(r => r.IDs); }
        }

        public IDsParam(string serverName, IEnumerable<int> ids)
        {
            IDs = new List<IDsParamElem>() { new IDsParamElem(serverName, ids) };
        }

        public IDsParam()
        {
            IDs = new List<IDsParamElem>();
        }

        public IDsParam(string server, int id)
        {
            IDs = new List<IDsParamElem>()
            {
                new IDsParamElem(server, new int[] { id })
            };
        }

        public IDsParam(IDParam id)
        {
            IDs = new List<IDsParamElem>()
            {
                new IDsParamElem(id.ServerName, new int[] { id.ID })
            };
        }

        /// <summary>
        /// Same flatten-group-concatenate as the NamesParam params constructor, with case-sensitive
        /// grouping: [A:{1}] and [A:{2}] give [A:{1,2}].
        /// </summary>
        public IDsParam(params IEnumerable<IDsParamElem>[] elems)
        {
            IDs = (from n in from m in elems
                             from p in m
                             select p
                   group n.IDs by n.ServerName into k
                   select new IDsParamElem(k.Key, from s in k
                                                  from l in s
                                                  select l)).ToList();
        }

        /// <summary>
        /// The list starts empty, so Add only appends one element per distinct server.
        /// </summary>
        public IDsParam(IEnumerable<IDParam> ids)
        {
            IDs = new List<IDsParamElem>();
            Add(ids);
        }

        /// <summary>
        /// Takes distinct server names ignoring case, in first-seen order, then collects the IDs of
        /// every matching element across all inputs. ids is enumerated once per server, so it must
        /// be re-enumerable. Example: [A:{1}] and [a:{2}, B:{3}] give [A:{1,2}, B:{3}].
        /// </summary>
        public IDsParam(IEnumerable<IDsParam> ids)
        {
            IDs = new List<IDsParamElem>();
            foreach (var serverName in ids.SelectMany(id => id.IDs.Select(s => s.ServerName)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                IDs.Add(new IDsParamElem(serverName, ids.SelectMany(s => s.IDs).Where(id => string.Compare(id.ServerName, serverName, StringComparison.OrdinalIgnoreCase) == 0).SelectMany(i => i.IDs)));
            }
        }

        public IDsParam(IEnumerable<IDsParamElem> ids)
        {
            IDs = new List<IDsParamElem>();
            // Null or empty input leaves an empty list instead of reaching Add, which would throw
            // on null.
            if (ids == null || !ids.Any()) return;

            Add(ids);
        }

        /// <summary>
        /// Appends one new element per distinct input server, ignoring case, without looking for
        /// elements already in IDs. Calling it on a non-empty instance can leave two elements for
        /// one server.
        /// </summary>
        public void Add(IEnumerable<IDsParamElem> ids)
        {
            foreach (var serverName in ids.Select(s => s.ServerName).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                IDs.Add(new IDsParamElem(serverName,
                                         ids.Where(id => string.Compare(id.ServerName, serverName, StringComparison.OrdinalIgnoreCase) == 0).SelectMany(i => i.IDs)));
            }
        }

        public void Add(IEnumerable<IDParam> ids)
        {
            // Groups the pairs ignoring case, then merges each group into an existing element
            // found ignoring case. Example: IDs [A:{1}] and input (a,2), (B,3) give [A:{1,2},
            // B:{3}].
            foreach (var item in ids.GroupBy(p => p.ServerName, p => p.ID, StringComparer.OrdinalIgnoreCase).Select(p => new KeyValuePair<string, int[]>(p.Key, p.ToArray())))
            {
                var existing = IDs.Find(p => string.Compare(p.ServerName, item.Key, StringComparison.OrdinalIgnoreCase) == 0);

                if (!string.IsNullOrEmpty(existing.ServerName))
                {
                    // existing is a copy of the stored struct, but its IDs list is the same instance, so
                    // AddRange updates the element already held in IDs.
                    existing.IDs.AddRange(item.Value);
                }
                else
                {
                    IDs.Add(new IDsParamElem(item.Key, item.Value));
                }
            }
        }

        public void Add(IDParam item)
        {
            var existing = IDs.Find(k => string.Compare(item.ServerName, k.ServerName, StringComparison.OrdinalIgnoreCase) == 0);

            if (!string.IsNullOrEmpty(existing.ServerName))
            {
                // The same shared-list update as in the range Add above; repeated IDs are added
                // again.
                existing.IDs.Add(item.ID);
            }
            else
            {
                IDs.Add(new IDsParamElem(item.ServerName, new int[] { item.ID }));
            }
        }

        public IEnumerable<IDParam> Items()
        {
            for (var i = 0; i < IDs.Count; i++)
                for (var j = 0; j < IDs[i].IDs.Count; j++)
                    yield return new IDParam(IDs[i].ServerName, IDs[i].IDs[j]);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return IDs.GetEnumerator();
        }

        IEnumerator<IDsParamElem> IEnumerable<IDsParamElem>.GetEnumerator()
        {
            return IDs.GetEnumerator();
        }

        /// <summary>
        /// Server match ignores case. The null check skips a default-constructed element, whose IDs
        /// is null, instead of throwing.
        /// </summary>
        public bool Contains(IDParam id)
        {
            return IDs.Any(i => string.Equals(i.ServerName, id.ServerName, StringComparison.OrdinalIgnoreCase) &&
                                i.IDs != null && i.IDs.Contains(id.ID));
        }

        public void Clear()
        {
            IDs.Clear();
        }

        /// <summary>
        /// Counts IDs across all servers, while foreach counts elements. Example: [A:{1,2}, B:{3}]
        /// gives 3.
        /// </summary>
        public int ExtendedCount()
        {
            return IDs.SelectMany(s => s.IDs).Count();
        }
    }

    [DataContract]
    public class InternetTimeItem
    {
        public InternetTimeItem()
        {

        }

        public InternetTimeItem(InternetTimeItem other)
        {
            // A null source leaves every property null.
            if (other == null) return;
            Friday = other.Friday;
            Monday = other.Monday;
            Saturday = other.Saturday;
            Sunday = other.Sunday;
            Thursday = other.Thursday;
            TimeSpan = other.TimeSpan;
            Tuesday = other.Tuesday;
            Wednesday = other.Wednesday;
        }

        [DataMember]
        public TimeSpan? TimeSpan { get; set; }

        [DataMember]
        public RestrictedState? Monday { get; set; }

        [DataMember]
        public RestrictedState? Tuesday { get; set; }

        [DataMember]
        public RestrictedState? Wednesday { get; set; }

        [DataMember]
        public RestrictedState? Thursday { get; set; }

        [DataMember]
        public RestrictedState? Friday { get; set; }

        [DataMember]
        public RestrictedState? Saturday { get; set; }

        [DataMember]
        public RestrictedState? Sunday { get; set; }

        /// <summary>
        /// Nullable properties compare with lifted ==, so two nulls are equal and null never equals
        /// a value.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as InternetTimeItem;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Friday == other.Friday &&
                   Monday == other.Monday &&
                   Saturday == other.Saturday &&
                   Sunday == other.Sunday &&
                   Thursday == other.Thursday &&
                   TimeSpan == other.TimeSpan &&
                   Tuesday == other.Tuesday &&
                   Wednesday == other.Wednesday;
        }

        public override int GetHashCode()
        {
            return this.CalcHash(
                Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday, TimeSpan);
        }

        /// <summary>
        /// Each day's enum value becomes its underlying integer, and null stays null.
        /// </summary>
        public InetCtrlTime Convert()
        {
            var retVal = new InetCtrlTime();

            retVal.Monday = (int?)Monday;
            retVal.Friday = (int?)Friday;
            retVal.Saturday = (int?)Saturday;
            retVal.Sunday = (int?)Sunday;
            retVal.Thursday = (int?)Thursday;
            retVal.Tuesday = (int?)Tuesday;
            retVal.Wednesday = (int?)Wednesday;

            // Keeps only the Hours component of the span. For example, 2h30m gives 2, one day plus
            // 3h gives 3, and null gives null.
            retVal.Hour = TimeSpan?.Hours;

            return retVal;
        }

        /// <summary>
        /// The int-to-enum casts do not check that a value is a defined RestrictedState.
        /// </summary>
        public static InternetTimeItem Convert(InetCtrlTime value, int index)
        {
            var retVal = new InternetTimeItem();

            retVal.Monday = (RestrictedState?)value.Monday;
            retVal.Friday = (RestrictedState?)value.Friday;
            retVal.Saturday = (RestrictedState?)value.Saturday;
            retVal.Sunday = (RestrictedState?)value.Sunday;
            retVal.Thursday = (RestrictedState?)value.Thursday;
            retVal.Tuesday = (RestrictedState?)value.Tuesday;
            retVal.Wednesday = (RestrictedState?)value.Wednesday;

            // The time comes from index as whole hours, so index 5 gives 05:00:00; any hour value
            // held in value is not read.
            retVal.TimeSpan = System.TimeSpan.FromHours(index);

            return retVal;
        }
    }

    /// <summary>
    /// No constructor sets these, so each job set stays null until assigned or deserialized.
    /// </summary>
    [DataContract]
    public class JobIDsParam
    {
        [DataMember]
        public IDsParam ScanJobIDs { get; set; }

        [DataMember]
        public IDsParam BackupJobIDs { get; set; }

        [DataMember]
        public IDsParam RestoreJobIDs { get; set; }
    }
}
