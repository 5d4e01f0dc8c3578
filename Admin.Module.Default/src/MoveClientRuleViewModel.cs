/*
 * Wraps a MoveClientRule for editing, and each property reads and writes the rule directly. Edits
 * therefore land on the passed-in object at once, with no copy or commit step. Setters skip
 * unchanged values and raise a change notice otherwise. ClientType and RuleType are held as ints
 * on the rule and cast to enums here. IsValid checks the two required pattern fields and refreshes
 * their bindings.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientmoverule;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public class MoveClientRuleViewModel : ValidationViewModel
    {
        /// <summary>
        /// The rule must not be null, because every property dereferences it.
        /// </summary>
        public MoveClientRuleViewModel(MoveClientRule rule)
        {
            Rule = rule;
        }

        public MoveClientRule Rule { get; }

        /// <summary>
        /// An empty group pattern fails validation with the shared Common.FieldMayNotBeEmpty
        /// message.
        /// </summary>
        [LocalizableRequired(typeof(Res), "Common.FieldMayNotBeEmpty")]
        public string GroupPattern
        {
            get => Rule.GroupPattern;
            set
            {
                if (Rule.GroupPattern == value)
                    return;

                Rule.GroupPattern = value;
                NotifyPropertyChanged(nameof(GroupPattern));
            }
        }

        /// <summary>
        /// Same required rule and message as GroupPattern.
        /// </summary>
        [LocalizableRequired(typeof(Res), "Common.FieldMayNotBeEmpty")]
        public string ClientPattern
        {
            get => Rule.ClientPattern;
            set
            {
                if (Rule.ClientPattern == value)
                    return;

                Rule.ClientPattern = value;
                NotifyPropertyChanged(nameof(ClientPattern));
            }
        }

        public bool Enabled
        {
            get => Rule.Enabled;
            set
            {
                if (Rule.Enabled == value)
                    return;

                Rule.Enabled = value;
                NotifyPropertyChanged(nameof(Enabled));
            }
        }

        public int Priority
        {
            get => Rule.Priority;
            set
            {
                if (Rule.Priority == value)
                    return;

                Rule.Priority = value;
                NotifyPropertyChanged(nameof(Priority));
            }
        }


        public ClientType ClientType
        {
            // The stored int is cast without a range check, so a value with no matching member
            // comes back as an unnamed enum value.
            get => (ClientType) Rule.ClientType;
            set
            {
                // Compared as ints, so selecting the same choice again raises no notice.
                if (Rule.ClientType == (int) value)
                    return;

                Rule.ClientType = (int) value;
                NotifyPropertyChanged(nameof(ClientType));
            }
        }

        public RuleType RuleType
        {
            get => (RuleType) Rule.RuleType;
            set
            {
                if (Rule.RuleType == (int) value)
                    return;

                Rule.RuleType = (int) value;
                NotifyPropertyChanged(nameof(RuleType));
            }
        }


        public bool IsValid()
        {
            // Only the two pattern fields are validated, since Enabled, Priority and the enum
            // values carry no rules. The notice that follows makes the bound views re-read both
            // fields after validation.
            var result = Validate(nameof(ClientPattern), nameof(GroupPattern));
            NotifyPropertyChanged(nameof(ClientPattern), nameof(GroupPattern));
            return result;
        }
    }
}
