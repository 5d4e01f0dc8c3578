/*
 * Serializable signature-update settings in which every member is nullable or a string, so each
 * can stay unset. The copy constructor duplicates another instance, and GetDefault returns a
 * starting set of values.
 */
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using TabClient = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// How and when clients fetch signature updates. Every member may be unset.
    /// </summary>
    [DataContract]
    public class ClientSigUpdateSettings
    {
        [DataMember] public bool? CheckVersion { get; set; }

        [DataMember] public string LoginPassword { get; set; }

        [DataMember] public string LoginUserName { get; set; }

        [DataMember] public string ParamUnknow { get; set; }

        [DataMember] public string ScheduleTime { get; set; }

        [DataMember] public ScheduleType? ScheduleType { get; set; }

        [DataMember] public UpdateType? UpdateType { get; set; }

        [DataMember] public bool? UseMmsLogin { get; set; }

        /// <summary>
        /// Declared explicitly because the copy constructor would otherwise remove the implicit
        /// one, which serialization and the object initializer in GetDefault use.
        /// </summary>
        public ClientSigUpdateSettings()
        {
        }

        /// <summary>
        /// Null gives an instance with every member unset, the same as the parameterless
        /// constructor. All members are strings, nullable enums or nullable bools, so the
        /// assignments leave no shared mutable state, and later changes to other do not show here.
        /// </summary>
        public ClientSigUpdateSettings(ClientSigUpdateSettings other)
        {
            if (other == null)
            {
                return;
            }
            CheckVersion = other.CheckVersion;
            LoginPassword = other.LoginPassword;
            LoginUserName = other.LoginUserName;
            ParamUnknow = other.ParamUnknow;
            ScheduleTime = other.ScheduleTime;
            ScheduleType = other.ScheduleType;
            UpdateType = other.UpdateType;
            UseMmsLogin = other.UseMmsLogin;
        }

        /// <summary>
        /// Daily updates from the management server; the rest stays unset.
        /// </summary>
        public static ClientSigUpdateSettings GetDefault() =>
            new ClientSigUpdateSettings
            {
                UpdateType = TabClient.UpdateType.UpdateMms,
                ScheduleType = TabClient.ScheduleType.ScheduleDaily
            };
    }
}
