/*
 * Base for settings wrappers that report their values as audit entries tagged with the netgroup
 * node they apply to. A subclass implements WriteImplementationAuditingDataToList: it builds
 * entries with CreateAuditingData, fills them directly or through SetAuditingData, and passes each
 * one to WriteAuditingData. GetAuditingData clears the shared list, runs the subclass and returns
 * the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public abstract class SettingsWithAuditing : ISettingsWithAuditing
    {
        private readonly List<AuditingData> _auditingDataList;
        private string _currentNode;
        private NetgroupType? _currentNodeType;

        protected SettingsWithAuditing()
        {
            this._auditingDataList = new List<AuditingData>();
        }

        [DataMember]
        public string CurrentNode
        {
            get { return this._currentNode; }
            // Both setters rerun the rename, so the order in which node and type are assigned does
            // not matter. For example, node "Sales" with type LocalRoot becomes "TreeNodeAllMms"
            // whichever is assigned last. The replacement is not undone if the type later changes.
            set { this._currentNode = value; this.CorrectCurrentNodeName(); }
        }

        [DataMember]
        public NetgroupType? CurrentNodeType
        {
            get { return this._currentNodeType; }
            set { this._currentNodeType = value; this.CorrectCurrentNodeName(); }
        }

        private void CorrectCurrentNodeName()
        {
            if (string.IsNullOrEmpty(this._currentNode) || !this._currentNodeType.HasValue || this._currentNodeType.Value == NetgroupType.Undefined)
                return;

            this._currentNode = this._currentNodeType.Value == NetgroupType.LocalRoot ? "TreeNodeAllMms" : this._currentNode;
        }

        protected AuditingData CreateAuditingData(AuditingDataType auditingDataType)
        {
            // A missing node type is tagged as Undefined rather than left null.
            return new AuditingData(auditingDataType, this.CurrentNode, this.CurrentNodeType ?? NetgroupType.Undefined);
        }

        /// <summary>
        /// Each call builds the entries anew, so a second call returns fresh entries, not every
        /// entry twice.
        /// </summary>
        public IEnumerable<AuditingData> GetAuditingData()
        {
            this._auditingDataList.Clear();
            this.WriteImplementationAuditingDataToList();
            // The returned sequence is the internal list itself, so a result kept from an earlier
            // call is cleared and refilled by the next call.
            return this._auditingDataList;
        }

        protected abstract void WriteImplementationAuditingDataToList();

        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer does not transfer it.
        /// </summary>
        public int GroupNetgroupId { get; set; }

        protected void WriteAuditingData(AuditingData auditingData)
        {
            if (auditingData == null || auditingData.Data.Count <= 0)
                return;

            this._auditingDataList.Add(auditingData);
        }

        public void SetAuditingData(AuditingData result, Dictionary<string, string> settings)
        {
            if (result == null)
                return;

            // Settings whose value is null are skipped, and the rest are added under their own
            // keys.
            foreach (var setting in settings.Where(setting => setting.Value != null))
            {
                result.Data.Add(setting.Key, setting.Value);
            }
        }
    }
}
