/*
 * Classifies report senders, and for some checks a sender paired with a report state, into yes/no
 * answers by comparing them against fixed sets of TabReport.Sender and TabReport.State values.
 * Each method stands alone and shares no state with the others. IsInfoAndError takes a separate
 * isExchange flag rather than working it out itself. Most methods are extension methods on
 * TabReport.Sender, while IsQuarantine and IsQuarantineContent are plain static methods that take
 * both values as arguments. A state outside a method's list yields false, as does a sender outside
 * a positive list; the switches in IsVirus, IsQuarantine and IsQuarantineContent instead list
 * excluded senders, so every other sender is judged on state alone.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    public static class  ReportSenderExtension
    {
        /// <summary>
        /// True for eight sender values; Sender19 from this set is also the sender IsInfoAndError
        /// matches when its isExchange flag is true.
        /// </summary>
        public static bool IsExchange(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender17
                || sender == TabReport.Sender.Sender23
                || sender == TabReport.Sender.Sender19
                || sender == TabReport.Sender.Sender16
                || sender == TabReport.Sender.Sender14
                || sender == TabReport.Sender.Sender32
                || sender == TabReport.Sender.Sender18
                || sender == TabReport.Sender.Sender25;
        }

        public static bool IsPolicyManager(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender12
                || sender == TabReport.Sender.Sender11
                || sender == TabReport.Sender.Sender10;
        }

        /// <summary>
        /// Neither Sender7 nor Sender9 appears in the sender lists of IsRemoveVirusEnabled or
        /// IsMoveToQuarantineEnabled, so both of those methods return false for them whatever the
        /// state.
        /// </summary>
        public static bool IsFirewall(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender7
                || sender == TabReport.Sender.Sender9;
        }

        /// <summary>
        /// Sender8 is also one of the senders IsVirus rejects before looking at the state, so a
        /// report from it is never counted as a virus.
        /// </summary>
        public static bool IsWeb(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender8;
        }

        /// <summary>
        /// Sender15 is the only sender with its own state list in IsMoveToQuarantineEnabled, and it
        /// is absent from the sender list of IsRemoveVirusEnabled.
        /// </summary>
        public static bool IsBehaviorBlocker(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender15;
        }

        /// <summary>
        /// Sender5 belongs to the sender lists of both IsRemoveVirusEnabled and
        /// IsMoveToQuarantineEnabled.
        /// </summary>
        public static bool IsMail(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender5;
        }

        public static bool IsBankGuard(this TabReport.Sender sender)
        {
            return sender == TabReport.Sender.Sender21;
        }

        /// <summary>
        /// Rejects Sender2, Sender6 and Sender8 outright, then decides from the state alone; for
        /// example Sender0 with State9 gives true, while Sender8 with State9 gives false.
        /// </summary>
        public static bool IsVirus(this TabReport.Sender sender, TabReport.State state)
        {
            switch(sender)
            {
                // Stacked case labels share the one return false, so another excluded sender needs
                // only another label here.
                case  TabReport.Sender.Sender2:
                case TabReport.Sender.Sender6:
                case TabReport.Sender.Sender8:
                    return false;
            }
            // Fifteen states count as a virus report; the list shares State7, State9, State17 and
            // State28 with IsQuarantine.
            return state == TabReport.State.State1
                || state == TabReport.State.State2
                || state == TabReport.State.State4
                || state == TabReport.State.State7
                || state == TabReport.State.State9
                || state == TabReport.State.State16
                || state == TabReport.State.State79
                || state == TabReport.State.State80
                || state == TabReport.State.State18
                || state == TabReport.State.State17
                || state == TabReport.State.State27
                || state == TabReport.State.State28
                || state == TabReport.State.State34
                || state == TabReport.State.State37
                || state == TabReport.State.State21;
        }

        /// <summary>
        /// The flag picks which sender the first test accepts: Sender19 when true, Sender2 when
        /// false, while Sender6 and Sender13 count either way. Example: Sender2 with isExchange
        /// true gives false, and Sender19 with isExchange false gives false.
        /// </summary>
        public static bool IsInfoAndError(this TabReport.Sender sender, bool isExchange)
        {
            return (isExchange ? sender == TabReport.Sender.Sender19 : sender == TabReport.Sender.Sender2)
                || sender == TabReport.Sender.Sender6
                || sender == TabReport.Sender.Sender13;
        }

        /// <summary>
        /// Not declared with this, so it is called as ReportSenderExtension.IsQuarantine(sender,
        /// state). It excludes Sender2 and Sender6, then accepts thirteen states.
        /// </summary>
        public static bool IsQuarantine(TabReport.Sender sender, TabReport.State state)
        {
            switch (sender)
            {
                case TabReport.Sender.Sender2:
                case TabReport.Sender.Sender6:
                    return false;
            }
            return state == TabReport.State.State6
                || state == TabReport.State.State7
                || state == TabReport.State.State8
                || state == TabReport.State.State9
                || state == TabReport.State.State10
                || state == TabReport.State.State11
                || state == TabReport.State.State12
                || state == TabReport.State.State13
                || state == TabReport.State.State14
                || state == TabReport.State.State15
                || state == TabReport.State.State17
                || state == TabReport.State.State28
                || state == TabReport.State.State33;
        }

        /// <summary>
        /// Same sender exclusions as IsQuarantine but a narrower state list: State9, State11 and
        /// State17 are missing, so Sender0 with State9 passes IsQuarantine yet fails here. Every
        /// state accepted here is also accepted by IsQuarantine.
        /// </summary>
        public static bool IsQuarantineContent(TabReport.Sender sender, TabReport.State state)
        {
            switch (sender)
            {
                case TabReport.Sender.Sender2:
                case TabReport.Sender.Sender6:
                    return false;
            }
            return state == TabReport.State.State6
                || state == TabReport.State.State7
                || state == TabReport.State.State8
                || state == TabReport.State.State10
                || state == TabReport.State.State12
                || state == TabReport.State.State13
                || state == TabReport.State.State14
                || state == TabReport.State.State15
                || state == TabReport.State.State28
                || state == TabReport.State.State33;
        }

        /// <summary>
        /// Needs both one of the ten listed senders and one of the thirteen listed states; any
        /// other sender reaches the final return false without the state being checked. Example:
        /// Sender0 with State17 gives true, Sender0 with State16 gives false.
        /// </summary>
        public static bool IsRemoveVirusEnabled(this TabReport.Sender sender, TabReport.State state)
        {
            if (sender == TabReport.Sender.Sender0
              || sender == TabReport.Sender.Sender1
              || sender == TabReport.Sender.Sender5
              || sender == TabReport.Sender.Sender14
              || sender == TabReport.Sender.Sender16
              || sender == TabReport.Sender.Sender17
              || sender == TabReport.Sender.Sender18
              || sender == TabReport.Sender.Sender23
              || sender == TabReport.Sender.Sender25
              || sender == TabReport.Sender.Sender38)
            {
                if (state == TabReport.State.State1
                    || state == TabReport.State.State2
                    || state == TabReport.State.State4
                    || state == TabReport.State.State9
                    || state == TabReport.State.State14
                    || state == TabReport.State.State15
                    || state == TabReport.State.State17
                    || state == TabReport.State.State18
                    || state == TabReport.State.State20
                    || state == TabReport.State.State21
                    || state == TabReport.State.State34
                    || state == TabReport.State.State37
                    || state == TabReport.State.State79)
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Picks a state list by sender: Sender15 has its own, eleven senders share a second list,
        /// and every other sender returns false.
        /// </summary>
        public static bool IsMoveToQuarantineEnabled(this TabReport.Sender sender, TabReport.State state)
        {
            switch (sender)
            {
                case TabReport.Sender.Sender15:
                    // This list includes State0 and State36, which no other list in this class
                    // accepts.
                    if (state == TabReport.State.State0
                        || state == TabReport.State.State1
                        || state == TabReport.State.State2
                        || state == TabReport.State.State4
                        || state == TabReport.State.State9
                        || state == TabReport.State.State14
                        || state == TabReport.State.State15
                        || state == TabReport.State.State16
                        || state == TabReport.State.State18
                        || state == TabReport.State.State34
                        || state == TabReport.State.State36
                        || state == TabReport.State.State37)
                        return true;
                    return false;
                // Compared with IsRemoveVirusEnabled this sender list adds Sender32, and the state
                // list below adds State16, State69 and State72 but drops State17. So Sender0 with
                // State17 gives true for removal but false here, and Sender32 can give true here
                // but never for removal.
                case TabReport.Sender.Sender0:
                case TabReport.Sender.Sender1:
                case TabReport.Sender.Sender5:
                case TabReport.Sender.Sender14:
                case TabReport.Sender.Sender16:
                case TabReport.Sender.Sender17:
                case TabReport.Sender.Sender18:
                case TabReport.Sender.Sender23:
                case TabReport.Sender.Sender25:
                case TabReport.Sender.Sender32:
                case TabReport.Sender.Sender38:
                    if (state == TabReport.State.State1
                     || state == TabReport.State.State2
                     || state == TabReport.State.State4
                     || state == TabReport.State.State9
                     || state == TabReport.State.State14
                     || state == TabReport.State.State15
                     || state == TabReport.State.State16
                     || state == TabReport.State.State18
                     || state == TabReport.State.State20
                     || state == TabReport.State.State21
                     || state == TabReport.State.State34
                     || state == TabReport.State.State37
                     || state == TabReport.State.State69
                     || state == TabReport.State.State72
                     || state == TabReport.State.State79)
                        return true;
                    return false;

                case TabReport.Sender.Sender40:
                    return false;

                default:
                    return false;
            }
        }
    }
}
