namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

    /// <summary>
    /// Lookups such as ResHelper&lt;Res&gt;.Get go through the generic base; the members below name
    /// the tenant messages that validation attributes use.
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
        public static string msgInvalidInput => Get("TenantManagement.msgInvalidInput");
        public static string msgIdentifierIsEmpty => Get("TenantManagement.msgIdentifierIsEmpty");
        public static string msgIdentIsNotUnique => Get("TenantManagement.msgIdentIsNotUnique");
        public static string msgTenantNameIsEmpty => Get("TenantManagement.msgTenantNameIsEmpty");
    }
}
