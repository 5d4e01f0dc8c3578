/*
 * Adapts one list entry carrying a URL, list type, comment and tenant for binding, writing edits
 * into the wrapped ContentControlListEntry and notifying only on real changes. Nullable flags on
 * the entry surface as plain booleans, with null read as false. TenantName is the one value held
 * in this view model rather than in the entry.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabProfile;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
	public class ContentControlListEntryViewModel : ViewModel
	{
		private string _tenantName;

		public ContentControlListEntry ContentControlListEntry { get; }

		public ContentControlListEntryViewModel(ContentControlListEntry item)
		{
			ContentControlListEntry = item;
		}

		public bool Added
		{
			get { return ContentControlListEntry.Added.GetValueOrDefault(); }
			set
			{
				// Equals compares the boxed nullable with the boxed bool, so a null flag differs
				// from false. Setting Added to false when the entry holds null stores false and
				// notifies, even though the getter already returned false.
				if (!Equals(ContentControlListEntry.Added, value))
				{
					ContentControlListEntry.Added = value;
					NotifyPropertyChanged("Added");
				}
			}
		}

		public string Comment
		{
			get { return ContentControlListEntry.Comment; }
			set
			{
				if (value != ContentControlListEntry.Comment)
				{
					ContentControlListEntry.Comment = value;
					NotifyPropertyChanged("Comment");
				}
			}
		}

		public System.DateTime? DateAdded
		{
			get { return ContentControlListEntry.DateAdded; }
			set
			{
				if (ContentControlListEntry.DateAdded != value)
				{
					ContentControlListEntry.DateAdded = value;
					NotifyPropertyChanged("DateAdded");
				}
			}
		}

		public bool Deleted
		{
			get { return ContentControlListEntry.Deleted.GetValueOrDefault(); }
			set
			{
				// The same null-versus-false comparison applies here and to IsUndef.
				if (!Equals(ContentControlListEntry.Deleted, value))
				{
					ContentControlListEntry.Deleted = value;
					NotifyPropertyChanged("Deleted");
				}
			}
		}

		public bool IsUndef
		{
			get { return ContentControlListEntry.IsUndef.GetValueOrDefault(); }
			set
			{
				if (!Equals(ContentControlListEntry.IsUndef, value))
				{
					ContentControlListEntry.IsUndef = value;
					NotifyPropertyChanged("IsUndef");
				}
			}
		}

		public Type ListType
		{
			get { return ContentControlListEntry.ListType; }
			set
			{
				if (value != ContentControlListEntry.ListType)
				{
					ContentControlListEntry.ListType = value;
					// ListTypeString is computed from ListType, so it is announced alongside it.
					NotifyPropertyChanged("ListType", "ListTypeString");
				}
			}
		}

		public string ListTypeString => ListTypeConverter.Convert(ListType);

		public long? TenantId
		{
			get { return ContentControlListEntry.TenantId; }
			set
			{
				if (ContentControlListEntry.TenantId != value)
				{
					ContentControlListEntry.TenantId = value;
					NotifyPropertyChanged("TenantId");
				}
			}
		}

		public string TenantName
		{
			get { return _tenantName; }
			set
			{
				// There is no equality check, so every assignment notifies, even when the name is
				// unchanged.
				_tenantName = value;
				NotifyPropertyChanged("TenantName");
			}
		}

		public string Url
		{
			get { return ContentControlListEntry.Url; }
			set
			{
				if (value != ContentControlListEntry.Url)
				{
					ContentControlListEntry.Url = value;
					NotifyPropertyChanged("Url");
				}
			}
		}
	}
}
