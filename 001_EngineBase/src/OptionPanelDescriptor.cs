using System.Collections.Generic;
using ICSharpCode.Core;

namespace EngineBase
{
    /// <summary>
    /// 选项页的描述：标识、标题、子选项页，以及按需由插件创建的选项页对象
    /// </summary>
    public interface IOptionPanelDescriptor
    {
        string ID { get; }
        string Label { get; }
        IEnumerable<IOptionPanelDescriptor> ChildOptionPanelDescriptors { get; }
        object OptionPanel { get; }
        bool HasOptionPanel { get; }
    }

    /// <summary>
    /// OptionPanelDoozer 生成的选项页描述；选项页对象在第一次读取时由插件按类名创建
    /// </summary>
    public class DefaultOptionPanelDescriptor : IOptionPanelDescriptor
    {
        private readonly string _id;
        private readonly string _label;
        private readonly List<IOptionPanelDescriptor> _childOptionPanels = new List<IOptionPanelDescriptor>();
        private readonly AddIn _addIn;
        private readonly string _optionPanelPath;
        private object _optionPanel;

        public DefaultOptionPanelDescriptor(string id, string label)
        {
            _id = id;
            _label = label;
        }

        public DefaultOptionPanelDescriptor(string id, string label, List<IOptionPanelDescriptor> childOptionPanels)
            : this(id, label)
        {
            _childOptionPanels.AddRange(childOptionPanels);
        }

        public DefaultOptionPanelDescriptor(string id, string label, AddIn addin, object owner, string optionPanelPath)
            : this(id, label)
        {
            _addIn = addin;
            _optionPanelPath = optionPanelPath;
        }

        public string ID
        {
            get { return _id; }
        }

        public string Label
        {
            get { return _label; }
        }

        public IEnumerable<IOptionPanelDescriptor> ChildOptionPanelDescriptors
        {
            get { return _childOptionPanels; }
        }

        public bool HasOptionPanel
        {
            get { return _optionPanelPath != null; }
        }

        public object OptionPanel
        {
            get
            {
                if (_optionPanel == null && _addIn != null && _optionPanelPath != null)
                    _optionPanel = _addIn.CreateObject(_optionPanelPath);
                return _optionPanel;
            }
        }
    }
}
