using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that adds or edits a mail group.
    /// </summary>
    public interface IMailgroupDialogViewModel
    {
        string Name { get; }

        string Recipients { get; }

        long? TenantId { get; }

        void Init(MailGroupItemViewModel mailGroupItemViewModel, TenantItem[] tenants);

        void Init(TenantItem[] tenants);

        bool IsValid();
    }
}
