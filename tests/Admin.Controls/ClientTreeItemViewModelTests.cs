/*
 * Builds small Filter/Group/client trees of ClientTreeItemViewModel and checks how a node derives
 * its path, its root and its ancestor types by walking up through its parents. The Filter node at
 * the top is the root, and its own name never appears in a path.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Xunit;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Tests.Controls
{
    public class ClientTreeItemViewModelTests
    {
        private static ClientTreeItemViewModel Node(ClientTreeItemViewModel parent, string name, NetgroupType type)
        {
            var node = new ClientTreeItemViewModel(parent, new ClientTreeItem { Name = name, Type = type });
            // The helper links the child into the parent's Children itself. A null parent makes a
            // root, and the ?. skips the add.
            parent?.Children.Add(node);
            return node;
        }

        [Fact]
        public void PathJoinsTheGroupNamesBelowTheFilterRoot()
        {
            var root = Node(null, "Filter", NetgroupType.Filter);
            var group = Node(root, "Sales", NetgroupType.Group);
            var client = Node(group, "PC-01", NetgroupType.WindowsAgent);

            // Filter > Sales > PC-01 gives Sales\PC-01: the root's name is left out, and the C#
            // literal holds a single backslash.
            Assert.Equal("Sales\\PC-01", client.GetPath());
            Assert.Same(root, client.GetRoot());
        }

        [Fact]
        public void HasRootLooksAtTheNodeAndAllItsAncestors()
        {
            var root = Node(null, "Filter", NetgroupType.Filter);
            var group = Node(root, "Sales", NetgroupType.Group);
            var client = Node(group, "PC-01", NetgroupType.WindowsAgent);

            // Group and Filter are the types of the parent and grandparent, so types found
            // anywhere above the node count. WindowsAgent appears only below group, so it does not
            // count for group.
            Assert.True(client.HasRoot(NetgroupType.Group));
            Assert.True(client.HasRoot(NetgroupType.Filter));
            Assert.False(group.HasRoot(NetgroupType.WindowsAgent));
        }

        [Fact]
        public void PathToRootJoinsTheNamesBelowTheFilterWithSlashesAndQuotesNamesWithASlash()
        {
            var root = Node(null, "Filter", NetgroupType.Filter);
            var group = Node(root, "Sales", NetgroupType.Group);
            var sub = Node(group, "A/B", NetgroupType.Group);

            // "A/B" contains a slash, so it is quoted, giving Sales/"A/B". A single group below
            // the filter gives just its name, with no leading slash.
            Assert.Equal("Sales/\"A/B\"", sub.GetPathToRoot());
            Assert.Equal("Sales", group.GetPathToRoot());
        }
    }
}
