/*
 * Wraps one ClientTreeItem as a node of the client tree. Name, comment, ID and the Active
 * Directory flag read and write straight through to the item and raise change notices on write.
 * Parent links are held by the base class and can be replaced through SetParent. They drive every
 * upward walk: GetPath and GetPathToRoot build names from ancestors, while HasRoot, GetRoot and
 * GetTechRoot search the chain for a node of a given kind.
 */
using System.Linq;
using System.Security.Policy;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public sealed class ClientTreeItemViewModel : TreeViewItemViewModel
    {
        /// <summary>
        /// Cache behind IDParam; it stays null until the first read.
        /// </summary>
        private IDParam? _idParam;

        public ClientTreeItem Item { get; private set; }

        public ClientTreeItemViewModel(ClientTreeItemViewModel parent, ClientTreeItem item) : base(parent)
        {
            Item = item;
        }

        /// <summary>
        /// Joins names with "\" from this node up to, but not including, the nearest Filter
        /// ancestor. A node directly under a Filter, or with no view-model parent, returns just its
        /// own Name. Example: "PC1" under "Office" under a Filter gives Office\PC1.
        /// </summary>
        public string GetPath()
        {
            var parent = Parent as ClientTreeItemViewModel;
            if (parent != null && parent.Item.Type != NetgroupType.Filter)
            {
                return parent.GetPath() + "\\" + Name;
            }

            return Name;
        }

        /// <summary>
        /// The group path of this node as an install package takes it: the names from below the
        /// nearest tech root or Filter ancestor down to this node, joined with "/". A name that
        /// contains "/" is put in quotes (quotes inside doubled), so "A/B" under "Office" gives
        /// Office/"A/B". With localized set, the display names are joined as they are.
        /// </summary>
        public string GetPathToRoot(bool localized = false)
        {
            var names = new System.Collections.Generic.List<string>();
            // The walk starts at this node itself, so a node that is itself a Filter or tech root
            // yields an empty string.
            for (var node = this; node != null; node = node.Parent as ClientTreeItemViewModel)
            {
                if (node.Item.Type == NetgroupType.Filter || node.Item.Type.IsTechRoot())
                    break;
                names.Insert(0, localized ? node.DisplayName : GetEscapedName(node.Name));
            }

            return string.Join("/", names);
        }

        /// <summary>
        /// A name without "/" only gets its inner quotes doubled and no enclosing quotes, so say
        /// "x" becomes say ""x"".
        /// </summary>
        private string GetEscapedName(string name)
        {
            if (!name.Contains("/"))
                return name.Replace("\"", "\"\"");

            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public NetgroupType Type => Item.Type;

        public string Comment
        {
            get => Item.Comment;
            set
            {
                if (value != Item.Comment)
                {
                    Item.Comment = value;
                    // DisplayName is raised as well, so bindings on it re-read the converter
                    // output after the change.
                    NotifyPropertyChanged(nameof(Comment), nameof(DisplayName));
                }
            }
        }

        public string Name
        {
            get => Item.Name;
            set
            {
                if (value != Item.Name)
                {
                    Item.Name = value;
                    NotifyPropertyChanged(nameof(Name), nameof(DisplayName));
                }
            }
        }

        public bool IsInActiveDirectory
        {
            get => Item.IsInActiveDirectory;
            set
            {
                if (value != Item.IsInActiveDirectory)
                {
                    Item.IsInActiveDirectory = value;
                    NotifyPropertyChanged(nameof(IsInActiveDirectory));
                }
            }
        }

        public string OSString
        {
            get => NetgroupItemToOSInfoConverter.GetPlatform(Item.OsType, OsArchitecture.Common);
        }
        
        public BatteryStatus BatteryStatus => Item.BatteryStatus;

        /// <summary>
        /// Built on the first read from the server name and ID and then kept, so it reflects the
        /// values as they were at that first read.
        /// </summary>
        public IDParam IDParam => _idParam ?? (_idParam = new IDParam(Item.ServerName, ID)).Value;

        public string DisplayName => ClientTreeItemToDisplayNameConverter.Convert(Item);

        public string AutomationId => "tree_" + DisplayName;

        public int ID
        {
            get => Item.ID;
            set
            {
                if (value != Item.ID)
                {
                    Item.ID = value;
                    NotifyPropertyChanged(nameof(ID));
                }
            }
        }

        /// <summary>
        /// True when this node or any ancestor has the given type; reaching a node with no
        /// view-model parent and no match yields false.
        /// </summary>
        public bool HasRoot(NetgroupType type)
        {
            if (Item.Type == type)
                return true;

            if (!(Parent is ClientTreeItemViewModel parent))
            {
                return Item.Type == type;
            }

            return parent.HasRoot(type);
        }

        /// <summary>
        /// Returns the nearest Filter node, this one included, or null when no node in the chain is
        /// a Filter.
        /// </summary>
        public ClientTreeItemViewModel GetRoot()
        {
            if (Item.Type == NetgroupType.Filter)
                return this;

            return (Parent as ClientTreeItemViewModel)?.GetRoot();
        }

        /// <summary>
        /// Same walk as GetRoot, but it stops at the first node whose type reports IsTechRoot.
        /// </summary>
        public ClientTreeItemViewModel GetTechRoot()
        {
            if (Item.Type.IsTechRoot())
                return this;

            return (Parent as ClientTreeItemViewModel)?.GetTechRoot();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Every path and root walk reads Parent at call time, so after a move their results follow
        /// the new position.
        /// </summary>
        public void SetParent(ClientTreeItemViewModel newParent)
        {
            Parent = newParent;
        }
    }
}
