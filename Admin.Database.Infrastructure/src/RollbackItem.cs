/*
 * Holds rollback settings for one UpdateType: whether update blocking is enabled, its date, and a
 * list of version entries. DeepClone copies each entry through RollbackVersionItem.DeepClone.
 * Equals and GetHashCode both use the same four members.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RollbackItem : IDeepCloneable<RollbackItem>
    {
        [DataMember]
        public UpdateType EngineType { get; set; }

        [DataMember]
        public bool? BlockUpdateEnabled { get; set; }

        [DataMember]
        public DateTime? BlockUpdateDate { get; set; }

        [DataMember, CompareProperties]
        public List<RollbackVersionItem> Items { get; set; }

        public RollbackItem DeepClone()
        {
            var result = new RollbackItem();
            result.BlockUpdateEnabled = this.BlockUpdateEnabled;
            result.EngineType = this.EngineType;
            result.BlockUpdateDate = BlockUpdateDate;
            if (this.Items != null)
            {
                List<RollbackVersionItem> list = new List<RollbackVersionItem>();
                foreach (var e in this.Items)
                {
                    list.Add(e.DeepClone());
                }
                // An empty Items list comes back as null in the clone, the same as a null one, so
                // the clone does not always match the source member for member.
                if (list.Count > 0)
                    result.Items = list;
            }

            return result;
        }

        public override bool Equals(object obj)
        {
            RollbackItem item = obj as RollbackItem;

            // The type check comes before the reference check, so null or an object of another
            // type returns false first.
            if (item == null) return false;
            if (object.ReferenceEquals(this, obj)) return true;
            // Items is compared with the UnorderedSequenceEqual helper; the other three members
            // need exact equality, with null equal only to null.
            if (this.EngineType == item.EngineType
                && this.BlockUpdateEnabled == item.BlockUpdateEnabled
                && this.BlockUpdateDate == item.BlockUpdateDate
                && this.Items.UnorderedSequenceEqual(item.Items))
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return this.CalcHash(EngineType, BlockUpdateEnabled, BlockUpdateDate, Items);
        }
    }
}
