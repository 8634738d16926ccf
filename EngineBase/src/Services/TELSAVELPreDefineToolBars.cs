/*
 * Holds ten process-wide toolbar references as static properties, each a plain get and set over a
 * private static field. Code elsewhere assigns a toolbar and later reads it through the class
 * name, so instances of this class carry no state. A property returns null until something assigns
 * it, and a later assignment replaces the earlier one.
 */
using ICSharpCode.Core.Fluent;
using ICSharpCode.Core;
using EngineBase.GUI;
using ICSharpCode.Core.WinForms;
using EngineBase.Plugin;

namespace EngineBase.Services
{
    /// <summary>
    /// 预定义工具条
    /// </summary>
    public class TELSAVELPreDefineToolBars
    {
        /// <summary>
        /// 编辑元素工具条
        /// </summary>
        private static ToolBarEx _toolBar_EditElements;
        /// <summary>
        /// 编辑元素工具条
        /// </summary>
        public static ToolBarEx ToolBar_EditElements
        {
            // Setters accept any value, including null, and no locking surrounds the static
            // fields; every property below follows this same pattern.
            set { _toolBar_EditElements = value; }
            get { return _toolBar_EditElements; }
        }
        /// <summary>
        /// 叠加综合工具条
        /// </summary>
        private static ToolBarEx _toolBar_RasterGeoreference;
        /// <summary>
        /// 叠加综合工具条
        /// </summary>
        public static ToolBarEx ToolBar_RasterGeoreference
        {
            set { _toolBar_RasterGeoreference = value; }
            get { return _toolBar_RasterGeoreference; }
        }
        /// <summary>
        /// 编辑器工具条
        /// </summary>
        private static ToolBarEx _toolBar_Editor;
        /// <summary>
        /// 地图编辑器按钮工具条
        /// </summary>
        public static ToolBarEx ToolBar_Editor
        {
            set { _toolBar_Editor = value; }
            get { return _toolBar_Editor; }
        }
        //首页工具条
        private static ToolBarEx _toolBar_Common;
        /// <summary>
        /// 首页工具条
        /// </summary>
        public static ToolBarEx ToolBar_Common
        {
            set { _toolBar_Common = value; }
            get { return _toolBar_Common; }
        }
        //图像处理工具条模块
        private static ToolBarEx _toolBar_ImageProcessing;
        /// <summary>
        /// 图像处理工具条模块
        /// </summary>
        public static ToolBarEx ToolBar_ImageProcessing
        {
            set { _toolBar_ImageProcessing = value; }
            get { return _toolBar_ImageProcessing; }
        }
        /// <summary>
        /// 图层渲染工具条
        /// </summary>
        private static ToolBarEx _toolBar_LayerEffect;
        /// <summary>
        /// 图层渲染工具条
        /// </summary>
        public static ToolBarEx ToolBar_LayerEffect
        {
            set { _toolBar_LayerEffect = value; }
            get { return _toolBar_LayerEffect; }
        }
        /// <summary>
        /// 排版布局工具条
        /// </summary>
        private static ToolBarEx _toolBar_PageLayoutCommon;
        /// <summary>
        /// 排版布局工具条
        /// </summary>
        public static ToolBarEx ToolBar_PageLayoutCommon
        {
            // The four PageLayout slots are independent; setting one leaves the others unchanged.
            set { _toolBar_PageLayoutCommon = value; }
            get { return _toolBar_PageLayoutCommon; }
        }
        /// <summary>
        /// 添加排版布局工具条
        /// </summary>
        private static ToolBarEx _toolBar_PageLayoutAddElements;
        /// <summary>
        /// 添加排版布局工具条
        /// </summary>
        public static ToolBarEx ToolBar_PageLayoutAddElements
        {
            set { _toolBar_PageLayoutAddElements = value; }
            get { return _toolBar_PageLayoutAddElements; }
        }
        /// <summary>
        /// 修改排版布局工具条
        /// </summary>
        private static ToolBarEx _toolBar_PageLayoutModifyElements;
        /// <summary>
        /// 修改排版布局工具条
        /// </summary>
        public static ToolBarEx ToolBar_PageLayoutModifyElements
        {
            set { _toolBar_PageLayoutModifyElements = value; }
            get { return _toolBar_PageLayoutModifyElements; }
        }
        /// <summary>
        /// 排版布局打印预览工具条
        /// </summary>
        private static ToolBarEx _toolBar_PageLayoutPrint;
        /// <summary>
        /// 排版布局打印预览工具条
        /// </summary>
        public static ToolBarEx ToolBar_PageLayoutPrint
        {
            set { _toolBar_PageLayoutPrint = value; }
            get { return _toolBar_PageLayoutPrint; }
        }
    }
}
