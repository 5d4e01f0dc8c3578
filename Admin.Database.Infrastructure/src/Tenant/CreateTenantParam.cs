/*
 * Plain parameter holders for tenant operations, with no validation and no defaults. Operations on
 * one server carry a ServerName, while lookups carry a ServerNames list that starts null unless
 * the caller sets it.
 */
using System;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant
{
    public class CreateTenantParam
    {
        public String ServerName { get; set; }
        public TenantItem Tenant { get; set; }
    }

    public class IsIdentifierAvailableParam
    {
        public List<String> ServerNames { get; set; }
        public String Identifier { get; set; }
    }

    public class ReadTenantsByLoginParam
    {
        public List<String> ServerNames { get; set; }
        public Int32 LoginId { get; set; }
    }

    public class ReadTenantsByIdentifierParam
    {
        public List<String> ServerNames { get; set; }
        public String Identifier { get; set; }
    }

    public class GenerateTenantIdentifierParam
    {
        public String ServerName { get; set; }
        public String TenantName { get; set; }
    }
}
