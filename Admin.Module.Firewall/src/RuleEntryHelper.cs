/*
 * Supplies the built-in firewall rules: an XML file embedded in the assembly is deserialized once
 * into Rule records, and GetDefaultRules turns the chosen records into FirewallRuleViewModel
 * objects with localized names, each paired with a flag telling whether it starts selected.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall
{
    #region Data-Model

    /// <summary>
    /// One record of the embedded rule file; the int members hold raw numbers that GetDefaultRules
    /// casts to the UseCase, Access, Protocol and Direction enums, and a DefSel of 1 marks a rule
    /// as selected by default.
    /// </summary>
    public class Rule
    {
        public int ID { get; set; }
        public int DefSel { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public int UseCase { get; set; }
        public int Access { get; set; }
        public string ApplicationName { get; set; }
        public string StartPort { get; set; }
        public string EndPort { get; set; }
        public int Protocol { get; set; }
        public int Direction { get; set; }
        public string ReferenceApplication { get; set; }
        public string IPRangeStart { get; set; }
        public string IPRangeEnd { get; set; }
        public bool PreventEditing { get; set; }
    }

    /// <summary>
    /// XmlSerializer expects the document element to be NewDataSet, with each list entry read from
    /// a child element named Rule.
    /// </summary>
    [XmlRoot("NewDataSet")]
    public class RuleData : List<Rule> { }

    #endregion

    public static class RuleEntryHelper
    {
        /// <summary>
        /// Cache filled on the first read of Rules and kept for the rest of the process.
        /// </summary>
        private static RuleData _rules;

        /// <summary>
        /// Swaps the placeholders {1} to {8} for localized texts, e.g. a name "{4} {2}" becomes the
        /// RuleDefault text, a space, then the RuleAllPorts text; all other text is left as it is.
        /// </summary>
        private static string ReplaceRuleText(string item)
        {
            item = item.Replace("{1}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleSystem"));
            item = item.Replace("{2}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleAllPorts"));
            item = item.Replace("{3}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleNet"));
            item = item.Replace("{4}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleDefault"));
            item = item.Replace("{5}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleFilePrinter"));
            item = item.Replace("{6}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleRemoteDesktop"));
            item = item.Replace("{7}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleAllUser"));
            item = item.Replace("{8}", Controls.Helpers.ResHelper<Res>.Get("RuleEntryHelper.RuleUserBased"));

            return item;
        }

        private static RuleData Rules
        {
            get
            {
                if (_rules != null) return _rules;
                // The resource name is the RuleData namespace plus
                // ".Resources.DefaultFirewallRules.xml"; when no such resource exists the reader
                // is given Stream.Null instead of a null stream.
                using (XmlReader reader = XmlReader.Create(
                        (typeof(RuleData).Assembly.GetManifestResourceStream(
                            typeof(RuleData).Namespace + ".Resources.DefaultFirewallRules.xml") ??
                        Stream.Null)))
                {
                    var serializer = new XmlSerializer(typeof(RuleData));
                    _rules = serializer.Deserialize(reader) as RuleData;
                }

                return _rules;
            }
        }

        public static IEnumerable<ItemPair<FirewallRuleViewModel, bool>> GetDefaultRules()
        {
            // Only records whose ID is 1 are kept; ToArray runs the query at once, so each call
            // builds new view models sorted by Name.
            return (from r in Rules
                    where r.ID == 1
                    select new ItemPair<FirewallRuleViewModel, bool>(
                        new FirewallRuleViewModel(new FirewallRule
                        {
                            Name = ReplaceRuleText(r.Name),
                            Description = ReplaceRuleText(r.Description),
                            UseCase = (UseCase)r.UseCase,
                            Access = (Access)r.Access,
                            ApplicationNames = r.ApplicationName,
                            StartPort = r.StartPort,
                            EndPort = r.EndPort,
                            Protocol = (Protocol)r.Protocol,
                            Direction = (Direction)r.Direction,
                            ReferenceApplications = r.ReferenceApplication,
                            IPRangeStart = r.IPRangeStart,
                            IPRangeEnd = r.IPRangeEnd,
                            PreventEditing = r.PreventEditing
                        }), r.DefSel == 1)).OrderBy(item => item.Key.Name)
                       .ToArray();
        }
    }
}
