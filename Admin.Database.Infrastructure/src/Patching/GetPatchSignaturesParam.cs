/*
 * Serializable query for patch signatures. Every flag is a plain bool that defaults to false, so a
 * freshly constructed instance asks for none of the optional columns and leaves deprecated
 * signatures in. Callers must set to true each column they want and ExcludeDeprecated if
 * deprecated ones should be dropped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// Asks for patch signatures. The Visible flags name the columns the server fills.
    /// </summary>
    [DataContract]
    public class GetPatchSignaturesParam
    {
        [DataMember] public bool TitleVisible { get; set; }

        [DataMember] public bool DescriptionVisible { get; set; }

        [DataMember] public bool HyperlinkVisible { get; set; }

        [DataMember] public bool LanguageVisible { get; set; }

        [DataMember] public bool LicenseUrlVisible { get; set; }

        [DataMember] public bool MD5Visible { get; set; }

        [DataMember] public bool PlatformVisible { get; set; }

        [DataMember] public bool ArchitectureVisible { get; set; }

        /// <summary>
        /// When false, which is the default, deprecated signatures are not filtered out.
        /// </summary>
        [DataMember] public bool ExcludeDeprecated { get; set; }
    }
}
