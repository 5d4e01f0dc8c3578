/*
 * Carries a URL together with two separate string lists, one of category tags and one of category
 * names.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    public sealed class ContentExtendedData
    {
        public string Url { get; set; }

        public List<string> CategoryTags { get; set; }

        public List<string> CategoryNames { get; set; }
    }
}
