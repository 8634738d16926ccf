using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EngineBase.Controls
{
    /// <summary>
    /// A combo box whose items are TreeViewHierarchyViewModel nodes, shown by title with their
    /// children below them.
    /// </summary>
    public class ComboBoxTreeView : ComboBox
    {
        public ComboBoxTreeView()
        {
            HierarchicalDataTemplate template = new HierarchicalDataTemplate(typeof(TreeViewHierarchyViewModel));
            template.ItemsSource = new Binding("Children");
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            template.VisualTree = text;
            ItemTemplate = template;
        }
    }
}
