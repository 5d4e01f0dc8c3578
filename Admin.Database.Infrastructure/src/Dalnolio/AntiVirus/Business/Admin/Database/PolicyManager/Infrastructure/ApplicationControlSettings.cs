/*
 * Holds a policy's application control settings (a rule list, a list mode, a user state and the
 * notify flag) and maps them to and from the server's AppCtrlSettings contract. The enums travel
 * as nullable ints: the instance Convert casts them down and the static Convert casts them back,
 * so their numeric values must match on both sides. Equality compares the three scalars directly
 * and compares the rules without regard to order. The copy constructor wraps each rule in a new
 * ApplicationControlRuleItem, so the copy's list holds new item objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

// ReSharper disable once CheckNamespace
namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
    [DataContract]
    public class ApplicationControlSettings
    {
        [DataMember]
        [CompareProperties(true, "IsUndef")]
        public List<ApplicationControlRuleItem> Data { get; set; }

        [DataMember]
        public ListMode? Mode { get; set; }

        [DataMember]
        public UserType? State { get; set; }

        [DataMember]
        public bool? AskNotify { get; set; }

        /// <summary>
        /// Starts in blacklist mode with State at the enum's zero value, an empty rule list and
        /// notification on; the static Convert returns this whenever the server sends no settings.
        /// </summary>
        public static ApplicationControlSettings GetDefault()
        {
            return new ApplicationControlSettings
            {
                Mode = ListMode.Blacklist,
                State = default(UserType),
                Data = new List<ApplicationControlRuleItem>(),
                AskNotify = true
            };
        }

        public override bool Equals(object obj)
        {
            ApplicationControlSettings settings = obj as ApplicationControlSettings;
            if (settings == null)
            {
                return false;
            }

            if (ReferenceEquals(this, settings))
            {
                return true;
            }

            // Rule order is ignored, so two settings whose lists hold the same rules in a
            // different order are equal.
            return AskNotify == settings.AskNotify
                   && Mode == settings.Mode
                   && State == settings.State
                   && Data.UnorderedSequenceEqual(settings.Data);
        }

        public override int GetHashCode()
        {
            return this.CalcHash(Data, Mode, State, AskNotify);
        }

        public ApplicationControlSettings()
        {

        }

        public ApplicationControlSettings(ApplicationControlSettings other)
        {
            if (other == null)
            {
                // A null source leaves every property null, including Data.
                return;
            }

            AskNotify = other.AskNotify;
            Mode = other.Mode;
            State = other.State;
            if (other.Data != null)
            {
                Data = other.Data.Select(item => new ApplicationControlRuleItem(item)).ToList();
            }
        }

        public AppCtrlSettings Convert()
        {
            AppCtrlSettings settings = new AppCtrlSettings
            {
                AskNotify = AskNotify,
                State = (int?)State,
                Mode = (int?)Mode
            };
            // When Data is null, Rules is left as AppCtrlSettings sets it by itself.
            if (Data != null)
            {
                settings.Rules = Data.Select(data => data.Convert()).ToList();
            }
            return settings;
        }

        public static ApplicationControlSettings Convert(AppCtrlSettings value)
        {
            if (value == null)
            {
                return GetDefault();
            }
            ApplicationControlSettings result = new ApplicationControlSettings
            {
                AskNotify = value.AskNotify,
                State = (UserType?)value.State,
                Mode = (ListMode?)value.Mode,
                Data = new List<ApplicationControlRuleItem>()
            };

            // Data already starts as an empty list, so a null Rules yields an empty list, not a
            // null one.
            if (value.Rules != null)
            {
                result.Data = value.Rules.Select(ApplicationControlRuleItem.Convert).ToList();
            }

            return result;
        }
    }
}
