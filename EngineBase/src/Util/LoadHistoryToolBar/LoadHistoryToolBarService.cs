/*
 * Saves custom toolbars and toolbar dock positions to two config files, and rebuilds them at
 * start-up. Toolbars and SystemToolbarDockInfos each read their file once, on first access, and
 * keep the result in a static field that SaveCreatedToolbarInfo and SaveSystemToolbarInfo then
 * update alongside the file. A restored bar gets its tools by cloning the tools with matching ids
 * from ManageToolsService.Tools. If that list is still empty, the ids are held in _pendingToolIds
 * until the dispatcher is idle, and a save made meanwhile writes the held ids instead of the bar's
 * still-empty item list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Threading;
using ICSharpCode.Core.Fluent;

namespace EngineBase.Util.LoadHistoryToolBar
{
    /// <summary>
    /// 保存的自定义工具条（可还原）
    /// </summary>
    public class ToolbarExClass
    {
        public ToolbarExClass(ToolBarEx bar)
        {
            Bar = bar;
        }

        public ToolBarEx Bar { get; set; }

        public override string ToString()
        {
            // Gives the bar's header as text, or an empty string for a bar without one.
            return Bar.Header == null ? "" : Bar.Header.ToString();
        }
    }

    /// <summary>
    /// 工具条的保存与还原。自定义工具条存于 TelsavelCustomizeToolbarInfo（键为工具条标题，
    /// 值为 "停靠位置;工具Id,工具Id,..."，分隔符记为 "-"）；所有工具条的停靠位置存于
    /// TelsavelSystemToolbarInfo（键为工具条名）。两者都在配置目录下，经 ConfigService 读写。
    /// </summary>
    public static class LoadHistoryToolBarService
    {
        /// <summary>
        /// Marks a separator in the saved id list; it is written for each ConditionalSeparator and
        /// turned back into one by AddTools.
        /// </summary>
        private const string SeparatorId = "-";
        private static List<ToolbarExClass> _toolbars;
        private static Dictionary<string, ContainerDock> _systemToolbarDockInfos;
        /// <summary>
        /// Saved tool-id text for bars whose tools have not been cloned yet; the idle callback in
        /// CreateToolBar removes each entry.
        /// </summary>
        private static readonly Dictionary<ToolBarEx, string> _pendingToolIds = new Dictionary<ToolBarEx, string>();

        /// <summary>
        /// 自定义工具条信息文件（不带扩展名）
        /// </summary>
        public static string TelsavelCustomizeToolbarInfoFullPath
        {
            get { return Path.Combine(ConfigService.ConfigureDirectory, "TelsavelCustomizeToolbarInfo"); }
        }

        /// <summary>
        /// 工具条位置信息文件（不带扩展名）
        /// </summary>
        public static string TelsavelSystemToolbarInfoFullPath
        {
            get { return Path.Combine(ConfigService.ConfigureDirectory, "TelsavelSystemToolbarInfo"); }
        }

        /// <summary>
        /// 保存过的自定义工具条，首次读取时从文件还原
        /// </summary>
        public static List<ToolbarExClass> Toolbars
        {
            get
            {
                if (_toolbars == null)
                {
                    _toolbars = new List<ToolbarExClass>();
                    // A null result leaves the list empty.
                    ArrayList infos = ConfigService.ReadXmlInfo(TelsavelCustomizeToolbarInfoFullPath);
                    if (infos != null)
                    {
                        foreach (keyValuePair one in infos)
                        {
                            // An entry whose dock text does not parse gives null and is dropped,
                            // so one bad entry does not stop the others from loading.
                            ToolBarEx bar = CreateToolBar(one.key, one.value);
                            if (bar != null)
                                _toolbars.Add(new ToolbarExClass(bar));
                        }
                    }
                }
                return _toolbars;
            }
        }

        /// <summary>
        /// 所有工具条最后的停靠位置，键为工具条名
        /// </summary>
        public static Dictionary<string, ContainerDock> SystemToolbarDockInfos
        {
            get
            {
                if (_systemToolbarDockInfos == null)
                {
                    _systemToolbarDockInfos = new Dictionary<string, ContainerDock>();
                    ArrayList infos = ConfigService.ReadXmlInfo(TelsavelSystemToolbarInfoFullPath);
                    if (infos != null)
                    {
                        foreach (keyValuePair one in infos)
                        {
                            ContainerDock dock;
                            // Positions that do not parse are skipped; a repeated key keeps its
                            // last value, because the indexer overwrites.
                            if (Enum.TryParse(one.value, out dock))
                                _systemToolbarDockInfos[one.key] = dock;
                        }
                    }
                }
                return _systemToolbarDockInfos;
            }
        }

        /// <summary>
        /// 保存自定义工具条（标题、停靠位置与其中的工具）
        /// </summary>
        public static void SaveCreatedToolbarInfo(ToolBar bar, ContainerDock dock)
        {
            ToolBarEx barEx = bar as ToolBarEx;
            // Only ToolBarEx bars with a header are saved, because the header is the entry's key
            // in the file.
            if (barEx == null || barEx.Header == null)
                return;
            List<string> ids = new List<string>();
            foreach (object item in barEx.Items)
            {
                ITool tool = item as ITool;
                if (tool == null)
                    continue;
                // Tools without a Codon are left out unless they are separators, because AddTools
                // can only find a tool again by its Codon id.
                if (tool.Codon != null)
                    ids.Add(tool.Codon.Id);
                else if (tool is ConditionalSeparator)
                    ids.Add(SeparatorId);
            }
            string toolIds;
            // A restored bar waiting for its tools has an empty item list; writing the held ids
            // instead keeps its saved tools from being wiped.
            if (!_pendingToolIds.TryGetValue(barEx, out toolIds))
                toolIds = string.Join(",", ids);
            // The value is the dock text, a semicolon, then the ids; for example tools a and b
            // with a separator between them give "a,-,b" after the semicolon.
            ConfigService.SaveToXmlFile(TelsavelCustomizeToolbarInfoFullPath, new keyValuePair() { key = barEx.Header.ToString(), value = dock.ToString() + ";" + toolIds }, "ToolbarInfo");
            // Checked first so a bar saved twice is listed once; reading Toolbars here also loads
            // the file if nothing has read it yet.
            if (!Toolbars.Exists(one => one.Bar == barEx))
                Toolbars.Add(new ToolbarExClass(barEx));
        }

        /// <summary>
        /// 保存工具条的停靠位置
        /// </summary>
        public static void SaveSystemToolbarInfo(ToolBar bar, ContainerDock dock)
        {
            // Unnamed bars are skipped because the name is the key.
            if (bar == null || string.IsNullOrEmpty(bar.Name))
                return;
            // The in-memory map is updated along with the file, so later reads see the new
            // position without reloading.
            SystemToolbarDockInfos[bar.Name] = dock;
            ConfigService.SaveToXmlFile(TelsavelSystemToolbarInfoFullPath, new keyValuePair() { key = bar.Name, value = dock.ToString() }, "ToolbarInfo");
        }

        /// <summary>
        /// 删除工具条的位置信息；可保存的自定义工具条同时删除其保存信息
        /// </summary>
        public static void RemoveToolbarInfo(ToolBar bar)
        {
            if (bar == null)
                return;
            // The file entry is removed only when the map held the name, so a bar that was never
            // saved causes no file access.
            if (!string.IsNullOrEmpty(bar.Name) && SystemToolbarDockInfos.Remove(bar.Name))
                ConfigService.RemoveXmlInfoByKey(TelsavelSystemToolbarInfoFullPath, bar.Name);
            ToolBarEx barEx = bar as ToolBarEx;
            // Only bars marked IsCanSave have a saved definition to drop; their header is its key.
            if (barEx != null && barEx.IsCanSave && barEx.Header != null)
                ConfigService.RemoveXmlInfoByKey(TelsavelCustomizeToolbarInfoFullPath, barEx.Header.ToString());
        }

        /// <summary>
        /// 由保存的信息重建工具条：工具按 Id 从已创建的工具中克隆（工具尚未创建时，待主窗口空闲再克隆）
        /// </summary>
        private static ToolBarEx CreateToolBar(string header, string info)
        {
            // Split always yields at least one part, so parts[0] exists; null info gives an empty
            // part, whose parse fails and returns null below. Text without a ';' restores a bar
            // with no tools.
            string[] parts = (info ?? "").Split(';');
            ContainerDock dock;
            if (!Enum.TryParse(parts[0], out dock))
                return null;
            ToolBarEx bar = new ToolBarEx();
            bar.Header = header;
            bar.Dock = dock;
            bar.IsCanRealClosedToolBar = true;
            bar.IsCloneBar = true;
            bar.IsCanVerticalLayoutThisToolBar = true;
            bar.IsCanSave = true;
            if (parts.Length > 1 && ManageToolsService.Tools.Count > 0)
                AddTools(bar, parts[1]);
            else if (parts.Length > 1)
            {
                // Start reads the bars before the main window has loaded, and the tools are built
                // with its ribbon then: till the window is idle the bar keeps its saved tool ids,
                // which SaveCreatedToolbarInfo writes back in place of its items.
                _pendingToolIds[bar] = parts[1];
                // CurrentDispatcher belongs to the thread reading Toolbars; ApplicationIdle runs
                // the callback only after that thread's higher-priority work, such as loading the
                // window, is done.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)delegate
                {
                    // The entry is removed before the tools are added, so every later save reads
                    // the bar's real items.
                    _pendingToolIds.Remove(bar);
                    AddTools(bar, parts[1]);
                });
            }
            return bar;
        }

        /// <summary>
        /// 按保存的工具Id（逗号分隔）把工具的克隆加入工具条
        /// </summary>
        private static void AddTools(ToolBarEx bar, string ids)
        {
            // RemoveEmptyEntries drops empty ids, such as those left by an empty tool list or a
            // doubled comma.
            foreach (string id in ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (id == SeparatorId)
                {
                    bar.Items.Add(new ConditionalSeparator(null, null, true, null));
                    continue;
                }
                // Only a cloneable tool whose Codon id matches is used; the first such tool in the
                // list wins.
                ITool tool = ManageToolsService.Tools.Find(one => one.Codon != null && one.Codon.Id == id && one.IsCanClone);
                // An id whose tool is missing or not cloneable, or whose CloneObject is not
                // ICloneable, is skipped silently, so the bar keeps the rest.
                ICloneable cloneObject = tool == null ? null : tool.CloneObject as ICloneable;
                if (cloneObject != null)
                    bar.Items.Add(cloneObject.Clone());
            }
        }
    }
}
