/*
 * Describes one policy rule stored for a server as a data contract. It covers the use case,
 * access, protocol and direction, the port and IP ranges, the time window and days, and the
 * identifying details of an application, installer or folder. The rule can point to a parent
 * policy. IDParam pairs ServerName with ID and is cached on first read. IsSame decides whether two
 * policy rows describe the same target, judged by the fields that matter for the new row's use
 * case.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TP = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class PolicyItem
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public String? ServerName { get; set; }

        [DataMember]
        public String? PolicyName { get; set; }

        [DataMember]
        public String? Description { get; set; }

        [DataMember]
        public TP.UseCase UseCase { get; set; }

        [DataMember]
        public TP.Access Access { get; set; }

        [DataMember]
        public String? ApplicationName { get; set; }

        [DataMember]
        public String? StartPort { get; set; }

        [DataMember]
        public String? EndPort { get; set; }

        [DataMember]
        public TP.Protocol Protocol { get; set; }

        [DataMember]
        public TP.Direction Direction { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public DateTime? EndTime { get; set; }

        [DataMember]
        public Days Days { get; set; }

        [DataMember]
        public string? ReferenceApplication { get; set; }

        [DataMember]
        public string? IPRangeStart { get; set; }

        [DataMember]
        public string? IPRangeEnd { get; set; }

        [DataMember]
        public String? ApplicationVendor { get; set; }

        [DataMember]
        public String? ApplicationMD5 { get; set; }

        [DataMember]
        public String? ApplicationProductName { get; set; }

        [DataMember]
        public String? ApplicationCopyright { get; set; }

        [DataMember]
        public String? ApplicationVersionStart { get; set; }

        [DataMember]
        public String? ApplicationVersionEnd { get; set; }

        [DataMember]
        public string? ApplicationPath { get; set; }

        [DataMember]
        public bool? ApplicationSubPath { get; set; }

        [DataMember]
        public Int32? ParentPolicy { get; set; }


        [XmlIgnore]
        [IgnoreDataMember]
        private IDParam? _idParam;

        /// <summary>
        /// Built from ServerName and ID on first access and cached; later changes to either are not
        /// reflected.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => (IDParam)(_idParam ?? (_idParam = new IDParam(this.ServerName!, this.ID))); // PRQA S 3985

        /// <summary>
        /// Only dataRow's UseCase picks which fields are compared, and oldRow's compared strings
        /// are dereferenced directly, so they must be non-null. The checks run in a fixed order:
        /// application or filename-extension flags first, then installer, then Outlook or user
        /// folder. A row with none of these flags always yields false.
        /// </summary>
        public static bool IsSame(PolicyItem oldRow, PolicyItem dataRow, bool checkAll)
        { // PRQA S 3631 5
            TP.UseCase usecases = dataRow.UseCase;
            // With checkAll true, six application fields plus Description must all match. With
            // checkAll false, a match on ApplicationName alone, or on a non-empty ApplicationMD5,
            // is enough.
            if(usecases.HasFlag(TP.UseCase.FlagApplication) || usecases.HasFlag(TP.UseCase.FlagFilenameExtension))
            {
                if (checkAll && oldRow.ApplicationCopyright!.Equals(dataRow.ApplicationCopyright!) &&
                                 oldRow.ApplicationMD5!.Equals(dataRow.ApplicationMD5!) &&
                                 oldRow.ApplicationName!.Equals(dataRow.ApplicationName!) &&
                                 oldRow.ApplicationProductName!.Equals(dataRow.ApplicationProductName!) &&
                                 oldRow.ApplicationVersionEnd!.Equals(dataRow.ApplicationVersionEnd!) &&
                                 oldRow.ApplicationVersionStart!.Equals(dataRow.ApplicationVersionStart!) &&
                                 oldRow.Description!.Equals(dataRow.Description!))
                {
                    return true;
                }
                // Reached when checkAll is false, or when checkAll is true but some field
                // differed; in the latter case this block is skipped and the method returns false.
                // Example: names "x" and "x" with differing MD5s yield true here.
                if (!checkAll)
                {
                    if (oldRow.ApplicationName!.Equals(dataRow.ApplicationName!))
                    {
                        return true;
                    }
                    // An empty or null MD5 on dataRow never counts as a match, so two rows without
                    // hashes are not equated through this check.
                    if (!String.IsNullOrEmpty(dataRow.ApplicationMD5) &&
                        oldRow.ApplicationMD5!.Equals(dataRow.ApplicationMD5!))
                    {
                        return true;
                    }
                }
            }
            else if(usecases.HasFlag(TP.UseCase.FlagInstaller))
            {
                // For installers only the vendor identifies the target; the strict check also
                // requires an equal Description.
                if (checkAll && oldRow.ApplicationVendor!.Equals(dataRow.ApplicationVendor!) &&
                                 oldRow.Description!.Equals(dataRow.Description!))
                {
                    return true;
                }
                if (!checkAll)
                {
                    return oldRow.ApplicationVendor!.Equals(dataRow.ApplicationVendor!);
                }
            }
            else if(usecases.HasFlag(TP.UseCase.FlagFolderOutlook) ||
                    usecases.HasFlag(TP.UseCase.FlagFolderUser))
            {
                // The strict check for folders also compares the nullable ApplicationSubPath with
                // ==, so two nulls count as equal, but null and false do not.
                if (checkAll && oldRow.ApplicationPath!.Equals(dataRow.ApplicationPath!) &&
                                 oldRow.Description!.Equals(dataRow.Description!) &&
                                 oldRow.ApplicationSubPath == dataRow.ApplicationSubPath)
                {
                    return true;
                }
                if (!checkAll)
                {
                    // Without checkAll, the path alone decides, so two rules for the same folder
                    // match even if ApplicationSubPath differs.
                    return oldRow.ApplicationPath!.Equals(dataRow.ApplicationPath!);
                }
            }
            // Reached when no use-case branch applies, or when checkAll was set and a compared
            // field differed.
            return false;
        }
    }
}
