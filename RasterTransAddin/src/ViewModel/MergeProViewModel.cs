/*
 * Merges several field project folders into one output folder, and can then copy the result over a
 * chosen update folder. AddProjectSource copies each picked folder into the import area and
 * appends it to m_srcColl. DoMergeProcess needs two or more sources and gets rows that share a
 * field code from VerificationRepeat, which runs getCheckInfoList on every pair. It stops on
 * code/name conflicts or lets the user tick the copies to keep, then calls TranformMethod.
 * TranformMethod copies the first source whole and folds in each later one in collection order,
 * using a temporary UID column to keep PicInfo rows on the right rygid.
 */
using ICSharpCode.ShapeFileTools;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EngineEntity;
using EngineBase;
using System.Text;
using System.Windows.Input;
using ICSharpCode.Widgets;
using System.Windows.Forms;
using ICSharpCode.Core;
using RasterTransAddin.Model;
using SourceDataStruct;
using EngineBase.Services;
using RasterTransAddin.View.MergeProjectPro;
using Microsoft.VisualBasic;
using DbPath = EngineBase.Services.DbPath;


namespace RasterTransAddin.ViewModel
{
    /// <summary>
    /// View model for the merge window. Its three commands drive source picking, target picking and
    /// the merge itself, and its property setters raise change notifications so bound controls
    /// refresh.
    /// </summary>
    public class MergeProViewModel : Model.NotifyPropertyChanged
    {
        /// <summary>
        /// Attribute table name used by the getCheckInfoList queries; the other queries in this
        /// class spell DefTabTELSAVEL literally.
        /// </summary>
        const string M_TabName = "DefTabTELSAVEL";
        const string M_DbExt = ".db";
        /// <summary>
        /// Extension of the feature file that sits beside a same-named .db. A top-level database
        /// goes through the Getf2xunion path in TranformMethod only when both the source and the
        /// merge directory have this file.
        /// </summary>
        const string M_RygExt = ".f2x";
        /// <summary>
        /// Key column name spliced into the getCheckInfoList and DeleteRepeatRow queries; its
        /// values are read with GetInt32, so it must hold integers.
        /// </summary>
        const string M_RygKeyName = "rygid";
        /// <summary>
        /// Suffix for the working copy of a source layer (name_TM.*), made before duplicate rows
        /// are deleted from it so that the source's own layer files are left as they were.
        /// </summary>
        const string M_TempExt = "_TM";
        const string M_ExpertMe = "其他数据";
        const string M_GUIJI = "轨迹";
        const string M_LineFile = "line文件";
        /// <summary>
        /// Ordered sources: index 0 is the base copied whole into the merge directory, and each
        /// later index is merged into it in turn, so the order decides which copy is already there
        /// when duplicates are handled.
        /// </summary>
        private MergeProSourceCollect m_srcColl = new MergeProSourceCollect();

        private string m_mergeTarDir = "";//合并后的输出目录
        private string m_updateTarDir = "";//覆盖更新的目标目录

        #region  识别野外编号字段
        /// <summary>
        /// Comma-separated code and name columns spliced into the getCheckInfoList SELECTs.
        /// getCheckInfoList overwrites this field for each database it scans, and the first column
        /// name also becomes the IN-clause column.
        /// </summary>
        string M_WildCode = "野外编号,灾害名称";
        #endregion
        /// <summary>
        /// Commands are created on first get and then reused.
        /// </summary>
        private ICommand m_proCmd;
        private ICommand m_addProSrc;
        private ICommand m_targPathCmd;


        /// <summary>
        /// Sibling extensions that together make up one layer; CopyByFileName and DeleteFile walk
        /// this list to copy or delete a layer as a set. It is null until the constructor runs.
        /// </summary>
        string[] m_f2xExts = null;

        /// <summary>
        /// Database base names in this list are skipped by the UID tagging and merge loops of
        /// TranformMethod; the read-back and UID-stripping loops do not check it.
        /// </summary>
        List<string> ExportTableName = new List<string>
            {
            ""
            };
        /// <summary>
        /// Folder last picked in AddProjectSource, reused as the dialog's start folder; it stays
        /// empty until the first pick.
        /// </summary>
        string m_defaultPath = "";
        /// <summary>
        /// Only sets m_f2xExts; the sources and both target paths start empty.
        /// </summary>
        public MergeProViewModel()
        {
            //同一库的list
            m_f2xExts = new string[]{
                M_RygExt
                ,".f2x.xml"
                ,M_DbExt
                ,".idx"
                ,".tab" 
            };
        }
        /// <summary>
        /// 获取合并数据工程集合
        /// </summary>
        public MergeProSourceCollect MergeProSrcColl
        {
            get
            {
                return m_srcColl;
            }
            // Replacing the collection raises the change. MergeCommand's predicate and all the
            // methods read m_srcColl each time, so they see the new instance.
            set
            {
                m_srcColl = value;
                this.OnPropertyChanged("MergeProSrcColl");
            }
        }
        /// <summary>
        /// 添加工程源命令
        /// </summary>
        public ICommand AddProSrcCmd
        {
            get
            {
                // The same instance is returned on later gets, so every binding shares one
                // command.
                if (m_addProSrc == null)
                {
                    m_addProSrc = new RelayCommand(AddProjectSource);
                }
                return m_addProSrc;
            }
        }

        /// <summary>
        /// 合并数据目标目录
        /// </summary>
        public string MergeTargetDir
        {
            get
            {
                return m_mergeTarDir;
            }
            // TranformMethod writes this property with MergePath plus the joined pad name, so any
            // value set earlier is replaced before DoMergeProcess reads it back.
            set
            {
                m_mergeTarDir = value;
                this.OnPropertyChanged("MergeTargetDir");
            }
        }

        /// <summary>
        /// 更新数据目标目录
        /// </summary>
        public string UpdateTargetPath
        {
            get
            {
                return m_updateTarDir;
            }
            // When non-empty after a merge, DoMergeProcess copies the merge directory over this
            // folder; TargetPathSetting fills it.
            set
            {
                m_updateTarDir = value;
                this.OnPropertyChanged("UpdateTargetPath");
            }
        }

        /// <summary>
        /// 添加工程源
        /// </summary>
        public void AddProjectSource()
        {
            // Picks one existing project folder; the dialog offers no new-folder button.
            FolderBrowserDialog browserDialog = new FolderBrowserDialog();
            browserDialog.Description = "请选择工程文件夹";
            browserDialog.ShowNewFolderButton = false;

            if (m_defaultPath != "")
            {
                browserDialog.SelectedPath = m_defaultPath;
            }

            if (browserDialog.ShowDialog() == DialogResult.OK)
            {
                string path = browserDialog.SelectedPath;                
                string prjPath = path;
                // GetFileNameWithoutExtension drops anything after the folder name's last dot, so
                // a folder named "A.b" gives "A".
                string projName = Path.GetFileNameWithoutExtension(path);
                // Device code read from 系统文件\devcode.txt three levels above the picked folder, or
                // a fixed default when that file is absent.
                string padCode =ReadPadCode(path);
                string workPrjPath = path;
                // A folder that already sits directly in the import path is used where it is. Any
                // other folder gets a working copy named ImportPath\projName_padCode; for example,
                // projName "A" with code "P7" gives ImportPath\A_P7, which TranformMethod later
                // splits on '_' to build the merge name.
                if (!Path.GetDirectoryName(path).Equals(DbPath.Config.ImportPath))
                {
                    workPrjPath = string.Format("{0}\\{1}_{2}", DbPath.Config.ImportPath, projName, padCode);
                }
                bool bCopyTag = true; 
                if (bCopyTag)
                {
                    // No copy is made when the picked folder already is the working folder.
                    if (!path.Equals(workPrjPath))
                    {
                        try
                        {
                            // The folder list, the extension list and the true flag go to
                            // CopyFolderWithChildFileOrFolder, which decides how they are treated;
                            // DoMergeProcess passes the same lists when it copies to the update
                            // folder.
                            List<string> directoryNames = new List<string>();
                            directoryNames.Add("OfflineMap");
                            List<string> ExtNames = new List<string>();
                            ExtNames.Add(".jxt");
                            ExtNames.Add(".zip");
                            ExtNames.Add(".tif");
                            ExtNames.Add(".tiff");
                            // The wait circle is stopped on both the success and the failure path,
                            // so a failed copy does not leave it showing.
                            EngineBase.Services.AsynProgressUIDisplay.ShowWaitCircle();
                            EngineBase.Services.DbPath.Config.CopyFolderWithChildFileOrFolder(path, workPrjPath, directoryNames, ExtNames, true);
                            EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                        }
                        catch
                        {
                            // Any copy failure sets bCopyTag false, which leads to the
                            // import-failed tip and no new source; the exception itself is
                            // dropped.
                            EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                            bCopyTag = false;
                        }
                    }
                }
              
                if (bCopyTag)
                {
                    bool bExist = false;
                    // Duplicates are judged by working path with an ordinal string compare, so two
                    // different picked folders that map to the same ImportPath\name_code count as
                    // one source.
                    foreach (MergeProSourceM source in MergeProSrcColl)
                    {
                        if (source.ProjectDir == workPrjPath)
                        {
                            bExist = true;
                            break;
                        }
                    }
                    if (bExist)
                    {
                        NotifyMessageTipService.Tip("工程重复", "所选源工程已存在，请重新选择！");
                    }
                    else
                    {
                        // The new source keeps the working path as ProjectDir, which every merge
                        // step reads, and the picked folder as SourceDir.
                        MergeProSourceM merSource = new MergeProSourceM(MergeProSrcColl, workPrjPath);
                        merSource.SourceDir = path;
                        MergeProSrcColl.Add(merSource);
                    }
                }
                else
                {
                    NotifyMessageTipService.Tip("工程数据导入失败", "所选源工程导入失败，请重新选择！");
                }

               

                // The start folder is remembered even after a duplicate or a failed import.
                m_defaultPath = path;
            }
        }

        /// <summary>
        /// Walks three parent levels up from the project folder and reads the first non-empty line
        /// of 系统文件\devcode.txt there, trimmed. For example, C:\a\b\c\proj reads
        /// C:\a\系统文件\devcode.txt. A line of only spaces ends the skip loop and yields an empty
        /// string after trimming. An empty path, an absent file or a file with only empty lines
        /// returns the fixed default code.
        /// </summary>
        private string ReadPadCode(string prjInPadPath)
        {
            //读取系统文件下的匹配文件
            if (!string.IsNullOrEmpty(prjInPadPath))
            {
                var systemslPath = Path.GetDirectoryName(prjInPadPath);
                systemslPath = Path.GetDirectoryName(systemslPath);
                systemslPath = Path.GetDirectoryName(systemslPath);
                systemslPath += "\\系统文件\\devcode.txt";

                if (File.Exists(systemslPath))
                {
                    using (var stream = new StreamReader(systemslPath))
                    {
                        var lineTxt = stream.ReadLine();
                        while (lineTxt != null && lineTxt.Length == 0)
                        {
                            lineTxt = stream.ReadLine();
                        }
                        if (lineTxt != null)
                            return lineTxt.Trim();
                    }
                }

            }

            return "01234";

        }

        /// <summary>
        /// Returns everything after the first '_' piece of a working folder name, with empty pieces
        /// dropped and the rest rejoined with '_'. Examples: "A_P7" gives "P7", "A_B_P7" gives
        /// "B_P7", "A__P7" gives "P7", and "A" with no '_' gives "". This matches the code part
        /// AddProjectSource appended only when the project name itself has no '_'.
        /// </summary>
        private string GetPadCodeFromImportPrjPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                var listPath = path.Split('_').ToList();
                // Walks backwards so that RemoveAt does not shift pieces that have not been
                // checked yet.
                for (var i = listPath.Count - 1; i > -1; i--)
                {
                    if (string.IsNullOrEmpty(listPath[i]))
                        listPath.RemoveAt(i);
                }
                //表示带编号
                if (listPath.Count >= 2)
                {
                    string tempRetStr = "";
                    for (var i = 1; i < listPath.Count - 1; i++)
                    {
                        tempRetStr += listPath[i] + "_";
                    }
                    tempRetStr += listPath[listPath.Count - 1];
                    return tempRetStr;
                }
            }


            return "";

        }

        /// <summary>
        /// Returns the first non-empty '_' piece of the folder name: "A_P7" gives "A" and
        /// "my_proj_P7" gives "my"; empty input gives "".
        /// </summary>
        private string GetPadPrjNameFromImportPrjPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                var listPath = path.Split('_').ToList();
                for (int i = listPath.Count - 1; i > -1; i--)
                {
                    if (string.IsNullOrEmpty(listPath[i]))
                        listPath.RemoveAt(i);
                }
                if (listPath.Count > 0)
                    return listPath[0];
            }

            return "";
        }


        /// <summary>
        ///合并处理
        /// </summary>
        public void DoMergeProcess()
        {
            // The same two-source minimum as MergeCommand's CanExecute is checked here as well, so
            // direct calls without the command stop too.
            if (m_srcColl.Count < 2)
            {
                WpfMessageService.SafeThreadShowWarning("请添加至少两个工程文件夹。", "源数据不完整");
                return;
            }
            if (MergeTargetDir == null)
            {
                WpfMessageService.SafeThreadShowWarning("请设置合并后的工程存储位置。", "未设置目标位置");
                return;
            }

            //用户选择保留的重复数据
            List<MergeProPepeatModel> RepeatRecord = new List<MergeProPepeatModel>();

            //检查重复数据，返回其中的野外编号和灾害名称
            List<RepeatCodeInfo> chkInfoLis = VerificationRepeat();
            // Each CodeValueList entry has the form "code#name#source#rygid". This first pass
            // looks across all tables for one code paired with two different names; any such pair
            // stops the merge and is listed for the user.
            if (chkInfoLis.Count > 0)
            {
                List<string[]> infoL = new List<string[]>();
                List<string> errInfos = new List<string>();
                foreach (RepeatCodeInfo model in chkInfoLis)
                {
                    var info = model;
                    foreach (var perCodVal in info.CodeValueList)
                    {
                        // After the split, per[0] is the code and per[1] is the name.
                        var per = perCodVal.Split('#');
                        // infoL holds the entries accepted so far, and a hit is an earlier entry
                        // with the same code but another name. Example: after "K01#X#p1#3" is
                        // accepted, the entry "K01#Y#p2#5" hits it, so both strings go to errInfos
                        // and the second entry is not added to infoL.
                        var infoVal = infoL.Where(a => a[0] == per[0] && a[1] != per[1]).FirstOrDefault();
                        bool isExit = infoVal != null && infoVal.Count() > 0;
                        if (isExit)
                        {
                            errInfos.Add(perCodVal); //模型
                            // Rejoining the split array with '#' gives back the earlier entry's
                            // original string.
                            errInfos.Add(string.Join("#", infoVal)); //内容
                        }
                        else
                        {
                            infoL.Add(per);
                        }

                    }

                }

                //如果已存在
                if (errInfos.Count > 0)
                {
                    StringBuilder tempStr = new StringBuilder("两份数据中按 [野外编号] 检测存在重复记录，其内容为:\n");
                    tempStr.Append("----------------------------------------\n");
                    tempStr.Append("野外编号            名称                来源       \n");
                    List<string> lisTemp = new List<string>();
                    foreach (string ss in errInfos)
                    {
                        var sList = ss;
                        // lisTemp drops repeated strings, so an entry flagged against several
                        // others is listed only once.
                        if (lisTemp.Contains(sList)) continue;
                        lisTemp.Add(sList);
                        // Cuts off the rygid after the last '#' and spaces out the rest under the
                        // header; for example, "K01#X#p1#3" prints as K01, X and p1 separated by
                        // runs of spaces.
                        tempStr.Append(sList.Substring(0, sList.LastIndexOf('#')).Replace("#", "              "));
                        tempStr.Append("  \n");
                    }
                    tempStr.Append("\n");
                    tempStr.Append("----------------------------------------\n");
                    tempStr.Append("请检查数据后在进行导入合并！");

                    ErrorWin errorWin = new ErrorWin();
                    errorWin.richTextBox1.Text = tempStr.ToString();
                    errorWin.ShowDialog();
                    // When any conflict exists nothing is merged, and the user has to correct the
                    // data and start again.
                    return;
                }



                //弹窗让用户选择
                var win = new RepeatRecord();
                // No conflicts remain at this point, so equal codes mean the same record is held
                // by several projects. The dialog lists each copy with its source so the user can
                // tick the copies to keep.
                var recordModel = new RepeatViewModel();
                recordModel.ColseAction = win.Close;
                // Only the confirm action sets DialogResult true. Closing through ColseAction
                // leaves it unset, ShowDialog then reports false, and the merge is cancelled.
                recordModel.MarkSureAction = () => { win.DialogResult = true; };
                List<string> CodeValueList = new List<string>();
                foreach (RepeatCodeInfo model in chkInfoLis)
                {
                    var info = model;
                    foreach (var perCodVal in info.CodeValueList)
                    {
                        // Skips an entry whose code#name#source, with the rygid ignored, is
                        // already listed, so each source shows a record once even when several
                        // pairs reported it.
                        if (CodeValueList.Where(a => a.Substring(0, a.LastIndexOf('#')) == perCodVal.Substring(0, perCodVal.LastIndexOf('#'))).Count() > 0) continue;
                        var per = perCodVal.Split('#');
                        // Source is the source folder's last path segment; TranformMethod compares
                        // it with each project's folder name to decide which copy survives.
                        MergeProPepeatModel codeInfoModel = new MergeProPepeatModel();
                        codeInfoModel.TableName = info.TableName;
                        codeInfoModel.Number = per[0];
                        codeInfoModel.DisasterName = per[1];
                        codeInfoModel.Source = per[2];
                        codeInfoModel.IsChecked = false;
                        recordModel.MergeProSrcColl.Add(codeInfoModel);
                        CodeValueList.Add(perCodVal);
                    }
                }

                // Sorting by Number only affects what the grid shows; the selection below reads
                // recordModel.MergeProSrcColl directly.
                var codeInfoList = recordModel.MergeProSrcColl.OrderBy(a => a.Number);
                win.DataContext = recordModel;
                win.m_mergeSourceTable.ItemsSource = codeInfoList;
                if (win.ShowDialog().Value)
                {
                    RepeatRecord.Clear();
                    // A ticked row means the copy from that source is kept; for rows left
                    // unticked, the copy already in the merge directory is kept.
                    RepeatRecord = recordModel.MergeProSrcColl.Where(a => a.IsChecked == true).ToList();
                    win.Close();
                }
                else
                {
                    win.Close();
                    return;
                }



            }
            // Any exception from TranformMethod or from the update copy lands in the outer catch.
            // That catch reports the failure through the progress UI and does not rethrow, so
            // callers of DoMergeProcess return normally.
            try
            {
                // The wait circle spans TranformMethod, which also sets the MergeTargetDir read
                // below. When no duplicates were found, both lists are empty and TranformMethod
                // merges without deleting any rows.
                EngineBase.Services.AsynProgressUIDisplay.ShowWaitCircle();
                //进行分支合并判断
                TranformMethod(RepeatRecord, chkInfoLis);
                try
                {
                    //未选择覆盖更新
                    if (string.IsNullOrEmpty(UpdateTargetPath))
                    {
                        // With no update folder, the result stays in MergeTargetDir and the user
                        // may open it in Explorer.
                        EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                        //数据合并成功，是否打开所在目录
                        if (WpfMessageService.SafeThreadShowQuestion("合并数据成功，是否打开合并结果所在目录？", "询问", true).Value)
                        {
                            System.Diagnostics.Process.Start("explorer.exe", MergeTargetDir);
                        }
                    }
                    else
                    {
                        // With an update folder set, the whole merge directory is copied over it,
                        // using the same folder and extension lists that AddProjectSource uses.
                        var directoryNames = new List<string>() { "OfflineMap" };
                        var extNames = new List<string>() { ".jxt", ".zip", ".tif", ".tiff" };
                        DbPath.Config.CopyFolderWithChildFileOrFolder(MergeTargetDir, UpdateTargetPath, directoryNames, extNames, true);
                        EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                        //数据合并成功，是否打开所在目录
                        if (WpfMessageService.SafeThreadShowQuestion("覆盖更新数据成功，是否打开覆盖更新结果所在目录？", "询问", true).Value)
                        {
                            System.Diagnostics.Process.Start("explorer.exe", UpdateTargetPath);
                        }

                    }


                }
                catch
                {
                    // The rethrow keeps the original stack for the outer handler.
                    throw;
                }
            }
            catch
            {
                EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                EngineBase.Services.AsynProgressUIDisplay.DisplayProgress("合并数据失败", "合并数据失败，请核对数据后再进行此操作", -1, EngineBase.Services.DisplayProgressType.EndFail);
            }
        }

        /// <summary>
        /// 检测相同的数据
        /// </summary>
        /// <returns></returns>
        public List<RepeatCodeInfo> VerificationRepeat()
        {
            // Collects one RepeatCodeInfo per table name across all source pairs. The first pair
            // that reports a table supplies the object, and later pairs append entries to its
            // CodeValueList.
            List<RepeatCodeInfo> repeatCollect = new List<RepeatCodeInfo>();
            // Folder i is compared with every later folder j. Entries are tagged with each folder's last
            // path segment, which is what Source and thisProjName are compared against later.
            for (int i = 0; i < m_srcColl.Count - 1; i++)
            {
                for (int j = i + 1; j < m_srcColl.Count; j++)
                {
                    int nextIndex = j;
                    //初始工程
                    MergeProSourceM s1 = m_srcColl[i];
                    //需要合并的工程
                    MergeProSourceM s2 = m_srcColl[nextIndex];
                    string firstTempDir = s1.ProjectDir;                                //第一个目录
                    string secondTempDir = s2.ProjectDir;                                 //第二个目录
                    // Every pair passes "专门工程地质点" as the table that reads 野外编号,点名称 instead of the
                    // default columns.
                    List<RepeatCodeInfo> CheckInfoList = getCheckInfoList(firstTempDir, secondTempDir, "专门工程地质点");
                    foreach (var model in CheckInfoList)
                    {
                        var Info = repeatCollect.Where(a => a.TableName == model.TableName).FirstOrDefault();
                        //没有找到已存在的
                        if (Info == null)
                        {
                            repeatCollect.Add(model);
                        }
                        //旧模型中含有数据
                        else
                        {
                            foreach (var codeVal in model.CodeValueList)
                            {
                                // c is the entry without its rygid; d holds the code, name, source
                                // and rygid.
                                var c = codeVal.Substring(0, codeVal.LastIndexOf('#'));
                                var d = codeVal.Split('#');
                                //如果旧数据中包含值
                                if (Info.CodeValueList.Where(a => a.Substring(0, a.LastIndexOf('#')) == c || (d[0] == a.Split('#')[0] && d[1] != a.Split('#')[1])).Count() > 0) continue;
                                Info.CodeValueList.Add(codeVal);
                            }
                        }
                    }


                }
            }

            return repeatCollect;
        }

        /// <summary>
        /// Builds the merge directory from the sources in order. RepeatRecord holds the user's
        /// ticked rows and chkInfoLis holds the duplicates from VerificationRepeat. On failure it
        /// shows the stack trace and throws, and DoMergeProcess turns that into a failure message.
        /// </summary>
        public void TranformMethod(List<MergeProPepeatModel> RepeatRecord, List<Model.RepeatCodeInfo> chkInfoLis)
        {

            string padName = string.Empty;
            // The name keeps the first source's project name and appends every source's code.
            // Example: ...\A_P1, ...\A_P2 and ...\B_P3 give "A_P1_P2_P3".
            for (int i = 0; i < m_srcColl.Count; i++)
            {
                //从工程目录名获取工程名和设备编号
                var path = Path.GetFileNameWithoutExtension(m_srcColl[i].ProjectDir);
                if (i == 0)
                {
                    padName = GetPadPrjNameFromImportPrjPath(path) + "_" + GetPadCodeFromImportPrjPath(path);
                }
                else
                {
                    padName += "_" + GetPadCodeFromImportPrjPath(path);
                }

            }

            // The first source is the base. Its top-level folders and files are copied into
            // MergePath\padName, overwriting files with the same name; files already in that
            // directory that the source lacks stay in place.
            string MergeTempDir = m_srcColl[0].ProjectDir;
            //合并后的目录
            MergeTargetDir = DbPath.Config.MergePath + "\\" + padName;
            //创建新文件夹
            if (!Directory.Exists(MergeTargetDir))
                Directory.CreateDirectory(MergeTargetDir);
            //合并目录下所有子目录和文件夹
            string[] dirs = Directory.GetDirectories(MergeTempDir, "*.*", SearchOption.TopDirectoryOnly);
            string[] allFiles = Directory.GetFiles(MergeTempDir);

            try
            {
                foreach (string n in dirs)
                {
                    CopyDirectory(n, MergeTargetDir);
                }
                foreach (string m in allFiles)
                {
                    string fileName = System.IO.Path.GetFileName(m);
                    System.IO.File.Copy(m, (MergeTargetDir + "\\" + fileName), true);
                }
                string[] thisExtendFiles = null;
                // Sources from index 1 on are merged one by one into the directory built so far.
                for (int i = 1; i < m_srcColl.Count; i++)
                {

                    //第二个工程的数据库目录
                    string[] files = Directory.GetFiles(m_srcColl[i].ProjectDir, "*" + M_DbExt);
                    // Only this source's top-level .db files feed the UID and database passes; its
                    // subfolders are handled by the folder rules below.
                    string[] file = Directory.GetDirectories(m_srcColl[i].ProjectDir, "*.*", SearchOption.TopDirectoryOnly);
                    var projArr = m_srcColl[i].ProjectDir.Split('\\');
                    // Last path segment of the working folder, the same tag that getCheckInfoList
                    // writes as an entry's source.
                    var thisProjName = projArr[projArr.Length - 1];
                    foreach (string item1 in file)
                    {
                        string n = item1;
                        var arr = n.Split('\\');
                        var pathName = arr[arr.Length - 1];

                        // Any folder whose name contains 其他数据 is skipped.
                        if (pathName.Contains("其他数据")) continue;

                        // 轨迹 files get numbered names on a collision (CopyDirectory3). 其他图层 only
                        // supplies its .db list for the layer pass. Every other folder goes
                        // through CopyDirectory2, which never overwrites.
                        if (pathName == "轨迹")
                        {
                            var targPath = MergeTargetDir;
                            CopyDirectory3(n, targPath);
                        }
                        else if (pathName == "其他图层")
                        {
                            thisExtendFiles = Directory.GetFiles(n, "*" + M_DbExt);
                        }
                        else
                        {
                            var targPath = MergeTargetDir;
                            CopyDirectory2(n, targPath);
                        }

                    }


                    //处理扩展图层文件
                    if (thisExtendFiles != null)
                    {
                        // For each layer database in this source's 其他图层: when both sides have the
                        // .f2x, rows with the same code and type are deleted from the merged layer
                        // before Getf2xunion runs. When only the source has it, the source's layer
                        // files are copied.
                        foreach (var path in thisExtendFiles)
                        {
                            var dbPath = path;
                            var dbExIName = Path.GetFileNameWithoutExtension(dbPath);
                            var targDbPath = Path.Combine(MergeTargetDir + "\\其他图层", dbExIName + ".f2x");
                            var curDbPath = Path.Combine(m_srcColl[i].ProjectDir + "\\其他图层", dbExIName + ".f2x");
                            //如果原来文件存新数据也存在
                            if (File.Exists(targDbPath))
                            {
                                if (File.Exists(curDbPath))
                                {
                                    #region 读取数据ID
                                    // deleteDbId collects "rygid#code#type" strings from the
                                    // source layer; rygIdLst collects the merged layer's rygids
                                    // for the same code and type.
                                    List<String> deleteDbId = new List<string>();
                                    List<int> rygIdLst = new List<int>();
                                    string dbPath1 = curDbPath.Substring(0, curDbPath.LastIndexOf('.')) + M_DbExt;
                                    var ss = SqliteBaseTool.GetDbConnect(dbPath1);
                                    if (ss.State != ConnectionState.Open) ss.Open();
                                    var cmd = ss.CreateCommand();
                                    // The type column is chosen by layer name: a name containing 点
                                    // reads 点类型, else one containing 线 reads 线类型, and any other
                                    // reads 面类型.
                                    if (dbExIName.Contains("点"))
                                    {
                                        cmd.CommandText = "select rygid,野外编号,点类型 from DefTabTELSAVEL";
                                    }
                                    else if (dbExIName.Contains("线"))
                                    {
                                        cmd.CommandText = "select rygid,野外编号,线类型 from DefTabTELSAVEL";
                                    }
                                    else
                                    {
                                        cmd.CommandText = "select rygid,野外编号,面类型 from DefTabTELSAVEL";
                                    }
                                    var read = cmd.ExecuteReader();
                                    while (read.Read())
                                    {
                                        string reduceValue = read.GetInt32(0) + "#" + read.GetString(1) + "#" + read.GetString(2);
                                        deleteDbId.Add(reduceValue);
                                    }
                                    read.Dispose();
                                    cmd.Dispose();
                                    if (ss.State == ConnectionState.Open) ss.Close();
                                    #endregion

                                    #region 读取被删除的数据库的id
                                    if (deleteDbId.Count > 0)
                                    {
                                        // Builds one OR-ed condition per source row, always naming
                                        // 点类型. Example: two rows give "... where (野外编号='K1' and
                                        // 点类型='T') or(野外编号='K2' and 点类型='T') or", and the last
                                        // three characters, " or", are cut off.
                                        StringBuilder sbStr = new StringBuilder("select rygid from DefTabTELSAVEL where ");
                                        foreach (string s in deleteDbId)
                                        {
                                            var sList = s.Split('#');
                                            sbStr.Append("(野外编号='" + EscapeSqlValue(sList[1]) + "' and 点类型='" + EscapeSqlValue(sList[2]) + "') or");
                                        }
                                        var sql = sbStr.ToString();
                                        sql = sql.Substring(0, sql.Length - 3);
                                        // The column name is switched after the SQL is built,
                                        // following the same 点/线/面 order as the select above.
                                        if (!dbExIName.Contains("点") && !dbExIName.Contains("线"))
                                        {
                                            sql = sql.Replace("点类型", "面类型");
                                        }
                                        else if (!dbExIName.Contains("点") && dbExIName.Contains("线"))
                                        {
                                            sql = sql.Replace("点类型", "线类型");
                                        }
                                        var dbPath2 = targDbPath.Substring(0, targDbPath.LastIndexOf('.')) + M_DbExt;
                                        var ssQuery = SqliteBaseTool.GetDbConnect(dbPath2);
                                        if (ssQuery.State != ConnectionState.Open) ssQuery.Open();
                                        var cmdQuery = ssQuery.CreateCommand();
                                        cmdQuery.CommandText = sql;
                                        var readQuery = cmdQuery.ExecuteReader();
                                        while (readQuery.Read())
                                        {
                                            int rygid = readQuery.GetInt32(0);
                                            rygIdLst.Add(rygid);
                                        }
                                        readQuery.Dispose();
                                        cmdQuery.Dispose();
                                        if (ssQuery.State == ConnectionState.Open) ssQuery.Close();
                                    }
                                    #endregion

                                    #region 删除数据库
                                    if (rygIdLst.Count > 0)
                                    {
                                        var intPtr = IdListToIntPtr(rygIdLst);
                                        // The matching rows are removed from the merged layer
                                        // before Getf2xunion is called with the source layer first
                                        // and the merged layer second.
                                        RygHandleLib.DeleteF2xSub(targDbPath, intPtr, rygIdLst.Count);
                                    }

                                    #endregion
                                    // Getf2xunion runs even when no rows matched and nothing was
                                    // deleted.
                                    RygHandleLib.Getf2xunion(curDbPath, targDbPath);
                                }
                            }
                            else
                            {
                                if (File.Exists(curDbPath))
                                {
                                    if (!Directory.Exists(Path.GetDirectoryName(targDbPath)))
                                        Directory.CreateDirectory(Path.GetDirectoryName(targDbPath));
                                    // No overwrite flag is needed, because this branch is reached
                                    // only when the merged .f2x is absent.
                                    File.Copy(curDbPath, targDbPath);
                                    // Each sibling file present in the source is copied with
                                    // overwrite; .idt is copied here although it is not in
                                    // m_f2xExts.
                                    var curDbinfPath = Path.Combine(m_srcColl[i].ProjectDir + "\\其他图层", dbExIName + ".db");
                                    var toDbinfPath = Path.Combine(MergeTargetDir + "\\其他图层", dbExIName + ".db");
                                    if (File.Exists(curDbinfPath))
                                        File.Copy(curDbinfPath, toDbinfPath, true);

                                    curDbinfPath = Path.Combine(m_srcColl[i].ProjectDir + "\\其他图层", dbExIName + ".f2x.xml");
                                    toDbinfPath = Path.Combine(MergeTargetDir + "\\其他图层", dbExIName + ".f2x.xml");
                                    if (File.Exists(curDbinfPath))
                                        File.Copy(curDbinfPath, toDbinfPath, true);

                                    curDbinfPath = Path.Combine(m_srcColl[i].ProjectDir + "\\其他图层", dbExIName + ".tab");
                                    toDbinfPath = Path.Combine(MergeTargetDir + "\\其他图层", dbExIName + ".tab");
                                    if (File.Exists(curDbinfPath))
                                        File.Copy(curDbinfPath, toDbinfPath, true);

                                    curDbinfPath = Path.Combine(m_srcColl[i].ProjectDir + "\\其他图层", dbExIName + ".idt");
                                    toDbinfPath = Path.Combine(MergeTargetDir + "\\其他图层", dbExIName + ".idt");
                                    if (File.Exists(curDbinfPath))
                                        File.Copy(curDbinfPath, toDbinfPath, true);

                                    curDbinfPath = Path.Combine(m_srcColl[i].ProjectDir + "\\其他图层", dbExIName + ".idx");
                                    toDbinfPath = Path.Combine(MergeTargetDir + "\\其他图层", dbExIName + ".idx");
                                    if (File.Exists(curDbinfPath))
                                        File.Copy(curDbinfPath, toDbinfPath, true);
                                }
                            }
                        }

                    }

                    // UID pass for this project. Every DefTabTELSAVEL row in the project folder and in
                    // the merge directory gets a fresh GUID in a UID column. The same GUID is
                    // written to the PicInfo row in BaseInfo whose 照片类别 equals the database name
                    // and whose rygid matches. The steps run in this order: tag, copy the UID into
                    // PicInfo, merge, read rygid back by UID, strip the UID column. Without the
                    // tagging before the merge, PicInfo has nothing to match against afterwards.
                    Dictionary<String, Dictionary<int, string>> preTableBaseInfoHandleUID = new Dictionary<string, Dictionary<int, string>>();
                    // Both maps hold dbName to (rygid to UID): pre... for the source's databases
                    // and next... for the merge directory's. BaseInfo never gets an entry.
                    Dictionary<String, Dictionary<int, string>> nextTableBaseInfoHandleUID = new Dictionary<string, Dictionary<int, string>>();
                    // Each is set only when a BaseInfo.db exists on that side; when it is left
                    // empty, the matching PicInfo step is skipped.
                    string preFileName = "";
                    string nextFileName = "";
                    //写入唯一标识UID
                    foreach (string n in files)
                    {
                        //取出子目录的名称作为表名
                        var dbPath = n;
                        var dbName = Path.GetFileNameWithoutExtension(dbPath);
                        if (ExportTableName.Contains(dbName)) continue;

                        // The source copy and the merge-directory copy of each database are tagged
                        // the same way, each only if that file exists.
                        var tabPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + M_DbExt);
                        string targetDbPath = Path.Combine(MergeTargetDir, dbName + M_DbExt);
                        #region 原始数据添加UID字段
                        //如果原始数据存在
                        if (File.Exists(tabPath))
                        {
                            var preDbcon = SqliteBaseTool.GetDbConnect(tabPath);
                            if (preDbcon.State != ConnectionState.Open) preDbcon.Open();
                            //增加UID字段
                            var tarCmd = preDbcon.CreateCommand();
                            if (dbName == "BaseInfo")
                            {
                                preFileName = tabPath;
                                tarCmd.CommandText = "ALTER TABLE PicInfo ADD 'UID' TEXT";
                            }
                            else
                                tarCmd.CommandText = "ALTER TABLE DefTabTELSAVEL ADD 'UID' TEXT";

                            // The ALTER fails when the UID column already exists; the empty catch
                            // lets tagging go on with the existing column.
                            try
                            {
                                tarCmd.ExecuteNonQuery();
                            }
                            catch { }
                            tarCmd.Dispose();

                            // All rygids are read and the reader disposed before the UPDATE loop
                            // runs on the same connection.
                            List<int> rygdis = new List<int>();
                            Dictionary<int, string> idAndUid = new Dictionary<int, string>();
                            if (dbName != "BaseInfo")
                            {
                                var cmd = preDbcon.CreateCommand();
                                cmd.CommandText = "select rygid from DefTabTELSAVEL";
                                var read = cmd.ExecuteReader();
                                while (read.Read())
                                {
                                    int rygid = read.GetInt32(0);
                                    rygdis.Add(rygid);
                                }
                                read.Dispose();
                                cmd.Dispose();

                                //every rygid attach UID
                                foreach (int rId in rygdis)
                                {
                                    var up = preDbcon.CreateCommand();
                                    // Each row gets a fresh GUID, and the same string is stored in
                                    // idAndUid under its rygid.
                                    string UidKey = Guid.NewGuid().ToString();
                                    up.CommandText = "UPDATE DefTabTELSAVEL SET UID = '" + UidKey + "' where rygid=" + rId;
                                    up.ExecuteNonQuery();
                                    // Dictionary.Add throws if a rygid repeats in this table.
                                    idAndUid.Add(rId, UidKey);
                                    up.Dispose();
                                }
                                preTableBaseInfoHandleUID.Add(dbName, idAndUid);
                            }

                            if (preDbcon.State == ConnectionState.Open) preDbcon.Close();
                        }
                        #endregion

                        #region 待合并数据添加UID字段
                        //如果目标数据存在
                        if (File.Exists(targetDbPath))
                        {
                            var targDbcon = SqliteBaseTool.GetDbConnect(targetDbPath);
                            if (targDbcon.State != ConnectionState.Open) targDbcon.Open();
                            //增加UID字段
                            var tarCmd = targDbcon.CreateCommand();
                            if (dbName == "BaseInfo")
                            {
                                nextFileName = targetDbPath;
                                tarCmd.CommandText = "ALTER TABLE PicInfo ADD 'UID' TEXT";
                            }
                            else
                                tarCmd.CommandText = "ALTER TABLE DefTabTELSAVEL ADD 'UID' TEXT";

                            try
                            {
                                tarCmd.ExecuteNonQuery();
                            }
                            catch { }
                            tarCmd.Dispose();

                            List<int> rygdis = new List<int>();
                            Dictionary<int, string> idAndUid = new Dictionary<int, string>();
                            if (dbName != "BaseInfo")
                            {
                                var cmd = targDbcon.CreateCommand();
                                cmd.CommandText = "select rygid from DefTabTELSAVEL";
                                var read = cmd.ExecuteReader();
                                while (read.Read())
                                {
                                    int rygid = read.GetInt32(0);
                                    rygdis.Add(rygid);
                                }
                                read.Dispose();
                                cmd.Dispose();

                                //every rygid attach UID
                                foreach (int rId in rygdis)
                                {
                                    var up = targDbcon.CreateCommand();
                                    string UidKey = Guid.NewGuid().ToString();
                                    up.CommandText = "UPDATE DefTabTELSAVEL SET UID = '" + UidKey + "' where rygid=" + rId;
                                    up.ExecuteNonQuery();
                                    idAndUid.Add(rId, UidKey);
                                    up.Dispose();
                                }
                                nextTableBaseInfoHandleUID.Add(dbName, idAndUid);
                            }

                            if (targDbcon.State == ConnectionState.Open) targDbcon.Close();
                        }
                        #endregion

                    }

                    //将UID写入照片信息表
                    if (preFileName != null && preFileName != "")
                    {
                        // Copies each tag to the source's PicInfo rows whose 照片类别 equals the
                        // database name and whose rygid matches. Example: a 滑坡点 row with rygid 7
                        // and UID u marks the PicInfo row (滑坡点, 7) with u.
                        var preDbcon = SqliteBaseTool.GetDbConnect(preFileName);

                        if (preDbcon.State != ConnectionState.Open) preDbcon.Open();
                        foreach (KeyValuePair<String, Dictionary<int, string>> item in preTableBaseInfoHandleUID)
                        {
                            foreach (KeyValuePair<int, string> item1 in item.Value)
                            {
                                var up = preDbcon.CreateCommand();
                                up.CommandText = "UPDATE PicInfo SET UID = '" + EscapeSqlValue(item1.Value) + "' where 照片类别='" + EscapeSqlValue(item.Key) + "' and rygid=" + item1.Key;
                                up.ExecuteNonQuery();
                                up.Dispose();
                                up = null;
                            }
                        }

                        if (preDbcon.State == ConnectionState.Open) preDbcon.Close();
                    }

                    // The same step runs for the merge directory with its own GUIDs, so each
                    // matching PicInfo row there carries the UID of the row it pointed at.
                    if (nextFileName != null && nextFileName != "")
                    {
                        var targDbcon = SqliteBaseTool.GetDbConnect(nextFileName);
                        if (targDbcon.State != ConnectionState.Open) targDbcon.Open();
                        foreach (KeyValuePair<String, Dictionary<int, string>> item in nextTableBaseInfoHandleUID)
                        {
                            foreach (KeyValuePair<int, string> item1 in item.Value)
                            {
                                var up = targDbcon.CreateCommand();
                                up.CommandText = "UPDATE PicInfo SET UID = '" + EscapeSqlValue(item1.Value) + "' where 照片类别='" + EscapeSqlValue(item.Key) + "' and rygid=" + item1.Key;
                                up.ExecuteNonQuery();
                                up.Dispose();
                                up = null;
                            }
                        }

                        if (targDbcon.State == ConnectionState.Open) targDbcon.Close();
                    }

                    //合并各数据库
                    foreach (string n in files)
                    {
                        // For each database: with an .f2x on both sides, duplicates are removed
                        // and Getf2xunion is run; with only the database, Db2DbPlotsTrans is given
                        // the source database first and the merged one second.
                        var dbName = Path.GetFileNameWithoutExtension(n);
                        if (ExportTableName.Contains(dbName)) continue;

                        var tabPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + M_DbExt);
                        var targRygPath = Path.Combine(MergeTargetDir, dbName + M_RygExt);
                        var curRygPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + M_RygExt);
                        // Set once rows were deleted from the name_TM working copy, so that copy
                        // is deleted after the union.
                        bool bTempCopied = false;
                        // Matches a ticked row from this source whose table name's first two
                        // characters appear in dbName; for example, TableName "滑坡点" matches on
                        // "滑坡".
                        Func<MergeProPepeatModel, bool> repeatListWhere = a => a.IsChecked && dbName.Contains(a.TableName.Substring(0, 2)) && a.Source == thisProjName;
                        if (File.Exists(tabPath))
                        {
                            if (File.Exists(targRygPath) && File.Exists(curRygPath))
                            {
                                // Duplicate handling runs only for databases that getCheckInfoList
                                // reported.
                                var repeatInfo = getInfoByName(chkInfoLis, dbName);
                                if (repeatInfo != null)
                                {
                                    // With no ticked row for this source, the merged copy is kept
                                    // and the rows are deleted from the source side. With a ticked
                                    // row, the source copy is kept and the rows are deleted from
                                    // the merged layer.
                                    MergeProPepeatModel model = RepeatRecord.Where(repeatListWhere).FirstOrDefault();
                                    if (model == null)
                                    {
                                        //保留已合并数据，删除当前工程中的重复记录
                                        CopyByFileName(m_srcColl[i].ProjectDir, dbName, m_srcColl[i].ProjectDir, dbName + M_TempExt, m_f2xExts);
                                        // From here on Getf2xunion is passed the name_TM copy, so
                                        // the deletions never touch the source's own layer files.
                                        curRygPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + "_TM.f2x");
                                        List<int> deleteIds = new List<int>();
                                        List<string> deleteCodes = new List<string>();
                                        // Takes the entries tagged with this source; the
                                        // second-to-last field is the source and the last is the
                                        // rygid, so "K01#X#p2#5" gives id 5 and code K01.
                                        List<string> repeatValues = repeatInfo.CodeValueList.Where(a =>
                                        {
                                            var valArr = a.Split('#');
                                            return valArr[valArr.Length - 2] == thisProjName;
                                        }).ToList();
                                        foreach (string value in repeatValues)
                                        {
                                            var valArr = value.Split('#');
                                            deleteIds.Add(int.Parse(valArr[valArr.Length - 1]));
                                            deleteCodes.Add(valArr[0]);
                                        }
                                        if (deleteIds.Count > 0)
                                        {
                                            var intPtr = IdListToIntPtr(deleteIds);
                                            RygHandleLib.DeleteF2xSub(curRygPath, intPtr, deleteIds.Count);
                                            // For 滑坡点, the RiskAssessment rows with the deleted
                                            // codes are removed from the working copy's database
                                            // as well.
                                            if (dbName == "滑坡点")
                                            {
                                                var riskDbPath = curRygPath.Substring(0, curRygPath.LastIndexOf('.')) + M_DbExt;
                                                var riskCon = SqliteBaseTool.GetDbConnect(riskDbPath);
                                                if (riskCon.State != ConnectionState.Open) riskCon.Open();
                                                var riskCmd = riskCon.CreateCommand();
                                                riskCmd.CommandText = "delete from RiskAssessment where 野外编号 in ('" + string.Join("','", deleteCodes.Select(a => EscapeSqlValue(a))) + "')";
                                                riskCmd.ExecuteNonQuery();
                                                riskCmd.Dispose();
                                                if (riskCon.State == ConnectionState.Open) riskCon.Close();
                                            }
                                            bTempCopied = true;
                                        }
                                    }
                                    else
                                    {
                                        //保留当前工程数据，删除已合并数据中的重复记录
                                        var firstProjArr = MergeTempDir.Split('\\');
                                        // Only entries tagged with the first source's folder name
                                        // are taken. Their rygids are looked up by code in the
                                        // merged database rather than taken from the entry.
                                        var firstProjName = firstProjArr[firstProjArr.Length - 1];
                                        List<int> deleteIds = new List<int>();
                                        List<string> deleteCodes = new List<string>();
                                        List<string> repeatValues = repeatInfo.CodeValueList.Where(a =>
                                        {
                                            var valArr = a.Split('#');
                                            return valArr[valArr.Length - 2] == firstProjName;
                                        }).ToList();
                                        foreach (string value in repeatValues)
                                        {
                                            var valArr = value.Split('#');
                                            var queryDbPath = targRygPath.Substring(0, targRygPath.LastIndexOf('.')) + M_DbExt;
                                            var queryCon = SqliteBaseTool.GetDbConnect(queryDbPath);
                                            if (queryCon.State != ConnectionState.Open) queryCon.Open();
                                            var queryCmd = queryCon.CreateCommand();
                                            // Databases whose name contains 观测点 store the code in
                                            // 灾点野编, matching the columns getCheckInfoList reads
                                            // for them.
                                            if (dbName.Contains("观测点"))
                                            {
                                                queryCmd.CommandText = "select rygid from DefTabTELSAVEL where 灾点野编 = '" + EscapeSqlValue(valArr[0]) + "'";
                                            }
                                            else
                                            {
                                                queryCmd.CommandText = "select rygid from DefTabTELSAVEL where 野外编号 = '" + EscapeSqlValue(valArr[0]) + "'";
                                            }
                                            var queryRead = queryCmd.ExecuteReader();
                                            while (queryRead.Read())
                                            {
                                                int rygid = queryRead.GetInt32(0);
                                                deleteIds.Add(rygid);
                                            }
                                            queryRead.Dispose();
                                            queryCmd.Dispose();
                                            if (queryCon.State == ConnectionState.Open) queryCon.Close();
                                            deleteCodes.Add(valArr[0]);
                                        }
                                        if (deleteIds.Count > 0)
                                        {
                                            var intPtr = IdListToIntPtr(deleteIds);
                                            RygHandleLib.DeleteF2xSub(targRygPath, intPtr, deleteIds.Count);
                                            if (dbName == "滑坡点")
                                            {
                                                var riskDbPath = targRygPath.Substring(0, targRygPath.LastIndexOf('.')) + M_DbExt;
                                                var riskCon = SqliteBaseTool.GetDbConnect(riskDbPath);
                                                if (riskCon.State != ConnectionState.Open) riskCon.Open();
                                                var riskCmd = riskCon.CreateCommand();
                                                riskCmd.CommandText = "delete from RiskAssessment where 野外编号 in ('" + string.Join("','", deleteCodes.Select(a => EscapeSqlValue(a))) + "')";
                                                riskCmd.ExecuteNonQuery();
                                                riskCmd.Dispose();
                                                if (riskCon.State == ConnectionState.Open) riskCon.Close();
                                            }
                                        }
                                    }
                                }

                                //合并前以模板tab文件替换原tab文件
                                var tabTemplatePath = AppDomain.CurrentDomain.BaseDirectory + "DBFile\\TAB\\" + dbName + ".tab";
                                // Before the union, each side's .tab is renamed to name_.tab and
                                // replaced by the template from the application's DBFile\TAB
                                // folder; afterwards the templates are deleted and the originals
                                // renamed back. The source .tab is taken from curRygPath's folder
                                // under dbName, not under the _TM name.
                                var curTabPath = Path.GetDirectoryName(curRygPath) + "\\" + dbName + ".tab";
                                var curTabBakPath = Path.GetDirectoryName(curRygPath) + "\\" + dbName + "_.tab";
                                var targTabPath = Path.GetDirectoryName(targRygPath) + "\\" + dbName + ".tab";
                                var targTabBakPath = Path.GetDirectoryName(targRygPath) + "\\" + dbName + "_.tab";
                                var fileSystem = new Microsoft.VisualBasic.Devices.Computer();
                                fileSystem.FileSystem.RenameFile(curTabPath, dbName + "_.tab");
                                fileSystem.FileSystem.RenameFile(targTabPath, dbName + "_.tab");
                                File.Copy(tabTemplatePath, curTabPath, true);
                                File.Copy(tabTemplatePath, targTabPath, true);
                                // On failure the user is told to close any open data. Only the
                                // source's .tab is restored, the whole merge directory is deleted,
                                // and the exception is rethrown.
                                try
                                {
                                    // A 滑坡点 database keeps extra tables next to DefTabTELSAVEL. Both
                                    // databases are first backed up as name_.db. The project's
                                    // backup is then passed to Db2DbPlotsTrans as first argument
                                    // and the merged backup as second, the same order used for
                                    // plain databases. DefTabTELSAVEL is dropped from the merged
                                    // backup, the f2x union merges the features, and the backup's
                                    // remaining tables are then passed into the merged database.
                                    // Dropping DefTabTELSAVEL first keeps the feature table out of that
                                    // last transfer.
                                    if (dbName == "滑坡点")
                                    {
                                        var curBakDbPath = Path.GetDirectoryName(curRygPath) + "\\" + dbName + "_.db";
                                        var targBakDbPath = Path.GetDirectoryName(targRygPath) + "\\" + dbName + "_.db";
                                        var curDbPath = curRygPath.Substring(0, curRygPath.LastIndexOf('.')) + M_DbExt;
                                        var targDbPath = Path.GetDirectoryName(targRygPath) + "\\" + dbName + M_DbExt;
                                        File.Copy(curDbPath, curBakDbPath, true);
                                        File.Copy(targDbPath, targBakDbPath, true);
                                        var targBakCon = SqliteBaseTool.GetDbConnect(targBakDbPath);
                                        var curBakCon = SqliteBaseTool.GetDbConnect(curBakDbPath);
                                        // Db2DbPlotsTrans is given the source backup first and the
                                        // merged backup second.
                                        var bakTrans = new Db2DbPlotsTrans(curBakCon, targBakCon);
                                        bakTrans.Trans(null);
                                        if (curBakCon.State == ConnectionState.Open) curBakCon.Close();
                                        if (targBakCon.State != ConnectionState.Open) targBakCon.Open();
                                        var dropCmd = targBakCon.CreateCommand();
                                        dropCmd.CommandText = "DROP TABLE DefTabTELSAVEL";
                                        dropCmd.ExecuteNonQuery();
                                        dropCmd.Dispose();
                                        // The Getf2xunion call sits between the two table
                                        // transfers.
                                        RygHandleLib.Getf2xunion(curRygPath, targRygPath);
                                        var targDbCon = SqliteBaseTool.GetDbConnect(targDbPath);
                                        if (targBakCon.State == ConnectionState.Closed) targBakCon.Open();
                                        var backTrans = new Db2DbPlotsTrans(targBakCon, targDbCon);
                                        backTrans.Trans(null);
                                        if (targDbCon.State == ConnectionState.Open) targDbCon.Close();
                                        if (targBakCon.State == ConnectionState.Open) targBakCon.Close();
                                        // Both backups are deleted once the tables have been
                                        // transferred.
                                        File.Delete(curBakDbPath);
                                        File.Delete(targBakDbPath);
                                    }
                                    else
                                    {
                                        RygHandleLib.Getf2xunion(curRygPath, targRygPath);
                                    }
                                }
                                catch
                                {
                                    MessageBox.Show("请关闭已打开的待合并的所有数据！", "提示");
                                    File.Delete(curTabPath);
                                    fileSystem.FileSystem.RenameFile(curTabBakPath, dbName + ".tab");
                                    Directory.Delete(MergeTargetDir, true);
                                    throw;
                                }
                                // Restores both original .tab files on success.
                                File.Delete(curTabPath);
                                File.Delete(targTabPath);
                                fileSystem.FileSystem.RenameFile(curTabBakPath, dbName + ".tab");
                                fileSystem.FileSystem.RenameFile(targTabBakPath, dbName + ".tab");
                                // Deletes any name_TM layer files from the merge directory;
                                // DeleteFile passes over files that do not exist.
                                var tempFileName = dbName + M_TempExt;
                                DeleteFile(MergeTargetDir, tempFileName, m_f2xExts);
                                // The source's working copy is deleted only when rows were deleted
                                // from it.
                                if (bTempCopied)
                                {
                                    DeleteFile(m_srcColl[i].ProjectDir, tempFileName, m_f2xExts);
                                }
                            }
                            else
                            {
                                var curDbPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + M_DbExt);
                                var targDbPath = Path.Combine(MergeTargetDir, dbName + M_DbExt);
                                var targDbCon = SqliteBaseTool.GetDbConnect(targDbPath);
                                var curDbCon = SqliteBaseTool.GetDbConnect(curDbPath);
                                var dbTrans = new Db2DbPlotsTrans(curDbCon, targDbCon);
                                dbTrans.Trans(null);
                                if (curDbCon.State == ConnectionState.Open) curDbCon.Close();
                                if (targDbCon.State == ConnectionState.Open) targDbCon.Close();
                            }
                        }
                    }

                    // After the merge, each merged table's rygid values are read back together
                    // with their UID. PicInfo is then repointed by UID rather than by its old
                    // rygid. This relies on the UID column coming through Getf2xunion and
                    // Db2DbPlotsTrans. Dictionary.Add throws if a rygid repeats, so rygid must be
                    // unique in each DefTabTELSAVEL.
                    Dictionary<String, Dictionary<int, string>> preTableBaseInfoUid = new Dictionary<string, Dictionary<int, string>>();

                    foreach (string n in files)
                    {
                        //取出子目录的名称作为表名
                        var dbPath = n;
                        var dbName = Path.GetFileNameWithoutExtension(dbPath);
                        var targetDbPath = Path.Combine(MergeTargetDir, dbName + M_DbExt);
                        if (File.Exists(targetDbPath))
                        {
                            var targDbcon = SqliteBaseTool.GetDbConnect(targetDbPath);
                            if (targDbcon.State != ConnectionState.Open) targDbcon.Open();
                            // Filled only for databases other than BaseInfo that exist in the
                            // merge directory.
                            Dictionary<int, string> idAndUid = new Dictionary<int, string>();
                            if (dbName != "BaseInfo")
                            {
                                var cmd = targDbcon.CreateCommand();
                                cmd.CommandText = "select rygid,UID from DefTabTELSAVEL";
                                var read = cmd.ExecuteReader();
                                while (read.Read())
                                {
                                    int rygid = read.GetInt32(0);
                                    string UidKey = read.GetString(1);
                                    idAndUid.Add(rygid, UidKey);
                                }
                                read.Dispose();
                                cmd.Dispose();

                                preTableBaseInfoUid.Add(dbName, idAndUid);
                            }

                            if (targDbcon.State == ConnectionState.Open) targDbcon.Close();
                        }

                    }

                    //按UID更新照片信息表中的rygid
                    if (nextFileName != null && nextFileName != "")
                    {
                        // Repoints PicInfo in the merged BaseInfo. Example: the row tagged u had
                        // rygid 7 in the source; if u now sits on rygid 42 in the merged table,
                        // the PicInfo row with that table's 照片类别 and UID u gets rygid 42.
                        var targDbcon = SqliteBaseTool.GetDbConnect(nextFileName);
                        if (targDbcon.State != ConnectionState.Open) targDbcon.Open();
                        foreach (KeyValuePair<String, Dictionary<int, string>> item in preTableBaseInfoUid)
                        {
                            foreach (KeyValuePair<int, string> item1 in item.Value)
                            {
                                var up = targDbcon.CreateCommand();
                                up.CommandText = "UPDATE PicInfo SET rygid = " + item1.Key + " where 照片类别='" + EscapeSqlValue(item.Key) + "' and UID='" + EscapeSqlValue(item1.Value) + "'";
                                up.ExecuteNonQuery();
                                up.Dispose();
                                up = null;
                            }
                        }

                        if (targDbcon.State == ConnectionState.Open) targDbcon.Close();
                    }

                    //删除UID字段
                    foreach (string n in files)
                    {
                        //取出子目录的名称作为表名
                        var dbPath = n;
                        var dbName = Path.GetFileNameWithoutExtension(dbPath);

                        #region 删除UID字段数据合并
                        var curDbPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + M_DbExt);
                        var targetDbPath = Path.Combine(MergeTargetDir, dbName + M_DbExt);
                        if (File.Exists(curDbPath))
                        {
                            // Each side is copied into a new name_1.db through Db2DbPlotsTrans,
                            // with "UID" passed as the third argument, as the region uses to drop
                            // the tag column. The original is then deleted and the copy renamed
                            // back, so the source folder also ends up without the column.
                            var curTempDbPath = Path.Combine(m_srcColl[i].ProjectDir, dbName + "_1" + M_DbExt);
                            var curDbcon1 = SqliteBaseTool.GetDbConnect(curDbPath);
                            var curNewDbCon = SqliteBaseTool.CreateNewDb(curTempDbPath);
                            var db2DbTrans = new Db2DbPlotsTrans(curDbcon1, curNewDbCon, "UID");
                            db2DbTrans.Trans(null);
                            if (curNewDbCon.State == ConnectionState.Open) curNewDbCon.Close();
                            if (curDbcon1.State == ConnectionState.Open) curDbcon1.Close();
                            // The original must be deleted before the rename, because the new name
                            // is the original's name.
                            File.Delete(curDbPath);
                            var fileSystem = new Microsoft.VisualBasic.Devices.Computer();
                            fileSystem.FileSystem.RenameFile(curTempDbPath, dbName + M_DbExt);
                        }

                        if (File.Exists(targetDbPath))
                        {
                            var targTempDbPath = Path.Combine(MergeTargetDir, dbName + "_1" + M_DbExt);
                            var targDbcon1 = SqliteBaseTool.GetDbConnect(targetDbPath);
                            var targNewDbCon = SqliteBaseTool.CreateNewDb(targTempDbPath);
                            var db2DbTrans = new Db2DbPlotsTrans(targDbcon1, targNewDbCon, "UID");
                            db2DbTrans.Trans(null);
                            if (targNewDbCon.State == ConnectionState.Open) targNewDbCon.Close();
                            if (targDbcon1.State == ConnectionState.Open) targDbcon1.Close();
                            File.Delete(targetDbPath);
                            var fileSystem = new Microsoft.VisualBasic.Devices.Computer();
                            fileSystem.FileSystem.RenameFile(targTempDbPath, dbName + M_DbExt);
                        }
                        #endregion

                    }
                }
            }
            catch (Exception ex)
            {
                // The stack trace is shown, then the exception is rethrown to DoMergeProcess's
                // handler.
                MessageBox.Show(ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// 合并命令
        /// </summary>
        public ICommand MergeCommand
        {
            get
            {
                if (m_proCmd == null)
                {
                    // CanExecute mirrors the two-source check in DoMergeProcess.
                    m_proCmd = new RelayCommand(DoMergeProcess, () => m_srcColl.Count > 1);
                }
                return m_proCmd;
            }
        }

        /// <summary>
        /// 目标目录命令
        /// </summary>
        public ICommand TargPathCommand
        {
            get
            {
                if (m_targPathCmd == null)
                {
                    m_targPathCmd = new RelayCommand(TargetPathSetting);
                }
                return m_targPathCmd;
            }
        }
        /// <summary>
        ///目标目录设置
        /// </summary>
        public void TargetPathSetting()
        {
            // A save dialog is used to type a folder name, and the chosen path is then created as
            // a directory.
            SaveFileDialog folderBrowserDialog = new SaveFileDialog();
            folderBrowserDialog.RestoreDirectory = true;
            folderBrowserDialog.Title = "请选择存储或覆盖更新位置";
            folderBrowserDialog.Filter = "工程文件夹(*.*)|*.*";

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                string path = folderBrowserDialog.FileName;
                // CreateDirectory also returns the folder when the path already exists, and its
                // full path becomes UpdateTargetPath.
                var direct = Directory.CreateDirectory(path);
                if (direct != null)
                {
                    UpdateTargetPath = direct.FullName;
                }
            }
        }

        #region Get repeat info
        //读取重复的数据信息
        private List<Model.RepeatCodeInfo> getCheckInfoList(string templDbPath, string srcTempDir, string zmgcdzdtableName = "专门工程地质点")
        {
            // targName and srcName are the last path segments of the two folders; they become the
            // source tag in every entry.
            string targName = "";
            string[] targTempDir = templDbPath.Split('\\');
            targName = targTempDir[targTempDir.Length - 1];
            string srcName = "";
            string[] sourceTempArr = srcTempDir.Split('\\');
            srcName = sourceTempArr[sourceTempArr.Length - 1];


            List<RepeatCodeInfo> checkRepeates = new List<RepeatCodeInfo>();
            // Only databases present in both folders are compared. For each one, all code, name
            // and rygid rows of the first folder are read, the second folder is queried for rows
            // with those codes, and the matches become one RepeatCodeInfo per database.
            string[] dbFilesName = Directory.GetFiles(templDbPath, "*.db");
            foreach (string s in dbFilesName)
            {
                string tableName = Path.GetFileNameWithoutExtension(s);

                #region 是否存在重复数据
                // The column pair is chosen by database name, and this writes the shared field
                // M_WildCode.
                if (tableName == zmgcdzdtableName)
                {
                    M_WildCode = "野外编号,点名称";
                }
                else if (tableName.Contains("观测点"))
                {
                    M_WildCode = "灾点野编,灾害点名称";
                }
                else
                {
                    M_WildCode = "野外编号,灾害名称";
                }
                // For example, this builds "select 野外编号,灾害名称,rygid from DefTabTELSAVEL".
                StringBuilder nameNumberSql = new StringBuilder("select ");
                nameNumberSql.Append(M_WildCode);
                nameNumberSql.Append(",");
                nameNumberSql.Append(M_RygKeyName);
                nameNumberSql.Append(" from ");
                nameNumberSql.Append(M_TabName);

                var testDbDir = Path.Combine(srcTempDir, tableName + M_DbExt);

                List<string> numberAndNameInfo = null;
                List<string> indexInfo = null;
                if (File.Exists(testDbDir))
                {
                    #region 获取目标数据库

                    var tagDbCon = SqliteBaseTool.GetDbConnect(s);
                    if (tagDbCon.State == ConnectionState.Closed)
                        tagDbCon.Open();
                    var tarCmd = tagDbCon.CreateCommand();
                    // A failing query, such as one naming a column the table lacks, is swallowed.
                    // If it fails before reading, numberAndNameInfo stays null and the database is
                    // skipped.
                    try
                    {
                        tarCmd.CommandText = nameNumberSql.ToString();
                        var rdr = tarCmd.ExecuteReader();
                        {
                            numberAndNameInfo = new List<string>();
                            while (rdr.Read())
                            {
                                // Each entry has the form "code#name#folder#rygid", for example
                                // "K01#X#p1#3".
                                numberAndNameInfo.Add(Convert.ToString(rdr[0]) + "#" + Convert.ToString(rdr[1]) + "#" + targName + "#" + rdr.GetInt32(2));
                            }
                        }
                        rdr.Dispose();
                    }
                    catch (Exception) { }
                    finally
                    {                        
                        tarCmd.Dispose();
                    }
                    tagDbCon.Close();
                    #endregion

                    //只有目标数据存在时才读取原始数据
                    if (numberAndNameInfo != null)
                    {
                        //加入数据库中有些数据野外编号相同，灾害名称不同的情况
                        var cunteIndex = numberAndNameInfo.Count - 1;
                        // An empty first-side list sends no second query.
                        if (cunteIndex > -1)
                        {
                            StringBuilder sb = new StringBuilder("select ");
                            sb.Append(M_WildCode);
                            sb.Append(",");
                            sb.Append(M_RygKeyName);
                            sb.Append(" from ");
                            sb.Append(M_TabName);
                            sb.Append(" where ");
                            // The IN clause tests the code column only, e.g. "where 野外编号
                            // in('K01','K02')", so equal codes with different names also match.
                            sb.Append(M_WildCode.Split(',')[0]);
                            sb.Append(" in(");
                            foreach (var enumE in numberAndNameInfo)
                            {
                                sb.Append("'");
                                sb.Append(EscapeSqlValue(enumE.Split('#')[0]));
                                sb.Append("',");
                            }
                            // Removes the trailing comma after the last value.
                            if (cunteIndex > -1)
                                sb.Remove(sb.Length - 1, 1);
                            sb.Append(")");


                            #region 查询源数据库
                            var srcDbCon = SqliteBaseTool.GetDbConnect(testDbDir);
                            if (srcDbCon.State == ConnectionState.Closed)
                                srcDbCon.Open();

                            indexInfo = new List<string>();
                            List<int> rygIndexId = new List<int>();
                            var srcCmd = srcDbCon.CreateCommand();
                            try
                            {
                                srcCmd.CommandText = sb.ToString();
                                var rdr = srcCmd.ExecuteReader();
                                while (rdr.Read())
                                {
                                    indexInfo.Add(Convert.ToString(rdr[0]) + "#" + Convert.ToString(rdr[1]) + "#" + srcName + "#" + rdr.GetInt32(2));
                                    rygIndexId.Add(rdr.GetInt32(2));
                                }
                                rdr.Dispose();
                            }
                            catch (Exception) { }
                            finally
                            {                                
                                srcCmd.Dispose();
                            }
                            srcDbCon.Close();
                            #endregion

                            // A RepeatCodeInfo is added only when the second folder had matches.
                            if (indexInfo.Count > 0)
                            {
                                RepeatCodeInfo p = new RepeatCodeInfo(tableName);



                                foreach (var model in indexInfo)
                                {
                                    // Each second-side entry is followed by every first-side entry
                                    // with the same code, so a first-side entry repeats once per
                                    // match. Example: first-side "K01#X#p1#3" with second-side
                                    // rygids 5 and 8 gives p2#5, p1#3, p2#8, p1#3 in that order.
                                    p.CodeValueList.Add(model);
                                    //野外编号重复或者野外编号和点类型都重复
                                    var inputNumberList = numberAndNameInfo.Where(a => a.Split('#')[0].Equals(model.Split('#')[0])).ToList();
                                    p.CodeValueList.AddRange(inputNumberList);
                                }


                                // RygidList holds only the second-side rygids.
                                p.RygidList.AddRange(rygIndexId);



                                checkRepeates.Add(p);

                            }


                        }



                    }
                    #endregion

                }
            }
            return checkRepeates;
        }
        #endregion
        #region Many DB emtity  Method
        //按指定表名获取记录信息
        public RepeatCodeInfo getInfoByName(List<RepeatCodeInfo> infoCollect, string tabName)
        {
            // Returns the first entry whose TableName equals tabName exactly, or null when there
            // is none.
            foreach (var model in infoCollect)
            {
                if (model.TableName == tabName)
                    return model;
            }
            return null;
        }
        #endregion
        //删除指定表中的指定野外编号记录
        public bool DeleteRepeatRow(List<RepeatCodeInfo> repeatInfos, string tableName, string deleteDb)
        {
            //读取野外编号的集合
            var info = getInfoByName(repeatInfos, tableName);

            // Builds "delete from <tableName> where rygid in(...)" from RygidList, using tableName
            // as the table, and runs it against deleteDb; for example, ids 3 and 5 give "...
            // in(3,5)". Returns true whenever tableName has an entry, whatever the number of rows
            // deleted, and false otherwise.
            if (info != null)
            {
                var RygIdList = info.RygidList;
                int intIndex = RygIdList.Count - 1;

                StringBuilder strBdSql = new StringBuilder("delete from ");
                strBdSql.Append(tableName);
                strBdSql.Append(" where " + M_RygKeyName + " in(");
                foreach (var m in RygIdList)
                {
                    strBdSql.Append(m);
                    strBdSql.Append(",");
                }
                // The comma is stripped only when at least one id was written.
                if (intIndex > -1)
                    strBdSql.Remove(strBdSql.Length - 1, 1);
                strBdSql.Append(")");

                var dbcon = SqliteBaseTool.GetDbConnect(deleteDb);
                var cmd = dbcon.CreateCommand();
                int execount;
                try
                {
                    cmd.CommandText = strBdSql.ToString();

                    execount = cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                dbcon.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 将ID集合转换为lintPtr类型作为c++的参数
        /// </summary>
        /// <param name="itemList">id集合类型</param>
        /// <returns>转换后的ID指针格式</returns>
        public IntPtr IdListToIntPtr(List<int> itemList)
        {
            // Packs the ids end to end, four bytes each in BitConverter's machine byte order; for
            // example, 3 and 5 become 03 00 00 00 05 00 00 00 on little-endian. The buffer comes
            // from AllocHGlobal and stays allocated until FreeHGlobal is called on it.
            int count = itemList.Count;
            IntPtr intPtr = Marshal.AllocHGlobal(count * 8);
            List<byte> list = new List<byte>();
            foreach (int item in itemList)
            {
                list.AddRange(BitConverter.GetBytes(item));
            }
            Marshal.Copy(list.ToArray(), 0, intPtr, list.Count);
            return intPtr;
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote, so K'1 becomes K''1; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }


        //Copy文件夹
        #region 文件操作
        private void CopyDirectory(string srcdir, string desdir)
        {
            //获取目录的名字
            //判断文件路径的最后一个字符是/还是\
            string folderName = srcdir.Substring(srcdir.LastIndexOf("\\") + 1);
            // Copies srcdir as a child of desdir, recursively and with overwrite; for example,
            // C:\p1\照片 copied into C:\m gives C:\m\照片. A trailing backslash on desdir is handled,
            // so no double separator appears.
            string destfolderdir = desdir + "\\" + folderName;
            if ((desdir.LastIndexOf("\\")) == (desdir.Length - 1))
            {
                destfolderdir = desdir + folderName;
            }
            // Subfolders are created before recursing, so empty subfolders are kept; the top
            // folder itself is created only when srcdir holds at least one entry.
            string[] filenames = Directory.GetFileSystemEntries(srcdir);  //获取目录下的文件和子目录名称
            foreach (string file in filenames)//遍历所有的字文件和目录
            {
                if (Directory.Exists(file))//是目录
                {
                    // The recursive call gets destfolderdir as its parent and recomputes this same
                    // path.
                    string desfolderdir = destfolderdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                    //进行判断文件夹是否存在，不存在则创建新文件
                    if (!Directory.Exists(desfolderdir))
                    {
                        //如果路径的文件夹名称不存在，则创建文件夹
                        Directory.CreateDirectory(desfolderdir);
                    }
                    //进行递归
                    CopyDirectory(file, destfolderdir);//进行文件copy
                }
                else//文件
                {
                    //获取文件名称
                    string name = file.Substring(file.LastIndexOf("\\") + 1);
                    //文件复制操作
                    name = destfolderdir + "\\" + name;
                    //判断文件夹是否存在
                    if (!Directory.Exists(destfolderdir))
                    {
                        Directory.CreateDirectory(destfolderdir);
                    }
                    // The true flag overwrites a file with the same name.
                    File.Copy(file, name, true);//将原始文件下的文件向新路径copy文件
                }
            }
        }

        /// <summary>
        ///  拷贝文件夹至新的文件夹,相同文件不替换
        /// </summary>
        /// <param name="srcdir"></param>
        /// <param name="desdir"></param>
        private void CopyDirectory2(string srcdir, string desdir)
        {
            //获取目录的名字
            //判断文件路径的最后一个字符是/还是\
            string folderName = srcdir.Substring(srcdir.LastIndexOf("\\") + 1);
            // Same walk as CopyDirectory, but a file is never overwritten and may be skipped under
            // the rule below.
            string destfolderdir = desdir + "\\" + folderName;
            if ((desdir.LastIndexOf("\\")) == (desdir.Length - 1))
            {
                destfolderdir = desdir + folderName;
            }
            string[] filenames = Directory.GetFileSystemEntries(srcdir);  //获取目录下的文件和子目录名称
            foreach (string file in filenames)//遍历所有的字文件和目录
            {
                if (Directory.Exists(file))//是目录
                {
                    string desfolderdir = destfolderdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                    //进行判断文件夹是否存在，不存在则创建新文件
                    if (!Directory.Exists(desfolderdir))
                    {
                        //如果路径的文件夹名称不存在，则创建文件夹
                        Directory.CreateDirectory(desfolderdir);
                    }
                    //进行递归
                    CopyDirectory2(file, destfolderdir);//进行文件copy
                }
                else//文件
                {
                    //获取文件名称
                    string fName = file.Substring(file.LastIndexOf("\\") + 1);
                    //文件复制操作
                    fName = destfolderdir + "\\" + fName;
                    //判断文件夹是否存在
                    if (!Directory.Exists(destfolderdir))
                    {
                        Directory.CreateDirectory(destfolderdir);
                    }
                    //判断文件名的重复规则
                    //1.文件名以'-'分为三段以上时，目标文件夹中不存在同名文件才复制
                    //2.否则目标文件夹中有任何文件都不复制

                    var delStr = Path.GetFileNameWithoutExtension(fName);

                    // A base name with three or more '-' pieces is skipped only when the target
                    // folder holds a file with the same base name, whatever its extension, so
                    // "a-b-c.jpg" is blocked by "a-b-c.png". A name with fewer pieces is copied
                    // only into a folder with no files, so of several such files only the first
                    // reaches an empty folder.
                    var delStrArr = delStr.Split('-');
                    string[] filesName = Directory.GetFiles(Path.GetDirectoryName(fName));
                    bool doCopyTag = true;
                    foreach (string n in filesName)
                    {
                        if (delStrArr.Length > 2)
                        {
                            if (Path.GetFileNameWithoutExtension(n).Equals(delStr))
                                doCopyTag = false;
                        }
                        else
                        {
                            doCopyTag = false;
                        }
                    }

                    // No overwrite flag is needed, because the checks above rule out a same-named
                    // file in the target folder.
                    if (doCopyTag)
                    {
                        File.Copy(file, fName);//将原始文件下的文件向新路径copy文件
                    }
                }
            }
        }

        /// <summary>
        /// Like CopyDirectory, but never overwrites: on a name collision the file is stored under a
        /// numbered name.
        /// </summary>
        private void CopyDirectory3(string srcdir, string desdir)
        {
            //获取目录的名字
            //判断文件路径的最后一个字符是/还是\
            string folderName = srcdir.Substring(srcdir.LastIndexOf("\\") + 1);
            string destfolderdir = desdir + "\\" + folderName;
            if ((desdir.LastIndexOf("\\")) == (desdir.Length - 1))
            {
                destfolderdir = desdir + folderName;
            }
            string[] filenames = Directory.GetFileSystemEntries(srcdir);  //获取目录下的文件和子目录名称
            foreach (string file in filenames)//遍历所有的字文件和目录
            {
                if (Directory.Exists(file))//是目录
                {
                    string desfolderdir = destfolderdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                    //进行判断文件夹是否存在，不存在则创建新文件
                    if (!Directory.Exists(desfolderdir))
                    {
                        //如果路径的文件夹名称不存在，则创建文件夹
                        Directory.CreateDirectory(desfolderdir);
                    }
                    //进行递归
                    CopyDirectory3(file, destfolderdir);//进行文件copy
                }
                else//文件
                {
                    //获取文件名称
                    string fName = file.Substring(file.LastIndexOf("\\") + 1);
                    //文件复制操作
                    fName = destfolderdir + "\\" + fName;
                    //判断文件夹是否存在
                    if (!Directory.Exists(destfolderdir))
                    {
                        Directory.CreateDirectory(destfolderdir);
                    }
                    //判断文件名的重复规则
                    //1.文件夹中不存在此文件（文件名+扩展名）
                    //2.文件夹中已存在文件夹名则新生成文件
                    if (!File.Exists(fName))
                    {
                        File.Copy(file, fName);//将原始文件下的文件向新路径copy文件

                    }
                    else
                    {
                        //适用于line文件
                        var num = 1;
                        // The name comes from the colliding target path, and the number from the
                        // piece after the first '_'. Examples: "line" gives "line_1", "a_3" gives
                        // "a_3_4", and "a_b" gives "a_b_0", because a failed TryParse sets num to
                        // 0.
                        var targFileReName = Path.GetFileNameWithoutExtension(file);
                        var srcFileReName = Path.GetFileNameWithoutExtension(fName);
                        var srcTest = srcFileReName.Split('_');
                        if (srcTest.Length > 1)
                        {
                            if (int.TryParse(srcTest[1], out num))
                            {
                                num++;
                            }

                        }
                        var path = Path.Combine(Path.GetDirectoryName(fName), srcFileReName + "_" + num + Path.GetExtension(fName));
                        if (File.Exists(path))
                        {
                            #region 高强迭代合并文件
                            // While the candidate exists, the number after its last '_' is raised
                            // by one, so a taken "line_1" leads to "line_2", then "line_3"; the
                            // base part stays srcFileReName.
                            while (File.Exists(path))
                            {
                                var existFileName = Path.GetFileNameWithoutExtension(path);
                                var existTest = existFileName.Split('_');
                                num = 0;
                                if (existTest.Length > 1)
                                {
                                    if (int.TryParse(existTest[existTest.Length - 1], out num))
                                    {
                                        num++;
                                    }
                                }
                                path = Path.Combine(Path.GetDirectoryName(fName), srcFileReName + "_" + num + Path.GetExtension(fName));
                            }
                            #endregion
                            File.Copy(file, path);
                        }

                        else File.Copy(file, path);
                    }
                }
            }
        }

        /// <summary>
        /// Copies origName+ext to tarFileName+ext, with overwrite, for each extension present and
        /// skips the rest; for example, 滑坡点.f2x becomes 滑坡点_TM.f2x.
        /// </summary>
        private void CopyByFileName(string origDir, string origName, string tarDir, string tarFileName, string[] exts)
        {
            string sfile;
            string tfile;

            foreach (var ext in exts)
            {
                sfile = System.IO.Path.Combine(origDir, origName) + ext;
                if (File.Exists(sfile))
                {
                    tfile = System.IO.Path.Combine(tarDir, tarFileName) + ext;
                    File.Copy(sfile, tfile, true);
                }
            }
        }

        private void DeleteFile(string tarDir, string tarFileName, string[] exts)
        {
            string tfile;

            foreach (var ext in exts)
            {
                // File.Delete does nothing for a file that does not exist, so the list may name
                // extensions the layer lacks.
                tfile = System.IO.Path.Combine(tarDir, tarFileName) + ext;

                File.Delete(tfile);
            }
        }
        #endregion


    }
}
