/*
 * Display wrapper around an InstallPackage record for a package list. It formats the size in
 * binary units, strips the file name down to its last path segment, and derives pending and
 * deleted flags from the download link and created state. It also maps the package type to a
 * localized label and resolves the tenant's display name once, in the constructor.
 */
using System.Collections.Generic;
using System.IO;

using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

using static Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>;
using ModuleResHelper = Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources.Res>;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed class InstallPackageViewModel
    {
        public InstallPackageViewModel(InstallPackage item, IEnumerable<ClientTreeItem> tenants)
        {
            Item = item;
            // Resolved once here, so later changes to the tenant list do not change the shown
            // name.
            TenantName = GetTenantName(item, tenants);
        }

        public string FileSize
        {
            get
            {
                // A missing size shows as an empty string, not zero.
                if (!Item.FileSizeBytes.HasValue)
                {
                    return string.Empty;
                }

                // Thresholds are powers of 1024: under 1024 is bytes, under 1,048,576 kilobytes,
                // under 1,073,741,824 megabytes, and anything larger gigabytes. The unit text
                // follows the number with no space.
                if (Item.FileSizeBytes < 1024)
                {
                    return string.Format("{0:0.##}{1}", Item.FileSizeBytes, Get("Common.Bytes"));
                }
                
                if (Item.FileSizeBytes < (1024 * 1024))
                {
                    return string.Format("{0:0.##}{1}", Item.FileSizeBytes / 1024, Get("Common.KiloBytes"));
                }

                if (Item.FileSizeBytes < (1024 * 1024 * 1024))
                {
                    return string.Format("{0:0.##}{1}", Item.FileSizeBytes / (1024 * 1024), Get("Common.MegaBytes"));
                }

                return string.Format("{0:0.##}{1}", Item.FileSizeBytes / (1024 * 1024 * 1024), Get("Common.GigaBytes"));
            }
        }

        public InstallPackage Item { get; set; }
        /// <summary>
        /// FileInfo.Name keeps only the last path segment, so "C:\pkgs\setup.exe" shows as
        /// "setup.exe". The constructor throws on a null or empty FileName.
        /// </summary>
        public string RealFileName => new FileInfo(Item.FileName).Name;
        private bool IsPackageExisting => !string.IsNullOrEmpty(Item.DownloadLink);
        /// <summary>
        /// With no download link, a package not yet created counts as pending and one already
        /// created counts as deleted. A package with a link is neither.
        /// </summary>
        public bool IsPending => !IsPackageExisting && !Item.IsCreated;
        public bool IsDeleted => Item.IsCreated && !IsPackageExisting;

        public string PackageType
        {
            get
            {
                switch (Item.Type)
                {
                    case InstallPackageType.ALX_FULL:
                        return ModuleResHelper.Get("ManageInstallPackagesDialog.WindowsLightAgent");

                    case InstallPackageType.LIN_05_FULL:
                        return ModuleResHelper.Get("ManageInstallPackagesDialog.LinuxLightAgent");

                    case InstallPackageType.LIN_05_ONACCESS:
                        return ModuleResHelper.Get("ManageInstallPackagesDialog.LinuxFullAgent");

                    case InstallPackageType.MAC_FULL:
                        return ModuleResHelper.Get("ManageInstallPackagesDialog.MacFullAgent");

                    case InstallPackageType.AVK_FULL:
                        return ModuleResHelper.Get("ManageInstallPackagesDialog.WindowsFullAgent");

                    default:
                        // Any type not listed above throws when the label is read, including when
                        // a binding reads it.
                        throw new System.NotSupportedException($"{Item.Type} is not supported");
                }
            }
        }

        public string TenantName { get; }

        private static string GetTenantName(InstallPackage installPackage, IEnumerable<ClientTreeItem> tenants)
        {
            // The tenant is matched on TenantId, and the converter receives whatever Find returns
            // for that match.
            return ClientTreeItemToDisplayNameConverter.Convert(tenants.Find(t => t.TenantId == installPackage.TenantId));
        }
    }
}
