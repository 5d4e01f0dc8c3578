using System;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Base of the *Requests classes: each reaches the servers through the RequestManager's
    /// ServiceManager.
    /// </summary>
    public abstract class MmsRequestClient
    {
        protected MmsRequestClient(RequestManager requestManager)
        {
            RequestManager = requestManager;
        }

        protected RequestManager RequestManager { get; }

        /// <summary>
        /// Lays the servers' rows end to end in the order of counts and cuts out page pageIndex
        /// (1-based; 0 counts as the first page). Every server gets an entry, with Limit 0 when
        /// none of its rows is on the page. Without a page size each server delivers its rows
        /// from the start, up to its query page size. Returns the number of rows of all servers.
        /// </summary>
        private protected int GetPaging(IDictionary<string, int> counts, int pageIndex, int? pageSize,
            out IDictionary<string, DbPaging> paging)
        {
            paging = new Dictionary<string, DbPaging>(StringComparer.OrdinalIgnoreCase);
            var total = 0;

            if (pageSize == null || pageSize < 1)
            {
                foreach (var count in counts)
                {
                    paging[count.Key] = new DbPaging
                    {
                        Offset = 0,
                        Limit = Math.Min(count.Value, RequestManager.GetPageSize(count.Key))
                    };
                    total += count.Value;
                }

                return total;
            }

            var start = (Math.Max(pageIndex, 1) - 1) * pageSize.Value;
            var end = start + pageSize.Value;
            foreach (var count in counts)
            {
                var first = Math.Min(Math.Max(start - total, 0), count.Value);
                var last = Math.Max(Math.Min(end - total, count.Value), first);
                paging[count.Key] = new DbPaging { Offset = first, Limit = last - first };
                total += count.Value;
            }

            return total;
        }
    }
}
