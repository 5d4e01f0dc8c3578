/*
 * Declares the WCF contract for tenants: creating, reading, updating and deleting them, and
 * generating or checking their identifiers. CreateTenant and UpdateTenant both take and return a
 * TenantContract, so each write hands a tenant object back to the caller.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "TenantChannel")]
    public interface ITenantWcfController
    {
        [OperationContract(Name = "CreateTenant")]
        TenantContract CreateTenant(TenantContract tenant);

        /// <summary>
        /// Tenant ids and login ids arrive as two separate long arrays in the same call.
        /// </summary>
        [OperationContract(Name = "DeleteTenants")]
        void DeleteTenants(long[] tenantIds, long[] loginIds);

        [OperationContract(Name = "GenerateTenantIdentifier")]
        string GenerateTenantIdentifier(string tenantName);

        [OperationContract(Name = "GenerateTenantCustomerIdentifier")]
        string GenerateTenantCustomerIdentifier(string tenantName);

        [OperationContract(Name = "IsTenantIdentifierAvailable")]
        bool IsTenantIdentifierAvailable(string tenantIdentifier);

        [OperationContract(Name = "IsTenantCustomIdentifierAvailable")]
        bool IsTenantCustomIdentifierAvailable(string customIdentifier);

        [OperationContract(Name = "ReadTenantByCustomerIdentifier")]
        TenantContract ReadTenantByCustomerIdentifier(string customIdentifier);

        /// <summary>
        /// The wire name is ReadTenantByLoginName, while the C# method is ReadTenantByLoginId and
        /// takes an int. Clients must call it by the wire name.
        /// </summary>
        [OperationContract(Name = "ReadTenantByLoginName")]
        TenantContract ReadTenantByLoginId(int loginId);

        [OperationContract(Name = "ReadTenants")]
        List<TenantContract> ReadTenants();

        [OperationContract(Name = "UpdateTenant")]
        TenantContract UpdateTenant(TenantContract tenant);
    }
}
