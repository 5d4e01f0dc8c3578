/*
 * Data contract for whether behaviour blocking is on and which action it takes. Both members are
 * nullable, so an unset value stays distinct from false or from a chosen action. The copy
 * constructor copies both values. GetDefault supplies a disabled, report-only setting. HasUndef
 * reports whether either value is still unset.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class BehaviourBlockerParam
    {
        #region [ Properties ]

        [DataMember] 
        public bool? BehaviourBlockerEnabled { get; set; }

        [DataMember] 
        public BehaviourBlockerActionType? BehaviourBlockerAction { get; set; }

        #endregion
        #region [ Constructor ]

        public BehaviourBlockerParam() 
        { }

        public BehaviourBlockerParam(BehaviourBlockerParam other)
        {
            // A null source leaves both members null, so HasUndef on the new object returns true.
            if( other != null )
            {
                BehaviourBlockerEnabled = other.BehaviourBlockerEnabled;
                BehaviourBlockerAction = other.BehaviourBlockerAction;
            }
        }

        public static BehaviourBlockerParam GetDefault()
        {
            return new BehaviourBlockerParam
                       {
                           BehaviourBlockerEnabled = false,
                           BehaviourBlockerAction = BehaviourBlockerActionType.OnlyReport
                       };
        }

        #endregion
        #region [ Methods ]

        /// <summary>
        /// Computed from the two members and excluded from both XML and data contract
        /// serialization, so it is never stored.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public bool HasUndef
        {
            get 
            {
                // Example: Enabled false with Action null gives true, both set gives false, and
                // Enabled null gives true whatever the action is.
                if (BehaviourBlockerEnabled != null)
                {
                    return BehaviourBlockerAction == null;
                }
                return true;
            }
        }

        #endregion
    }
}
