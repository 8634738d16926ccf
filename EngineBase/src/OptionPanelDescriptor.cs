/*
 * Gives the option-panel descriptor a type with no members, and a class whose three constructors
 * accept id, label, child panels or add-in data.
 */
using System.Collections.Generic;
using ICSharpCode.Core;

namespace EngineBase
{
    /// <summary>
    /// 选项页的描述（OptionPanelDoozer 生成的对象的类型）
    /// </summary>
    public interface IOptionPanelDescriptor
    {
    }

    /// <summary>
    /// OptionPanelDoozer 生成的选项页描述；程序中没有读取它的代码
    /// </summary>
    public class DefaultOptionPanelDescriptor : IOptionPanelDescriptor
    {
        /// <summary>
        /// Every argument is dropped, so descriptors built with different ids or labels cannot be
        /// told apart.
        /// </summary>
        public DefaultOptionPanelDescriptor(string id, string label)
        {
        }

        public DefaultOptionPanelDescriptor(string id, string label, List<IOptionPanelDescriptor> childOptionPanels)
        {
        }

        public DefaultOptionPanelDescriptor(string id, string label, AddIn addin, object owner, string optionPanelPath)
        {
        }
    }
}
