using EngineBase.Controls;
using Xunit;

namespace Program.Tests.EngineBaseUI
{
    /// <summary>
    /// Jobs of EngineBase's part 2 that load no WPF type (the task cancel and AddTask mends are
    /// tested in EngineBaseTests).
    /// </summary>
    public class EngineBaseUITests
    {
        [Fact]
        public void GetTreeViewNodeFindsNestedTitles()
        {
            TreeViewHierarchyViewModel leaf = new TreeViewHierarchyViewModel { Title = "BaseLayer" };
            TreeViewHierarchyViewModel root = new TreeViewHierarchyViewModel { Title = "Map" };
            root.Children.Add(leaf);
            TreeViewHierarchyViewModelCollection nodes = new TreeViewHierarchyViewModelCollection { root };

            Assert.Same(leaf, nodes.GetTreeViewNode("BaseLayer"));
            Assert.Same(leaf, nodes.GetTreeViewNode("Layer", false));
            Assert.Null(nodes.GetTreeViewNode("Layer"));
            Assert.Null(nodes.GetTreeViewNode("  "));
        }
    }
}
