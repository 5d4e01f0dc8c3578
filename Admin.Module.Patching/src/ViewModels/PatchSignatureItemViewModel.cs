/*
 * Adapts one patch signature for display in the patching grid and its details dialog. Almost every
 * property reads straight through to the wrapped signature, so the values always reflect that
 * object. Priority and Blacklisted are the only writable ones, and they write back into the
 * signature. Yes/No and patch/installer texts are looked up from the shared resources on every
 * read. Children is a collection created once per instance and filled from outside, which lets the
 * grid nest superseded patches under this one.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// Wraps one PatchSignature for display. Children holds the patches it supersedes once they
    /// are loaded.
    /// </summary>
    public class PatchSignatureItemViewModel : ViewModel
    {
        private PatchSignature _patchSignatureItem;
        /// <summary>
        /// Readonly and created with the instance, so bindings to Children never see the collection
        /// itself replaced, only its contents.
        /// </summary>
        private readonly ObservableCollectionEx<PatchSignatureItemViewModel> _children = new ObservableCollectionEx<PatchSignatureItemViewModel>();

        public PatchSignatureItemViewModel(PatchSignature sig)
        {
            // No null check; with a null signature every read-through property throws.
            _patchSignatureItem = sig;
        }

        public PatchSignature PatchSignatureItem
        {
            get { return _patchSignatureItem; }
            set
            {
                if (_patchSignatureItem != value)
                {
                    _patchSignatureItem = value;
                    // Only PatchSignatureItem is announced; the properties that read through it,
                    // such as Title or Blacklisted, raise no notice of their own here.
                    NotifyPropertyChanged(nameof(PatchSignatureItem));
                }
            }
        }

        public ObservableCollectionEx<PatchSignatureItemViewModel> Children
        {
            get { return _children; }
        }

        public bool HasDetails
        {
            get { return _patchSignatureItem.HasDetails; }
        }

        public int ID
        {
            get { return _patchSignatureItem.ID; }
        }

        public IDParam IDParam
        {
            get { return _patchSignatureItem.IDParam; }
        }

        public string Title
        {
            get { return _patchSignatureItem.Title; }
        }

        public string Description
        {
            get { return _patchSignatureItem.Description; }
        }

        public string VendorID
        {
            // Returns the same Vendor text as the Vendor property below.
            get { return _patchSignatureItem.Vendor; }
        }

        /// <summary>
        /// The grid's vendor column reads this name.
        /// </summary>
        public string Vendor
        {
            get { return _patchSignatureItem.Vendor; }
        }

        public string Product
        {
            get { return _patchSignatureItem.Product; }
        }

        public string Hyperlink
        {
            get { return _patchSignatureItem.Hyperlink; }
        }

        /// <summary>
        /// The patch's link, which the grid's title and info columns open. The request returns no
        /// link of the vendor or the product, so VendorUrl and ProductUrl stay null and those
        /// columns show their text only.
        /// </summary>
        public string TitleUrl
        {
            get { return _patchSignatureItem.Hyperlink; }
        }

        public string InfoUrl
        {
            get { return _patchSignatureItem.Hyperlink; }
        }

        public string VendorUrl
        {
            get { return null; }
        }

        public string ProductUrl
        {
            get { return null; }
        }

        public string LicenseUrl
        {
            get { return _patchSignatureItem.LicenseUrl; }
        }

        public string MD5
        {
            get { return _patchSignatureItem.MD5; }
        }

        public DateTime ReleaseDate
        {
            get { return _patchSignatureItem.ReleaseDate; }
        }

        public string LanguageString
        {
            get { return PpxLanguageToStringConverter.Convert(_patchSignatureItem.Language); }
        }

        public string PlatformString
        {
            // Platform and architecture show the ToString of the value, with no resource lookup.
            get { return _patchSignatureItem.Platform.ToString(); }
        }

        public string ArchitectureString
        {
            get { return _patchSignatureItem.Architecture.ToString(); }
        }

        public TabPpxpls.Criticality Priority
        {
            // Priority is another name for the signature's Criticality; writing it changes the
            // wrapped signature itself.
            get { return _patchSignatureItem.Criticality; }
            set
            {
                if (_patchSignatureItem.Criticality != value)
                {
                    _patchSignatureItem.Criticality = value;
                    NotifyPropertyChanged(nameof(Priority));
                }
            }
        }

        public bool Blacklisted
        {
            get { return _patchSignatureItem.Blacklisted; }
            set
            {
                if (_patchSignatureItem.Blacklisted != value)
                {
                    _patchSignatureItem.Blacklisted = value;
                    // BlacklistedString is derived from Blacklisted, so both names are raised
                    // together; otherwise the grid column and its filter would keep the old Yes/No
                    // text.
                    NotifyPropertyChanged(nameof(Blacklisted), nameof(BlacklistedString));
                }
            }
        }

        /// <summary>
        /// The grid's blacklist column and its default filter ("Common.No") read this text.
        /// </summary>
        public string BlacklistedString
        {
            // The texts come from the shared Controls resources, not this module's: true gives the
            // "Common.Yes" text, false "Common.No".
            get { return Blacklisted ? ResHelper<Controls.Resources.Res>.Get("Common.Yes") : ResHelper<Controls.Resources.Res>.Get("Common.No"); }
        }

        /// <summary>
        /// The grid's type column and its default filter ("Common.Patch") read this text.
        /// </summary>
        public string PatchTypeString
        {
            // IsPatch true gives the "Common.Patch" text and false gives "Common.FullInstaller".
            // Both are looked up again on every read.
            get { return _patchSignatureItem.IsPatch ? ResHelper<Controls.Resources.Res>.Get("Common.Patch") : ResHelper<Controls.Resources.Res>.Get("Common.FullInstaller"); }
        }
    }
}
