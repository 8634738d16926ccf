/*
 * Builds forestation inspection reports in Excel from polygon layers of the map, and writes
 * derived check results back into those layers. The constructor lists eligible layers and puts
 * them in the list view. RreshCountryTreeView rebuilds a tree of layer and township code values
 * from that list whenever the list changes. okBtn_Click reads the list and the checked tree nodes
 * and builds a column-heading tree for the chosen report type. For each row it sums area fields
 * through GetFeatAndSum with where clauses, then writes ratios, weighted scores or per-feature
 * records into a worksheet and saves a copy. UpataDataCreatForestCheckItem, run for each listed
 * layer from the update button, recomputes areas and the 0/1 management fields inside an edit
 * session, so running it before a report changes what the report sums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using FoundationControlsClsLib;
using System.Data.OleDb;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using Microsoft.Office.Interop.Excel;

namespace StatisticReportLib
{
    /// <summary>
    /// Excel objects are kept in fields while okBtn_Click runs. Each list view item carries its
    /// IFeatureLayer in Tag, and tree nodes carry FieldDomainValueItemObj tags whose FilterStr
    /// serves as a where clause.
    /// </summary>
    public class CheckCreatFroestComRatioFrm : Form
    {

        IMap m_Map;
        /// <summary>
        /// Candidate names for the area column of the CheckRecords report. FindField tries them in
        /// list order and the first name found wins, so "小班面积" is preferred over "面积".
        /// </summary>
        List<string> areaFieCollLis;
        private AeLayerOprationClass aeLyrOperCls;
        private GetUniqueValue getUniquVal;
        /// <summary>
        /// Set once in the constructor. It chooses the window title, the workbook title, the
        /// heading tree and which cells okBtn_Click writes.
        /// </summary>
        private ZLHC_Report_Type reporType;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView operFeatLyrListView;
        private System.Windows.Forms.ComboBox lyrSelectComBox;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TreeView selecCountryTreeView;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button updateDataBtn;
        /// <summary>
        /// Field read by RreshCountryTreeView for each layer node; only the first unique value
        /// found is kept as that node's tag and filter.
        /// </summary>
        private string countryFieldStr = "县区代码";
        /// <summary>
        /// Field whose unique values become the township child nodes under each layer node.
        /// </summary>
        private string villageFieldStr = "乡镇代码";
        //评分权重
        private int chIntRatio = 30;//面积核实情况（核查成活率）30
        /// <summary>
        /// The eight weights add up to 100 (30+30+7+7+6+7+7+6), so with every ratio at 1 the total
        /// score written is 100.
        /// </summary>
        private int qualifIntRatio = 30;//质量情况（核实合格率）30
        private int designIntRatio = 7;//综合管理情况（作业设计率）7
        private int docIntRatio = 7;//综合管理情况（档案建立率）7
        private int mapIntRatio = 6;//综合管理情况（绘图率）6
        private int selfChIntRatio = 7;//综合管理情况（自查验收率）7
        private int protectIntRatio = 7;//综合管理情况（管护率）7
        private int nurtureIntRatio = 6;//综合管理情况（抚育率）6
        /// <summary>
        /// Appended with " And " to a node's filter so that sums cover only features whose survival
        /// flag equals 1.
        /// </summary>
        private string surviveFilter = "核实成活率=1";
        private string surviveFieldName = "核实成活率";
        /// <summary>
        /// Summed for the Area report's two update columns, and only when the last listed layer has
        /// this field.
        /// </summary>
        private string updatAreaFieName="更新面积";
        /// <summary>
        /// Created in okBtn_Click and released at its end; the worksheet is the first sheet of the
        /// single workbook added there.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application _Application = null;
        private Microsoft.Office.Interop.Excel.Worksheet _Worksheet = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Fills the choice list, puts every choice into the list view and then builds the tree, in
        /// that order, because the tree is read from the list view items. A layer qualifies when it
        /// is polygon-typed and its uppercased alias contains none of "_SLZY", "_LB" or "_RASTER";
        /// for example, an alias "abc_lb" is left out.
        /// </summary>
        public CheckCreatFroestComRatioFrm(IMap map, ZLHC_Report_Type inputRepor)
        {
            InitializeComponent();
            areaFieCollLis = new List<string>();
            areaFieCollLis.Add("小班面积");
            areaFieCollLis.Add("面积");
            reporType = inputRepor;
            if (reporType == ZLHC_Report_Type.Area) this.Text = "实绩核查面积计算";
            else if (reporType == ZLHC_Report_Type.Scorce) this.Text = "实绩综合评分";
            else if (reporType == ZLHC_Report_Type.CheckRecords) this.Text = "造林小班检查验收一览表";

            getUniquVal = new GetUniqueValue();

            m_Map = map;
            aeLyrOperCls = new AeLayerOprationClass();
            List<IFeatureLayer> mapFeatLyrCol = aeLyrOperCls.GetMapFeatLyr(m_Map);
            foreach (IFeatureLayer currLayer in mapFeatLyrCol)
            {
                if (currLayer.FeatureClass.ShapeType == ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPolygon && !currLayer.FeatureClass.AliasName.ToUpper().Contains("_SLZY") && !currLayer.FeatureClass.AliasName.ToUpper().Contains("_LB")
                    && !currLayer.FeatureClass.AliasName.ToUpper().Contains("_RASTER"))
                {
                    BoxItemLayerObj layerBoxObj = new BoxItemLayerObj(currLayer);
                    lyrSelectComBox.Items.Add(layerBoxObj);
                }

            }
            //treeview
            selecCountryTreeView.CheckBoxes = true;
            // Every qualifying layer starts in the list; AddComBoxItemToListView keeps out a
            // second layer over the same dataset.
            foreach (Object obj in lyrSelectComBox.Items)
            {
                AddComBoxItemToListView(obj);

            }
            RreshCountryTreeView();

            InitLayerListView();

          
            
        }




        private void InitLayerListView()
        {
            operFeatLyrListView.View = View.Details;
            operFeatLyrListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            ColumnHeader ch = new ColumnHeader();
            ch.Text = "所选图层";
            ch.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // The single column spans the list view's width less 4 pixels.
            ch.Width = this.operFeatLyrListView.Width - 4;
            this.operFeatLyrListView.Columns.Add(ch);

        }
        /// <summary>
        /// Choosing a layer adds it to the list unless its dataset is already there. The tree is
        /// then rebuilt, which resets every check mark the user set.
        /// </summary>
        private void lyrSelectComBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            AddComBoxItemToListView(lyrSelectComBox.SelectedItem);
            RreshCountryTreeView();
        }
        /// <summary>
        /// The cast assumes the item comes from lyrSelectComBox. The list view item keeps the layer
        /// in Tag, and every later step reads it back as IFeatureLayer.
        /// </summary>
        private void AddComBoxItemToListView(Object comBoxItem)
        {

            BoxItemLayerObj layerBoxObj = (BoxItemLayerObj)comBoxItem;
            // Text and Name are both the combo item's display text. okBtn_Click later matches
            // layer tree node text against it with FindItemWithText.
            ListViewItem aa = new ListViewItem(layerBoxObj.ToString());
            aa.Name = layerBoxObj.ToString();
            aa.Tag = layerBoxObj.ItemLayer;
            if (!ListViewContainsItem(aa)) operFeatLyrListView.Items.Add(aa);
        }

        /// <summary>
        /// Two items count as the same when their datasets share workspace path, dataset type and
        /// name, so two map layers over one feature class add only one row.
        /// </summary>
        private bool ListViewContainsItem(ListViewItem checkItem)
        {
            IFeatureLayer currFeatLyr = (IFeatureLayer)checkItem.Tag;
            IFeatureClass currFeatClass = currFeatLyr.FeatureClass;
            IDataset currDatatset = (IDataset)currFeatClass;
            foreach (ListViewItem lv in operFeatLyrListView.Items)
            {
                IFeatureLayer lvFeatLyr = (IFeatureLayer)lv.Tag;
                IFeatureClass lvFeatureClass = lvFeatLyr.FeatureClass;
                IDataset lvdataset = (IDataset)lvFeatureClass;
                if (currDatatset.Workspace.PathName == lvdataset.Workspace.PathName && currDatatset.Type == lvdataset.Type && currDatatset.Name == lvdataset.Name) return true;
            }
            return false;
        }


        /// <summary>
        /// Rebuilds the tree from scratch: root "合计" at level 0, one node per listed layer at level
        /// 1, and one node per unique township code at level 2. A layer with no county-code values
        /// gets no node at all, so tree positions can differ from list view positions.
        /// </summary>
        private void RreshCountryTreeView()
        {
            selecCountryTreeView.Nodes.Clear();
            TreeNode rootNode = new TreeNode("合计");
            List<IFeatureLayer> featLyrCol = new List<IFeatureLayer>();
            for (int i = 0; i < operFeatLyrListView.Items.Count; i++)
            {
                ILayer currLayer = (ILayer)operFeatLyrListView.Items[i].Tag;
                featLyrCol.Add(currLayer as IFeatureLayer);

            }

            foreach (IFeatureLayer valFeatLyr in featLyrCol)
            {
                // The node text is the layer name, which okBtn_Click looks up among the list item
                // texts to find the layer's table.
                TreeNode curNode = new TreeNode(valFeatLyr.Name);
                System.Collections.ArrayList countryValList = getUniquVal.GetFieldDomainValue(valFeatLyr.FeatureClass as ESRI.ArcGIS.Geodatabase.ITable, countryFieldStr, string.Empty);
                if (countryValList.Count == 0) continue;
                // Only the first county-code value is kept; its FilterStr later limits the layer
                // row to that single value.
                FieldDomainValueItemObj countryDomObj = (FieldDomainValueItemObj)countryValList[0];
                curNode.Tag = countryDomObj;
                System.Collections.ArrayList valList = getUniquVal.GetFieldDomainValue(valFeatLyr.FeatureClass as ESRI.ArcGIS.Geodatabase.ITable, villageFieldStr, string.Empty);

                foreach (FieldDomainValueItemObj domObj in valList)
                {
                    TreeNode currNode = new TreeNode(domObj.ToString());
                    currNode.Tag = domObj;
                    curNode.Nodes.Add(currNode);

                }
                // Only the layer node is checked here. Township nodes start unchecked, and
                // unchecked leaves are dropped from the reports until the user checks them.
                curNode.Checked = true;//子节点选中状态默认为true
                rootNode.Nodes.Add(curNode);


            }

            rootNode.Checked = true;
            rootNode.Expand();
            selecCountryTreeView.Nodes.Add(rootNode);

        }

        /// <summary>
        /// Removes every selected list item, then rebuilds the tree, which drops the removed layers
        /// and clears the user's check marks.
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lv in operFeatLyrListView.SelectedItems)
            {
                operFeatLyrListView.Items.Remove(lv);

            }
            RreshCountryTreeView();
        }
 
        /// <summary>
        /// 删除没有check的节点
        /// </summary>
        /// <param name="treeArrLis"></param>
        /// <returns></returns>
        private System.Collections.ArrayList RemoveNotCheckedEndTreeNode(System.Collections.ArrayList treeArrLis)
        {
            System.Collections.ArrayList resulLis = new System.Collections.ArrayList();
            foreach (TreeNode treeNode in treeArrLis)
            {
                if (treeNode.Nodes.Count <= 0 && !treeNode.Checked) continue;
                resulLis.Add(treeNode);
            }
            return resulLis;
        }

        /// <summary>
        /// Exports one report of type reporType into a new Excel workbook: header rows from a
        /// heading tree, then data rows below the two title rows and the header rows. On success
        /// the application is made visible and a copy is saved to the chosen path. On a caught
        /// exception its message is shown and the workbook is neither shown nor saved.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog pSaveFileDlg = new SaveFileDialog();
            pSaveFileDlg.Filter = "Excel 文件(*.xls)|*.xls";
            pSaveFileDlg.FilterIndex = 0;
            pSaveFileDlg.AddExtension = true;
            pSaveFileDlg.RestoreDirectory = true;
            pSaveFileDlg.CreatePrompt = false;
            pSaveFileDlg.Title = "保存Excel的文件名";
            // Captions of the three label columns ahead of the data in the Score and Area reports;
            // a row's node level (0, 1 or 2) picks which of them holds its name.
            List<string> firstColLis = new List<string>();
            firstColLis.Add("合计");
            firstColLis.Add("县区");
            firstColLis.Add("乡镇");
            if (pSaveFileDlg.ShowDialog() == DialogResult.OK)
            {
                bool firstTag = false;//第一个图层

                try
                {
                    // DisplayAlerts off keeps Excel's own prompts from appearing while the
                    // workbook is filled and saved.
                    _Application = new ApplicationClass();
                    _Application.DisplayAlerts = false;
                    string savePath = pSaveFileDlg.FileName;
                    string FileName = "";
                    if (reporType == ZLHC_Report_Type.Scorce) FileName = "江苏省营造林实绩核查综合评分表";
                    else if (reporType == ZLHC_Report_Type.Area) FileName = "江苏省营造林实绩核查面积计算表";
                    else if (reporType == ZLHC_Report_Type.CheckRecords) FileName = "江苏省造林小班设计及检查验收一览表";

                    string unit = "单位:公顷";


                    _Application.Workbooks.Add(System.Reflection.Missing.Value);

                    // Excel sheet indexes are 1-based, so this is the first sheet of the new
                    // workbook.
                    _Worksheet = (Worksheet)_Application.Sheets[1];//取得sheet1
                    int LastIndex = -1;

                    //获取列表头树结构
                    TreeNode firtNode = null;
                    if (reporType == ZLHC_Report_Type.Scorce) firtNode = IntialComScorceClumnHeadTreeNode();
                    else if (reporType == ZLHC_Report_Type.Area) firtNode = IntialAreaCalculClumnHeadTreeNode();
                    else if (reporType == ZLHC_Report_Type.CheckRecords) firtNode = IntialCheckViewTableClumnHeadTreeNode();

                    GetFeatAndSum getFeaSum = new GetFeatAndSum();

                    // The Score/Area branch adds one entry here per tree node without a tag. Each
                    // entry holds the node's own row offset and its children's row offsets, and
                    // the subtotal loop reads them afterwards.
                    System.Collections.ArrayList hejirowindexArrLis = new System.Collections.ArrayList();
                    //统计第一个图层的"更新面积"
                    List<ITable> allTbleLis = new List<ITable>();
                    // FindField runs for every listed layer and overwrites this value, so whether
                    // the update columns are filled depends on the last layer only; -1 means that
                    // layer lacks the field.
                    int targetUpStateFieldIndex = -1;//更新面积字段
                    int i = 0;
                    // allTbleLis keeps list view order. The CheckRecords branch indexes it by tree
                    // position, and the root row of the other reports searches all of it.
                    for (i = 0; i < operFeatLyrListView.Items.Count; i++)
                    {
                        ILayer currLayer = (ILayer)operFeatLyrListView.Items[i].Tag;
                        IFeatureLayer currfealy = currLayer as IFeatureLayer;
                        targetUpStateFieldIndex = currfealy.FeatureClass.FindField(updatAreaFieName);
                        allTbleLis.Add(currfealy.FeatureClass as ESRI.ArcGIS.Geodatabase.ITable);
                    }

                    // CheckRecords writes one worksheet row per matching feature, with no label
                    // columns and no totals.
                    if (reporType == ZLHC_Report_Type.CheckRecords)
                    {
                        //写造林核查记录表报表
                        //写入列结构
                        TreeViewProcess nodeProcess = new TreeViewProcess();
                        TreeNode startNode = firtNode;
                        // leveIntNum is the number of header rows, taken as the deepest level
                        // BrowserNodes reports plus one.
                        int leveIntNum = nodeProcess.BrowserNodes(startNode).maxlevel + 1;
                        System.Collections.ArrayList nodeAarrLis = nodeProcess.nodeArrList;
                        TreeNode villageTreenode = selecCountryTreeView.Nodes[0];
                        List<string> checkTableStartColLis = new List<string>();

                        ExcelProcess exprocess = new ExcelProcess();
                        // The empty start-column list leaves no label columns, so the data begins
                        // in column 1.
                        exprocess.ExportExcel(firtNode.Nodes, FileName, unit, leveIntNum, checkTableStartColLis, ref _Worksheet);

                        int startRow = 2 + leveIntNum;
                        int startColumnIndex = checkTableStartColLis.Count + 1;


                        if (allTbleLis.Count > 0)
                        {
                            if (!firstTag)
                            {
                                firstTag = true;
                                //写县、区名称
                                IDataset dataSe = (IDataset)allTbleLis[0];
                                string countryStr = dataSe.Name;
                                LastIndex = countryStr.IndexOf("_");
                                if (LastIndex > -1) countryStr = countryStr.Remove(LastIndex);
                                exprocess.WriteExcel(2, 1, 1, countryStr, Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight, ref _Worksheet);
                            }

                        }

                        IQueryFilter queryfilter = new QueryFilterClass();

                        // The k-th level-1 tree node is paired with the k-th table by position,
                        // and only checked township nodes under it are exported.
                        for (int k = 0; k < villageTreenode.Nodes.Count; k++)
                        {
                            TreeNode currvillagnode = villageTreenode.Nodes[k];

                            ITable currTable = allTbleLis[k];
                            foreach (TreeNode xiaobanind in currvillagnode.Nodes)
                            {
                                if (!xiaobanind.Checked) continue;
                                FieldDomainValueItemObj xiaobanFieldItem = (FieldDomainValueItemObj)xiaobanind.Tag;
                                // The township's FilterStr is the where clause, so each feature of
                                // that township becomes one row.
                                queryfilter.WhereClause = xiaobanFieldItem.FilterStr;

                                IFields currTableFiels = currTable.Fields;
                                int qualifTagFieldIndex = currTableFiels.FindField(surviveFieldName);
                                int updateTagValIndex = -1;
                                foreach (string fieldName in areaFieCollLis)
                                {
                                    updateTagValIndex = currTableFiels.FindField(fieldName);
                                    if (updateTagValIndex > -1) break;

                                }
                                // Leaves the whole handler, not just this township, when neither
                                // area field exists. The workbook is then neither shown nor saved,
                                // and Excel is closed and released before leaving.
                                if (updateTagValIndex == -1)
                                {
                                    _Application.Quit();
                                    if (System.Runtime.InteropServices.Marshal.IsComObject(_Application)) System.Runtime.InteropServices.Marshal.ReleaseComObject(_Application);
                                    return;
                                }
                                // With a non-recycling cursor each NextRow returns its own row
                                // object, so values read from one row stay valid after the next
                                // call.
                                ICursor currItemCursor = currTable.Search(queryfilter, false);
                                IRow currrow = null;
                                while ((currrow = currItemCursor.NextRow()) != null)
                                {
                                    string survivTagVal = currrow.get_Value(qualifTagFieldIndex).ToString();
                                    double updVal = 0;
                                    string updateValStr = currrow.get_Value(updateTagValIndex).ToString();
                                    // An area that does not parse leaves updVal at 0, so a
                                    // qualified row then gets 0 in the qualified-area column.
                                    try
                                    {
                                        updVal = Double.Parse(updateValStr);
                                    }
                                    catch (Exception exc)
                                    {

                                    }
                                    int tempColStart = startColumnIndex;
                                    // Columns follow nodeAarrLis order from column 1. Each heading
                                    // other than "合格面积" is filled from the field of the same name,
                                    // and a heading with no such field leaves its cell blank.
                                    foreach (TreeNode treenode in nodeAarrLis)
                                    {
                                        string text = treenode.Text;
                                        //合格面积只写合格小班的值
                                        if (text == "合格面积")
                                        {
                                            // Qualified area is written only when the survival
                                            // field's text is exactly "1"; otherwise the cell
                                            // stays blank.
                                            if (survivTagVal == "1")
                                                exprocess.WriteExcel(startRow, tempColStart, 1, updVal.ToString(), ref _Worksheet);
                                        }
                                        else
                                        {
                                            int currTableColInd = currTableFiels.FindField(treenode.Text);
                                            if (currTableColInd > -1)
                                                exprocess.WriteExcel(startRow, tempColStart, 1, currrow.get_Value(currTableColInd).ToString(), ref _Worksheet);
                                        }
                                        tempColStart++;
                                    }

                                    startRow++;

                                }
                                // The cursor is released once per township rather than left for
                                // garbage collection.
                                if (System.Runtime.InteropServices.Marshal.IsComObject(currItemCursor)) System.Runtime.InteropServices.Marshal.ReleaseComObject(currItemCursor);

                            }


                        }

                    }
                    else
                    {

                        //写入列结构
                        TreeViewProcess nodeProcess = new TreeViewProcess();
                        TreeNode startNode = firtNode;
                        int leveIntNum = nodeProcess.BrowserNodes(startNode).maxlevel + 1;
                        System.Collections.ArrayList nodeAarrLis = nodeProcess.nodeArrList;
                        // A second processor flattens the selection tree. Its list order becomes
                        // the row order, and its indexes are the row offsets saved for subtotals.
                        TreeViewProcess treNodeProcess = new TreeViewProcess();
                        TreeNode villageTreenode = selecCountryTreeView.Nodes[0];
                        treNodeProcess.AddAllNodeToArray(villageTreenode);
                        System.Collections.ArrayList checkedTreNodeArrLis = treNodeProcess.nodeArrList;
                        // Unchecked townships leave the list here, so they get neither a row nor a
                        // place in any subtotal.
                        checkedTreNodeArrLis = RemoveNotCheckedEndTreeNode(checkedTreNodeArrLis);


                        ExcelProcess exprocess = new ExcelProcess();
                        exprocess.ExportExcel(firtNode.Nodes, FileName, unit, leveIntNum, firstColLis, ref _Worksheet);


                        //准备数据
                        int startRow = 2 + leveIntNum;//预留两行标题
                        // Data columns start after the three label columns, at column 4.
                        int startColumnIndex = firstColLis.Count + 1;
                        for (i = 0; i < checkedTreNodeArrLis.Count; i++)
                        {
                            // Each row restarts at the first data column.
                            int innerStartColumindex = startColumnIndex;
                            TreeNode currTreeNode = (TreeNode)checkedTreNodeArrLis[i];
                            string textStr = string.Empty;

                            // The root row gets every listed table as its tag, so its sums run
                            // over all layers with the OR of its children's filters.
                            if (currTreeNode.Parent == null)
                            {
                                currTreeNode.Tag = allTbleLis;
                            }
                            // A node without a tag gets only its label in this pass; its numbers
                            // are filled later as a subtotal of its children's rows.
                            if (currTreeNode.Tag == null)
                            {
                                textStr = currTreeNode.Text;
                                StatisticsImpproveForm.hejicolumnindexAndnodesCount hejiCountClumnItem = new StatisticsImpproveForm.hejicolumnindexAndnodesCount();
                                hejiCountClumnItem.hejiindex = i;
                                hejiCountClumnItem.rowIndxLis = new List<int>();
                                // Each child's position in the checked list is its row offset.
                                // Children dropped as unchecked are not found, so they are left
                                // out of the subtotal and of its count.
                                foreach (TreeNode enTreNode in currTreeNode.Nodes)
                                {
                                    for (int j = 0; j < checkedTreNodeArrLis.Count; j++)
                                    {
                                        TreeNode findNode = (TreeNode)checkedTreNodeArrLis[j];
                                        if (enTreNode.Equals(findNode))
                                        {
                                            hejiCountClumnItem.rowIndxLis.Add(j);
                                            break;
                                        }
                                    }

                                }

                                hejiCountClumnItem.nodescount = currTreeNode.Nodes.Count;
                                hejiCountClumnItem.textStr = textStr;
                                hejirowindexArrLis.Add(hejiCountClumnItem);
                            }
                            else
                            {
                                FieldDomainValueItemObj nodeTag = currTreeNode.Tag as FieldDomainValueItemObj;



                                List<ITable> feaLyrLis = new List<ITable>();
                                string filterStr = string.Empty;
                                if (nodeTag != null)
                                {
                                    string countryStr = currTreeNode.Parent.Text;
                                    ListViewItem findItem = operFeatLyrListView.FindItemWithText(countryStr);
                                    if (findItem == null)
                                    {
                                        countryStr = currTreeNode.Text;
                                        findItem = operFeatLyrListView.FindItemWithText(countryStr);
                                    }
                                    IFeatureLayer findLyr = (IFeatureLayer)findItem.Tag;
                                    ITable findTable = (ITable)findLyr.FeatureClass;
                                    feaLyrLis.Add(findTable);
                                    // For a layer node the tag is the first county-code value, so
                                    // its row covers only features with that value.
                                    filterStr = nodeTag.FilterStr;
                                    textStr = nodeTag.ToString();
                                }
                                else
                                {
                                    // The root's filter ORs its children's filters, and each table
                                    // is searched with the whole expression. Remove trims the
                                    // trailing " Or " (4 characters), so "A Or B Or " becomes "(A
                                    // Or B)", kept whole when " And ..." is appended below. With
                                    // no child nodes the string is empty, Remove throws, and the
                                    // outer catch shows the message.
                                    feaLyrLis = (List<ITable>)currTreeNode.Tag;

                                    foreach (TreeNode relNode in currTreeNode.Nodes)
                                    {
                                        FieldDomainValueItemObj relTag = (FieldDomainValueItemObj)relNode.Tag;
                                        filterStr += relTag.FilterStr + " Or ";

                                    }
                                    filterStr = "(" + filterStr.Remove(filterStr.Length - 4) + ")";
                                    textStr = currTreeNode.Text;

                                }


                                // All four sums use the node filter, and the two qualified sums
                                // add the survival condition. For example, reported 20 and
                                // verified 18 give surviveRatio 0.9, written as 90 and scored 0.9
                                // × 30 = 27.
                                double sumRepotArea = getFeaSum.sumofFeature(feaLyrLis, filterStr, "上报面积");
                                double sumFactArea = getFeaSum.sumofFeature(feaLyrLis, filterStr, "核实面积");

                                double sumQualifedRepotArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + " And " + surviveFilter, "上报面积");
                                double sumlQualifedFacArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + " And " + surviveFilter, "核实面积");

                                // Double division does not throw: a zero reported area gives NaN
                                // (0/0) or infinity. NormalRatioDouble turns infinity into 1 but
                                // passes NaN through.
                                double surviveRatio = System.Math.Round(sumFactArea / sumRepotArea, 4);
                                double surviveIntRatio = NormalRatioDouble(surviveRatio) * chIntRatio;

                                // Both qualified sums cover only features with 核实成活率=1, so this
                                // ratio compares verified with reported area within those
                                // features.
                                double qualifRatio = System.Math.Round(sumlQualifedFacArea / sumQualifedRepotArea, 4);
                                double qualifIntRatio = NormalRatioDouble(qualifRatio) * this.qualifIntRatio;


                                // The Score report writes four cells here: the percentage and the
                                // weighted score, first for survival, then for qualification.
                                // innerStartColumindex moves one column per write, so this order
                                // must match the heading tree.
                                if (reporType == ZLHC_Report_Type.Scorce)
                                {
                                    //   写入评分值到cell
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (surviveRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, surviveIntRatio.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (qualifRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, qualifIntRatio.ToString(), ref _Worksheet);
                                }
                                else if (reporType == ZLHC_Report_Type.Area)
                                {

                                    // The first five Area cells match the headings 上报合格面积, 核实面积,
                                    // 核实率, 核实合格面积 and 上报合格率 in order; the first holds the
                                    // qualified reported area, not the full reported area.
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumQualifedRepotArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumFactArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (surviveRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumlQualifedFacArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (qualifRatio * 100).ToString(), ref _Worksheet);



                                    double sumUpVal = 0;
                                    double upRatio=0;
                                    // Without the update field the two update columns are skipped,
                                    // not written, so the later cells keep their columns.
                                    if (targetUpStateFieldIndex > -1)
                                    {
                                        sumUpVal = getFeaSum.sumofFeature(feaLyrLis, filterStr,updatAreaFieName);
                                        // upRatio is assigned twice. The value written is the
                                        // rounded sum divided by the verified area, rounded to 2
                                        // places: update 3.456 with verified 20 gives 3.46 and
                                        // 0.17.
                                        upRatio = System.Math.Round(sumUpVal * 100.00 / sumFactArea, 2);
                                        sumUpVal = System.Math.Round(sumUpVal, 2);
                                        upRatio = System.Math.Round(sumUpVal / sumFactArea, 2);
                                        exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumUpVal.ToString(), ref _Worksheet);
                                        exprocess.WriteExcel(startRow, innerStartColumindex++, 1, upRatio.ToString(), ref _Worksheet);
                                    }
                                    else innerStartColumindex += 2;
                                }
                            
                                    


                                // Six management sums of verified area follow, each adding one 0/1
                                // flag condition to the node filter; each call passes an empty
                                // string as its fourth argument.
                                string designTag=string.Empty;
                                string strdesText=" And 规划设计=1";
                                double sumDesiArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + strdesText, "核实面积", designTag);
                                double designRatio=0;

                                string docTag=string.Empty;
                                string strDoctext=" And 档案建立=1";
                                double sumDocArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + strDoctext, "核实面积", docTag);
                                double docRatio=0;

                                string mapTag=string.Empty;
                                string strMaptext=" And 小班分布图=1";
                                double sumMapArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + strMaptext, "核实面积", mapTag);
                                double mapRatio=0;


                                string selfChTag=string.Empty;
                                string strSifChtext=" And 自查验收=1";
                                double sumselfChArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + strSifChtext, "核实面积", selfChTag);
                                double selfChRatio=0;


                                string protTag=string.Empty;
                                string strProttext=" And 管护=1";
                                double sumProtArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + strProttext, "核实面积", protTag);
                                double protRatio=0;

                                string nutTag=string.Empty;
                                string strNuttext=" And 抚育=1";
                                double sumNutArea = getFeaSum.sumofFeature(feaLyrLis, filterStr + strNuttext, "核实面积", nutTag);
                                double nurtRatio=0;

                                // These ratios are computed only when the verified area exceeds
                                // 1e-6 and otherwise stay 0, which keeps the management cells
                                // finite. For example, 12 of 18 verified hectares under design
                                // gives 0.6667.
                                if(sumFactArea>1e-6)
                                {
                                 designRatio =System.Math.Round( sumDesiArea / sumFactArea, 4);
                                 docRatio = System.Math.Round(sumDocArea / sumFactArea, 4);
                                 mapRatio = System.Math.Round(sumMapArea / sumFactArea, 4);
                                 selfChRatio = System.Math.Round(sumselfChArea / sumFactArea, 4);
                                 protRatio = System.Math.Round(sumProtArea / sumFactArea, 4);
                                 nurtRatio = System.Math.Round(sumNutArea / sumFactArea, 4);
    
                                }



                                if (reporType == ZLHC_Report_Type.Scorce)
                                {
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (designRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (docRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (mapRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (selfChRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (protRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (nurtRatio * 100).ToString(), ref _Worksheet);




                                    // The weights 7, 7, 6, 7, 7 and 6 add up to 40, so for ratios
                                    // between 0 and 1 the management score lies between 0 and 40;
                                    // all ratios at 0.5 give 20.
                                    double desIntRatio = NormalRatioDouble(designRatio) * this.designIntRatio;
                                    double docintRatio = NormalRatioDouble(docRatio) * this.docIntRatio;
                                    double mapintRatio = NormalRatioDouble(mapRatio) * this.mapIntRatio;
                                    double selfintRatio = NormalRatioDouble(selfChRatio) * this.selfChIntRatio;
                                    double protintRatio = NormalRatioDouble(protRatio) * this.protectIntRatio;
                                    double nurtureintRatio = NormalRatioDouble(nurtRatio) * this.nurtureIntRatio;

                                    double comManagScore = desIntRatio + docintRatio + mapintRatio + selfintRatio + protintRatio + nurtureintRatio;
                                    comManagScore = System.Math.Round(comManagScore, 2);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, comManagScore.ToString(), ref _Worksheet);

                                    // The total adds the two unrounded 30-point scores to the
                                    // rounded management score, with no further rounding; for
                                    // example, 27 + 30 + 20 = 77.
                                    double totalScore = surviveIntRatio + qualifIntRatio + comManagScore;
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, totalScore.ToString(), ref _Worksheet);


                                }
                                else if (reporType == ZLHC_Report_Type.Area)
                                {
                                    // Six pairs of area then percentage follow, matching the 综合管理
                                    // headings of IntialAreaCalculClumnHeadTreeNode.
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumDesiArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (designRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumDocArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (docRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumMapArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (mapRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumselfChArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (selfChRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumProtArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (protRatio * 100).ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, sumNutArea.ToString(), ref _Worksheet);
                                    exprocess.WriteExcel(startRow, innerStartColumindex++, 1, (nurtRatio * 100).ToString(), ref _Worksheet);

                                }
                            }
                            // The label goes in column Level + 1: the root in column 1 (合计), a
                            // layer in column 2 (县区), a township in column 3 (乡镇). startRow
                            // advances here once per node, whether or not numbers were written.
                            exprocess.WriteExcel(startRow++, currTreeNode.Level + 1, 1, textStr, ref _Worksheet);//按节点层级写当前treeNode名称
                        }

                        //统计合计列
                        startRow = 2 + leveIntNum;
                        for (int k = hejirowindexArrLis.Count - 1; k >= 0; k--)
                        {
                            StatisticsImpproveForm.hejicolumnindexAndnodesCount curHejiCountItem = (StatisticsImpproveForm.hejicolumnindexAndnodesCount)hejirowindexArrLis[k];
                            string textStr = curHejiCountItem.textStr;
                            // hejiindex is the node's position in the checked list, the same
                            // offset used when its label row was written.
                            int rowPositIndex = curHejiCountItem.hejiindex + startRow;//行索引
                            int colinde = startColumnIndex;//列                                               
                            // Columns are walked once per entry of nodeAarrLis from the first data
                            // column, and each heading's text decides whether its column is summed
                            // or averaged.
                            for (int j = 0; j < nodeAarrLis.Count; j++)
                            {
                                TreeNode currnode = (TreeNode)nodeAarrLis[j];
                                double rowCellSumVal = 0;
                                Microsoft.Office.Interop.Excel.Range currCell = null;
                                foreach (int currwriteRowind in curHejiCountItem.rowIndxLis)
                                {
                                    // Cells are read back from the sheet rather than from the
                                    // computed values, so every data column, score columns
                                    // included, is totalled the same way.
                                    currCell = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[startRow + currwriteRowind, colinde];
                                    if (currCell.Value2 != null)
                                    {
                                        string tempstr = currCell.Value2.ToString();
                                        //ignore empty str
                                        if (tempstr != string.Empty)
                                        {
                                            double tempDou = 0;
                                            try
                                            {
                                                tempDou = Double.Parse(tempstr);
                                            }
                                            catch
                                            {
                                            }
                                            // Values not above 1E-7 are left out, so zeros,
                                            // negative numbers and text that fails to parse add
                                            // nothing.
                                            if (tempDou > 1E-7)
                                            {
                                                rowCellSumVal += tempDou;
                                            }

                                        }





                                    }

                                }


                                // A heading containing "率" is averaged over all child rows, blank
                                // ones included: children 80, 90 and a blank give 170 / 3 ≈ 56.67.
                                // Other columns are plain sums, and with no child rows the
                                // division is 0 / 0, giving NaN.
                                if (currnode.Text.Contains("率"))
                                {
                                    rowCellSumVal /= curHejiCountItem.rowIndxLis.Count;

                                }

                                _Worksheet.Cells[rowPositIndex, colinde] = rowCellSumVal;

                                // AutoFit runs on every column after each subtotal cell is
                                // written.
                                _Worksheet.Cells.EntireColumn.AutoFit();


                                colinde++;

                            }

                        }



                    }
                    // Excel is shown and left running for the user. Only the saved copy lands at
                    // savePath; SaveCopyAs does not rename the open workbook.
                    _Application.Visible = true;
                    _Application.Workbooks[1].SaveCopyAs(savePath);    //将excel文件保存到指定路径

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                // Runs after success and after a caught exception alike. Excel is quit only on the
                // path with no area field, which returns before reaching here.
                if (System.Runtime.InteropServices.Marshal.IsComObject(_Application)) System.Runtime.InteropServices.Marshal.ReleaseComObject(_Application);
                GC.Collect();//GC回收

            }
        }

        /// <summary>
        /// Converts a cell or field value to double: null, empty text or text that Double.Parse
        /// rejects all give 0. For example, "12.5" gives 12.5 and "abc" gives 0.
        /// </summary>
        private double ObjToDoubleVal(Object inputObj)
        {
            double resultVal = 0;

            if (inputObj != null)
            {
                string str = inputObj.ToString();
                if (str != string.Empty)
                {
                    try
                    {
                        resultVal = Double.Parse(str);
                    }
                    catch
                    {
                    }

                }

            }

            return resultVal;
        }

        /// <summary>
        /// 造林检查验收记录表的tree结构
        /// </summary>
        /// <returns></returns>
        private TreeNode IntialCheckViewTableClumnHeadTreeNode()
        {
            TreeNode rootNode = new TreeNode("列结构");

            TreeNode subNode1 = new TreeNode("乡镇");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("村");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("造林小班号");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("核查小班号");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("合格面积");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("更新面积");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("树种");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("株行距");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("混交方式");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("权属");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("造林地类型");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("造林方式");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("工程类别");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("工程级别");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("栽植时间");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("核实成活率");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("小地名");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("调查时间");
            rootNode.Nodes.Add(subNode1);
            subNode1 = new TreeNode("调查人");
            rootNode.Nodes.Add(subNode1);
            return rootNode;
        }

        /// <summary>
        /// Caps a ratio at 1 before weighting: 1.2 gives 1, but anything up to 1.0001 passes
        /// unchanged, so 1.00005 stays 1.00005. NaN fails the comparison and comes back as NaN.
        /// </summary>
        private double NormalRatioDouble(double inputValue)
        {
            if (inputValue - 1 > 0.0001) return 1;
            return inputValue;
        }

        /// <summary>
        /// Score report headings. In order, the leaves are 核实率, 得分, 合格率, 得分, six management rates,
        /// 得分 and the one-level 总分; okBtn_Click writes its twelve cells per row in exactly that
        /// order.
        /// </summary>
        private TreeNode IntialComScorceClumnHeadTreeNode()
        {
            TreeNode rootNode = new TreeNode("列结构");
            TreeNode subNode1 = new TreeNode("面积核实情况");

            TreeNode subNode1_1 = new TreeNode("核实率");
            subNode1.Nodes.Add(subNode1_1);
            subNode1_1 = new TreeNode("得分");
            subNode1.Nodes.Add(subNode1_1);
            rootNode.Nodes.Add(subNode1);


            subNode1 = new TreeNode("质量情况");
            subNode1_1 = new TreeNode("合格率");
            subNode1.Nodes.Add(subNode1_1);
            subNode1_1 = new TreeNode("得分");
            subNode1.Nodes.Add(subNode1_1);
            rootNode.Nodes.Add(subNode1);

            subNode1 = new TreeNode("综合管理情况");
            subNode1_1 = new TreeNode("作业设计率");
            subNode1.Nodes.Add(subNode1_1);

            subNode1_1 = new TreeNode("档案建立率");
            subNode1.Nodes.Add(subNode1_1);

            subNode1_1 = new TreeNode("绘图率");
            subNode1.Nodes.Add(subNode1_1);

            subNode1_1 = new TreeNode("自查验收率");
            subNode1.Nodes.Add(subNode1_1);

            subNode1_1 = new TreeNode("管护率");
            subNode1.Nodes.Add(subNode1_1);

            subNode1_1 = new TreeNode("抚育率");
            subNode1.Nodes.Add(subNode1_1);

            subNode1_1 = new TreeNode("得分");
            subNode1.Nodes.Add(subNode1_1);

            rootNode.Nodes.Add(subNode1);



            subNode1_1 = new TreeNode("总分");
            rootNode.Nodes.Add(subNode1_1);

            return rootNode;
        }

        /// <summary>
        /// Area report headings with 19 leaf columns in the order okBtn_Click writes them. The two
        /// 更新情况 columns stay blank when the update field is absent.
        /// </summary>
        private TreeNode IntialAreaCalculClumnHeadTreeNode()
        {
            TreeNode rootNode = new TreeNode("列结构");
            TreeNode subNode1 = new TreeNode("上报合格面积");
            rootNode.Nodes.Add(subNode1);

            TreeNode subNode2 = new TreeNode("检查结果");
            TreeNode subNode2_1 = new TreeNode("核实面积");
            subNode2.Nodes.Add(subNode2_1);

            subNode2_1 = new TreeNode("核实率");
            subNode2.Nodes.Add(subNode2_1);

            subNode2_1 = new TreeNode("核实合格面积");
            subNode2.Nodes.Add(subNode2_1);

            subNode2_1 = new TreeNode("上报合格率");
            subNode2.Nodes.Add(subNode2_1);
            rootNode.Nodes.Add(subNode2);

            //增加"更新情况"
            subNode2 = new TreeNode("更新情况");
            subNode2_1 = new TreeNode("更新面积");
            subNode2.Nodes.Add(subNode2_1);

            subNode2_1 = new TreeNode("更新率");
            subNode2.Nodes.Add(subNode2_1);
            rootNode.Nodes.Add(subNode2); ;



            TreeNode subNode3 = new TreeNode("综合管理");
            TreeNode subNode3_1 = new TreeNode("作业设计面积");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("作业设计率");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("档案建立面积");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("档案建立率");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("小班上图面积");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("绘图率");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("自查验收面积");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("自查验收率");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("管护面积");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("管护率");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("抚育面积");
            subNode3.Nodes.Add(subNode3_1);

            subNode3_1 = new TreeNode("抚育率");
            subNode3.Nodes.Add(subNode3_1);

            rootNode.Nodes.Add(subNode3);

            return rootNode;
        }

        /// <summary>
        /// A root or layer node found unchecked on a click is checked again, so with the mouse only
        /// township nodes (level 2) can be left unchecked.
        /// </summary>
        private void selecCountryTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Level != 2 && !e.Node.Checked) e.Node.Checked = true;
        }

        /// <summary>
        /// Runs the update for each listed layer in turn, and each call that gets past its field
        /// checks shows its own message.
        /// </summary>
        private void updateDataBtn_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lv in operFeatLyrListView.Items)
            {
                 IFeatureLayer lvFeatLyr = (IFeatureLayer)lv.Tag;
                 UpataDataCreatForestCheckItem(lvFeatLyr);

            }
        }

        /// <summary>
        /// Writes derived values back to every feature of one layer inside a single edit operation.
        /// Verified area comes from the shape, and the six 0/1 flags follow the survival value and
        /// whether the check and reported codes match. Reported area is zeroed on a code mismatch,
        /// and qualified area is set to the shape area. It returns without a message when any of
        /// five required fields is absent or the layer is not polygon; the six flag fields and 上报面积
        /// are not checked.
        /// </summary>
        public void UpataDataCreatForestCheckItem(IFeatureLayer opRefFeatLyr)
        {
            IFeatureClass refFeatureClass = opRefFeatLyr.FeatureClass;
            IDataset refDatatset = (IDataset)refFeatureClass;
            IFields currfields = refFeatureClass.Fields;
            int designIndex = currfields.FindField("规划设计");
            int docBuilIndex = currfields.FindField("档案建立");
            int mapIndex = currfields.FindField("小班分布图");
            int selfcheckIndex = currfields.FindField("自查验收");
            int protectIndex = currfields.FindField("管护");
            int nurtureIndex = currfields.FindField("抚育");
            string checkCodeFldName = "核查小班号";
            string chhkRefCodeFldName = "上报小班号";
            string perSurvFldName = "核实成活率";
            string chckAreaFldName = "核实面积";
            string qualifiAreaFldName = "合格面积";
            string chhkRefAreaFldName = "上报面积";

            int chcekCodeFileindex = currfields.FindField(checkCodeFldName);
            int chhkRefCodeFileindex = currfields.FindField(chhkRefCodeFldName);
            int perSurfFileindex = currfields.FindField(perSurvFldName);
            int chckAreaFileindex = currfields.FindField(chckAreaFldName);
            int qualifiAreaFileindex = currfields.FindField(qualifiAreaFldName);
            int chhkRefAreaFileindex = currfields.FindField(chhkRefAreaFldName);

            if (chcekCodeFileindex == -1 || chhkRefCodeFileindex == -1 || perSurfFileindex == -1 || chckAreaFileindex == -1 || qualifiAreaFileindex == -1) return;
            if (refFeatureClass.ShapeType != esriGeometryType.esriGeometryPolygon) return;

            IWorkspace editWorkspace = refDatatset.Workspace;
            IWorkspaceFactory fworkspFactory = null;
            // For a local database workspace the factory opens a new workspace object from the
            // same connection properties, and the edit session is started on that object.
            if (editWorkspace.Type == ESRI.ArcGIS.Geodatabase.esriWorkspaceType.esriLocalDatabaseWorkspace)
            {
                fworkspFactory=(IWorkspaceFactory)editWorkspace.WorkspaceFactory;
                editWorkspace = fworkspFactory.Open(editWorkspace.ConnectionProperties, 0);

            }

            IWorkspaceEdit edwk = (IWorkspaceEdit)editWorkspace;
            // Editing is started only when it is not already under way, but it is stopped with
            // saving at the end either way, so a session open before this call is ended too.
            if (!edwk.IsBeingEdited())
            {
                edwk.StartEditing(false);

            }
            // The non-recycling feature cursor returns a separate object for each feature, which
            // is changed and stored in turn.
            IFeatureCursor cursor = refFeatureClass.Search(null, false);

            IFeature curFeat = null;
            edwk.StartEditOperation();
            while ((curFeat = cursor.NextFeature()) != null)
            {
                IPolygon pPolygon = (IPolygon)curFeat.Shape;
                IArea polyArea = (IArea)pPolygon;
                // Shape area is divided by 10,000 and rounded to 2 places, so 12,345.6 gives 1.23.
                // It is written to the verified-area field before any other check.
                double shapeArea = System.Math.Round(polyArea.Area / 10000.0, 2);
                curFeat.set_Value(chckAreaFileindex, shapeArea);

                Object sureviveRatio = curFeat.get_Value(perSurfFileindex);
                // continue also skips Store, so a feature whose survival value is null gets no
                // stored change from this pass.
                if (sureviveRatio == null) continue;
                try
                {
                    Object checkCodeObj = curFeat.get_Value(chcekCodeFileindex);
                    Object chhkRefCodeObj = curFeat.get_Value(chhkRefCodeFileindex);
                    // Survival is compared as the text "1". With matching codes all six flags
                    // become 1; with differing codes the first four become 0 and the two care
                    // flags 1; any other survival value sets all six to 0.
                    if (sureviveRatio.ToString() == "1")
                    {
                        // Object.Equals compares the boxed values, so the codes match only when
                        // both fields hold equal values of the same type.
                        if (checkCodeObj.Equals(chhkRefCodeObj))
                        {

                            curFeat.set_Value(designIndex, 1);
                            curFeat.set_Value(docBuilIndex, 1);
                            curFeat.set_Value(mapIndex, 1);
                            curFeat.set_Value(selfcheckIndex, 1);
                        }
                        else
                        {
                            curFeat.set_Value(designIndex, 0);
                            curFeat.set_Value(docBuilIndex, 0);
                            curFeat.set_Value(mapIndex, 0);
                            curFeat.set_Value(selfcheckIndex, 0);
                        }

                        curFeat.set_Value(protectIndex, 1);
                        curFeat.set_Value(nurtureIndex, 1);
                    }
                    else
                    {
                        curFeat.set_Value(designIndex, 0);
                        curFeat.set_Value(docBuilIndex, 0);
                        curFeat.set_Value(mapIndex, 0);
                        curFeat.set_Value(selfcheckIndex, 0);
                        curFeat.set_Value(protectIndex, 0);
                        curFeat.set_Value(nurtureIndex, 0);
                    }

                    // Reported area is zeroed for every feature whose codes differ, whatever its
                    // survival value.
                    if (!checkCodeObj.Equals(chhkRefCodeObj))
                    {
                        curFeat.set_Value(chhkRefAreaFileindex, 0);
                    }


                    // Qualified area is set to the shape area for every feature that reaches this
                    // point. An exception from any write in this block skips the writes after it,
                    // and the feature is still stored with the writes made before.
                    curFeat.set_Value(qualifiAreaFileindex, shapeArea);
                }
                catch
                {

                }
                curFeat.Store();

            }
            bool saveOk = true;
            try
            {
                // A failure while ending the session is reported, and the completion message is
                // then not shown.
                edwk.StopEditOperation();
                edwk.StopEditing(true);
            }
            catch (Exception ex)
            {
                saveOk = false;
                MessageBox.Show(ex.Message);
            }
            if (System.Runtime.InteropServices.Marshal.IsComObject(cursor)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
            if (System.Runtime.InteropServices.Marshal.IsComObject(edwk)) System.Runtime.InteropServices.Marshal.ReleaseComObject(edwk);
            if (fworkspFactory != null && System.Runtime.InteropServices.Marshal.IsComObject(fworkspFactory)) System.Runtime.InteropServices.Marshal.ReleaseComObject(fworkspFactory);

            if (saveOk) MessageBox.Show("造林数据已按核实成活率更新完成！", "更新完成", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the layer picker and list at the top, the selection tree below, and the update,
        /// export and cancel buttons along the bottom, and wires the handlers above. The cancel
        /// button only sets DialogResult.Cancel, which closes the form when it was shown as a
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckCreatFroestComRatioFrm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.operFeatLyrListView = new System.Windows.Forms.ListView();
            this.lyrSelectComBox = new System.Windows.Forms.ComboBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.selecCountryTreeView = new System.Windows.Forms.TreeView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.updateDataBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.deleteBtn);
            this.groupBox1.Controls.Add(this.operFeatLyrListView);
            this.groupBox1.Controls.Add(this.lyrSelectComBox);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(273, 149);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "图层选择";
            // 
            // deleteBtn
            // 
            this.deleteBtn.Location = new System.Drawing.Point(187, 15);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(80, 30);
            this.deleteBtn.TabIndex = 3;
            this.deleteBtn.Text = "移除";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // operFeatLyrListView
            // 
            this.operFeatLyrListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.operFeatLyrListView.Location = new System.Drawing.Point(7, 51);
            this.operFeatLyrListView.Name = "operFeatLyrListView";
            this.operFeatLyrListView.ShowItemToolTips = true;
            this.operFeatLyrListView.Size = new System.Drawing.Size(259, 88);
            this.operFeatLyrListView.TabIndex = 0;
            this.operFeatLyrListView.UseCompatibleStateImageBehavior = false;
            // 
            // lyrSelectComBox
            // 
            this.lyrSelectComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lyrSelectComBox.FormattingEnabled = true;
            this.lyrSelectComBox.Location = new System.Drawing.Point(7, 19);
            this.lyrSelectComBox.Name = "lyrSelectComBox";
            this.lyrSelectComBox.Size = new System.Drawing.Size(171, 22);
            this.lyrSelectComBox.TabIndex = 1;
            this.lyrSelectComBox.SelectedIndexChanged += new System.EventHandler(this.lyrSelectComBox_SelectedIndexChanged);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(108, 418);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(80, 30);
            this.okBtn.TabIndex = 13;
            this.okBtn.Text = "统计";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(204, 418);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(80, 30);
            this.cancelBtn.TabIndex = 14;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // selecCountryTreeView
            // 
            this.selecCountryTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selecCountryTreeView.Location = new System.Drawing.Point(3, 19);
            this.selecCountryTreeView.Name = "selecCountryTreeView";
            this.selecCountryTreeView.Size = new System.Drawing.Size(267, 223);
            this.selecCountryTreeView.TabIndex = 15;
            this.selecCountryTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.selecCountryTreeView_NodeMouseClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.selecCountryTreeView);
            this.groupBox2.Location = new System.Drawing.Point(12, 167);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(273, 245);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择评分乡镇";
            // 
            // updateDataBtn
            // 
            this.updateDataBtn.Location = new System.Drawing.Point(12, 418);
            this.updateDataBtn.Name = "updateDataBtn";
            this.updateDataBtn.Size = new System.Drawing.Size(80, 30);
            this.updateDataBtn.TabIndex = 13;
            this.updateDataBtn.Text = "更新";
            this.updateDataBtn.UseVisualStyleBackColor = true;
            this.updateDataBtn.Click += new System.EventHandler(this.updateDataBtn_Click);
            // 
            // CheckCreatFroestComRatioFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 450);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.updateDataBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "CheckCreatFroestComRatioFrm";
            this.Text = "造林实绩检查";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
