/*
 * Builds the header layouts for a set of forest resource and forest damage Excel statistic sheets,
 * and starts report creation behind a progress window. CreateForeatReportTable stores its inputs
 * in shared fields, queues CreatZLReportTable on the parent form's thread, shows the progress
 * window and then waits for the queued work to finish. Each ResetForestSourceRowHeadColumnNN
 * method sets the shared sheetName and unitStr, appends row header labels to m_RowFieldStrLis and
 * attaches column header subtrees to m_ColumHeadTreeNode. Header nodes that select data carry a
 * FieldDomainValueItemObj in their Tag, built from a quoted code, a label and a field name. The
 * matching ResetForestSourceRowTreeNN method derives a unit name, builds a chain of field nodes
 * and hands it to ExpandRowFilterByFieldNode, so the methods with the same number go together.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using ESRI.ArcGIS.Geodatabase;
using FoundationControlsClsLib;
using System;
using System.Data.OleDb;
using StatisticReportLib;

namespace StatisticReportLib
{
    public partial class CreateExcelReportByTreeClass
    {
        #region 资源报表
        /// <summary>
        /// 创建森林资源统计报表
        /// </summary>
        /// <param name="rowHeadType"></param>
        /// <param name="path"></param>
        public void CreateForeatReportTable(RTableRowHeadType rowHeadType, string path)
        {            
			// System.Action takes no parameters, so the row head type and output path reach
			// CreatZLReportTable only through these fields, and they must be set before the action
			// is queued.
			rowHeadTypeZL=rowHeadType;
			pathZL=path;
            //创建进度条窗体
            m_ProgresCtrlCls = new ProgressControlClass(m_parentFrm);
            // The progress range is set before the work is queued, so it is already in place when
            // the window is shown.
            m_ProgresCtrlCls.ProgressMax = 4;
			
			m_operatAction= new System.Action(CreatZLReportTable);
            // BeginInvoke posts the action to the parent form's message queue instead of running
            // it at once; when this method runs on that form's thread, the work starts only once
            // messages are pumped, which lets the progress window appear first.
            IAsyncResult ar = m_parentFrm.BeginInvoke(m_operatAction, null);
			
            //显示进度条窗体
            m_ProgresCtrlCls.ShowProgressFrm();
			
			// EndInvoke blocks until CreatZLReportTable has finished and rethrows any exception it
			// raised, so this method does not return before the report work is done.
			m_parentFrm.EndInvoke(ar);
        }
		
		 #region 树结构

        //经济林
        public void ResetForestSourceRowHeadColumn11()
        {
            // Shared per-sheet fields: every header method overwrites them, so only the most
            // recently called header method's sheet name and unit text remain.
            sheetName = "经济林统计表";
            unitStr = "单位:公顷";
            //行表头
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林木使用权");
            m_RowFieldStrLis.Add("森林起源");
            m_RowFieldStrLis.Add("树种");
            // One variable is reused, but a new object is created for each node, so every Tag
            // holds its own instance and later changes to one node's filter do not affect another.
            FieldDomainValueItemObj obj;
            //列表头
            TreeNode economicItemTreeNode = new TreeNode("乔木经济林");

            // The total node has no Tag, unlike the period nodes below, so it carries no code of
            // its own. Each period under the tree branch gets two value leaves, area and plant
            // count: five periods times two gives ten leaf columns here.
            TreeNode periodItemTreeNode = new TreeNode("合计");
            TreeNode valueItemTreeNode = new TreeNode("面积");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("产前期");
            // The code is passed already wrapped in single quotes, the same form that the explicit
            // FilterStr texts in this file use for string comparisons, for example 龄级='1'. The
            // field named here is the one the code belongs to.
            obj = new FieldDomainValueItemObj("'1'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            valueItemTreeNode = new TreeNode("面积");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("初前期");
            obj = new FieldDomainValueItemObj("'2'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            valueItemTreeNode = new TreeNode("面积");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("盛产期");
            obj = new FieldDomainValueItemObj("'3'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            valueItemTreeNode = new TreeNode("面积");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("衰产期");
            obj = new FieldDomainValueItemObj("'4'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            valueItemTreeNode = new TreeNode("面积");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            periodItemTreeNode.Nodes.Add(valueItemTreeNode);
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            // Subtrees are attached in the order of these Add calls, which fixes their order among
            // the children of m_ColumHeadTreeNode.
            m_ColumHeadTreeNode.Nodes.Add(economicItemTreeNode);

            //灌木经济林
            economicItemTreeNode = new TreeNode("灌木经济林");

            // For the shrub branch the total and period nodes are leaves with no area or count
            // children, so this subtree is one level shallower and adds five leaf columns, for
            // fifteen in this sheet.
            periodItemTreeNode = new TreeNode("合计");
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("产前期");
            obj = new FieldDomainValueItemObj("'1'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("初前期");
            obj = new FieldDomainValueItemObj("'2'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("盛产期");
            obj = new FieldDomainValueItemObj("'3'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            periodItemTreeNode = new TreeNode("衰产期");
            obj = new FieldDomainValueItemObj("'4'", periodItemTreeNode.Text, "经济林产期");
            periodItemTreeNode.Tag = obj;
            economicItemTreeNode.Nodes.Add(periodItemTreeNode);

            m_ColumHeadTreeNode.Nodes.Add(economicItemTreeNode);
        }

        /// <summary>
        /// The row tree root is named for the statistic unit. Trace: inputUnitName "x", one table
        /// named "SDE.ABC_DATA", empty subFilterStr; "_" at index 7 gives "SDE.ABC", then the text
        /// after the first "." gives "ABC". With subFilterStr "县='ABC'" the name becomes "'ABC'"
        /// and loses its quotes below.
        /// </summary>
        public TreeNode ResetForestSourceRowTree11(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            string tmpUnitName = inputUnitName;
            // An empty inputUnitName skips the renaming and leaves an empty root text. A non-empty
            // name is kept as given when more than one table is passed. A null name passes this
            // test, and with several tables the Replace below then throws.
            if (tmpUnitName != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    // The as-cast gives null for a table that is not an IDataset, and reading Name
                    // then throws a NullReferenceException.
                    tmpUnitName = (inTableList[0] as IDataset).Name;
                    int index = tmpUnitName.IndexOf("_");
                    if (index > -1)
                        tmpUnitName = tmpUnitName.Remove(index);
                    // IndexOf returns -1 when there is no ".", so the Substring start becomes 0
                    // and the whole name is kept.
                    tmpUnitName = tmpUnitName.Substring(tmpUnitName.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                        tmpUnitName = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }

            // Removes quote characters, which matters mostly for a name cut from a filter such as
            // 县='ABC'.
            tmpUnitName = tmpUnitName.Replace("'", "");
            TreeNode rootNode = new TreeNode(tmpUnitName);

            // A single chain of field nodes is passed as the template: 林木使用权, then 森林起源, then
            // 优势树种组. Its depth matches the three row labels after 统计单位 in
            // ResetForestSourceRowHeadColumn11.
            TreeNode TreeSourcesItemTreeNode = new TreeNode("林木使用权");
            TreeNode originItemTreeNode = new TreeNode("森林起源");

            TreeNode domainValueItemTreeNode = new TreeNode("优势树种组");
            originItemTreeNode.Nodes.Add(domainValueItemTreeNode);
            TreeSourcesItemTreeNode.Nodes.Add(originItemTreeNode);
            // ExpandRowFilterByFieldNode receives the root, the top of the template chain, the
            // tables and the sub-filter; the filled root is returned as built there.
            ExpandRowFilterByFieldNode(rootNode, TreeSourcesItemTreeNode, inTableList, subFilterStr);

            return rootNode;
        }

        //竹林
        public void ResetForestSourceRowHeadColumn12()
        {
            sheetName = "竹林统计表";
            unitStr = "单位:公顷";
            //行表头
            m_RowFieldStrLis.Add("统计单位");
            // The row labels follow the levels of ResetForestSourceRowTree12: unit root, 森林起源, 林种.
            m_RowFieldStrLis.Add("森林起源");
            m_RowFieldStrLis.Add("林种");
            FieldDomainValueItemObj obj;
            //列表头
            TreeNode bambooItemTreeNode = new TreeNode("合计");
            // The untagged total node gets area and count leaves, giving two leaf columns.
            TreeNode valueItemTreeNode = new TreeNode("面积");
            bambooItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            bambooItemTreeNode.Nodes.Add(valueItemTreeNode);
            m_ColumHeadTreeNode.Nodes.Add(bambooItemTreeNode);

            //毛竹
            bambooItemTreeNode = new TreeNode("毛竹");
            // The bamboo node is tagged with code '401' on the species group field.
            obj = new FieldDomainValueItemObj("'401'", bambooItemTreeNode.Text, "优势树种组");
            bambooItemTreeNode.Tag = obj;
            valueItemTreeNode = new TreeNode("面积");
            bambooItemTreeNode.Nodes.Add(valueItemTreeNode);
            // The count node is created here but attached to the bamboo node only after its age
            // children are added below; the area node is attached at once.
            valueItemTreeNode = new TreeNode("株数");
            //小计
            TreeNode ageItemTreeNode = new TreeNode("小计");
            valueItemTreeNode.Nodes.Add(ageItemTreeNode);
            ageItemTreeNode = new TreeNode("幼龄竹");
            obj = new FieldDomainValueItemObj("'1'", ageItemTreeNode.Text, "龄级");
            // Each age class gets an explicit FilterStr that also repeats the species group
            // condition, so the count is limited to code '401' as well as the age code.
            obj.FilterStr = "优势树种组='401' And 龄级='1'";
            ageItemTreeNode.Tag = obj;
            valueItemTreeNode.Nodes.Add(ageItemTreeNode);
            ageItemTreeNode = new TreeNode("壮龄竹");
            obj = new FieldDomainValueItemObj("'2'", ageItemTreeNode.Text, "龄级");
            // One column covers two age codes: the tag value is '2', but the FilterStr matches 龄级
            // '2' or '3', so the FilterStr is where the full condition is kept.
            obj.FilterStr = "优势树种组='401' And (龄级='2' Or 龄级='3')";
            ageItemTreeNode.Tag = obj;
            valueItemTreeNode.Nodes.Add(ageItemTreeNode);
            ageItemTreeNode = new TreeNode("老龄竹");
            obj = new FieldDomainValueItemObj("'4'", ageItemTreeNode.Text, "龄级");
            obj.FilterStr = "优势树种组='401' And 龄级='4'";
            ageItemTreeNode.Tag = obj;
            valueItemTreeNode.Nodes.Add(ageItemTreeNode);
            bambooItemTreeNode.Nodes.Add(valueItemTreeNode);
            m_ColumHeadTreeNode.Nodes.Add(bambooItemTreeNode);

            //杂竹
            bambooItemTreeNode = new TreeNode("杂竹");
            obj = new FieldDomainValueItemObj("'402'", ageItemTreeNode.Text, "优势树种组");
            // The FilterStr covers species group codes 402, 403 and 404 together, which a single
            // tag code could not express. With two leaves here the sheet has 2 + 5 + 2 = 9 leaf
            // columns.
            obj.FilterStr = "(优势树种组='402' Or 优势树种组='403' Or 优势树种组='404')";
            bambooItemTreeNode.Tag = obj;
            valueItemTreeNode = new TreeNode("面积");
            bambooItemTreeNode.Nodes.Add(valueItemTreeNode);
            valueItemTreeNode = new TreeNode("株数");
            bambooItemTreeNode.Nodes.Add(valueItemTreeNode);
            m_ColumHeadTreeNode.Nodes.Add(bambooItemTreeNode);
        }

		 /// <summary>
		 /// Same unit name derivation as ResetForestSourceRowTree11, with the same empty, null and
		 /// multi-table behaviour.
		 /// </summary>
		 public TreeNode ResetForestSourceRowTree12(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            string tmpUnitName = inputUnitName;
            if (tmpUnitName != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    tmpUnitName = (inTableList[0] as IDataset).Name;
                    int index = tmpUnitName.IndexOf("_");
                    if (index > -1)
                        tmpUnitName = tmpUnitName.Remove(index);
                    tmpUnitName = tmpUnitName.Substring(tmpUnitName.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                        tmpUnitName = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            tmpUnitName = tmpUnitName.Replace("'", "");

            TreeNode rootNode = new TreeNode(tmpUnitName);
            // The template chain is 森林起源 then 林种, two levels matching the row labels after 统计单位.
            TreeNode originItemTreeNode = new TreeNode("森林起源");
            TreeNode domainValueItemTreeNode = new TreeNode("林种");
            originItemTreeNode.Nodes.Add(domainValueItemTreeNode);

            ExpandRowFilterByFieldNode(rootNode, originItemTreeNode, inTableList, subFilterStr);

            return rootNode;
        }

        //分林种按林地使用权划分土地面积
        public void ResetForestSourceRowHeadColumn14()
        {
            sheetName = "分林种按林地使用权划分土地面积统计表";
            unitStr = "单位:公顷";
            //行表头
            m_RowFieldStrLis.Add("统计单位");
            // Only one row level follows the unit, matching the single field node in
            // ResetForestSourceRowTree14.
            m_RowFieldStrLis.Add("林地使用权");
            FieldDomainValueItemObj obj;
            //列表头
            TreeNode categoryItemTreeNode = new TreeNode("生态公益林(地)");
            // The category total is an untagged leaf; each forest type below starts with an
            // untagged 小计 leaf followed by tagged subtypes, all coded on the 林种 field.
            TreeNode forestTypeItemTreeNode = new TreeNode("合计");
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            //防护林
            forestTypeItemTreeNode = new TreeNode("防护林");
            TreeNode subTypeItemTreeNode = new TreeNode("小计");
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("水源涵养林");
            obj = new FieldDomainValueItemObj("'111'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("水土保持林");
            obj = new FieldDomainValueItemObj("'112'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("防风固沙林");
            obj = new FieldDomainValueItemObj("'113'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("农田防护林");
            obj = new FieldDomainValueItemObj("'114'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("护岸林");
            obj = new FieldDomainValueItemObj("'115'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("护路林");
            obj = new FieldDomainValueItemObj("'116'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("其它防护林");
            obj = new FieldDomainValueItemObj("'117'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            //特种用途林
            forestTypeItemTreeNode = new TreeNode("特种用途林");
            subTypeItemTreeNode = new TreeNode("小计");
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("国防林");
            obj = new FieldDomainValueItemObj("'121'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("实验林");
            obj = new FieldDomainValueItemObj("'122'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("母树林");
            obj = new FieldDomainValueItemObj("'123'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("环境保护林");
            obj = new FieldDomainValueItemObj("'124'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("风景纪念林");
            obj = new FieldDomainValueItemObj("'125'", subTypeItemTreeNode.Text, "林种");
            // String comparison on the three-character codes: '125' and '126' fall between '124'
            // and '127', so this column takes both codes even though its tag value is '125' alone.
            obj.FilterStr = "林种>'124' And 林种<'127'";
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("自然保护区林");
            obj = new FieldDomainValueItemObj("'127'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            m_ColumHeadTreeNode.Nodes.Add(categoryItemTreeNode);

            //商品林
            categoryItemTreeNode = new TreeNode("商品林(地)");
            // The second category repeats the layout: untagged total, then forest types with
            // subtotal and coded subtypes.
            forestTypeItemTreeNode = new TreeNode("合计");
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            //用材林
            forestTypeItemTreeNode = new TreeNode("用材林");
            subTypeItemTreeNode = new TreeNode("小计");
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("短轮伐工原料林");
            obj = new FieldDomainValueItemObj("'231'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("速丰用材林");
            obj = new FieldDomainValueItemObj("'232'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("一般用材林");
            obj = new FieldDomainValueItemObj("'233'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            //薪炭林
            forestTypeItemTreeNode = new TreeNode("薪炭林");
            // This forest type has no subtypes, so the tag, code '240', sits on the type node
            // itself and the node is a leaf.
            obj = new FieldDomainValueItemObj("'240'", subTypeItemTreeNode.Text, "林种");
            forestTypeItemTreeNode.Tag = obj;
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            //经济林
            forestTypeItemTreeNode = new TreeNode("经济林");
            // Five coded subtypes, '251' to '255', follow the untagged subtotal.
            subTypeItemTreeNode = new TreeNode("小计");
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("果树林");
            obj = new FieldDomainValueItemObj("'251'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("食用原材料林");
            obj = new FieldDomainValueItemObj("'252'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("林化工原料林");
            obj = new FieldDomainValueItemObj("'253'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("药用林");
            obj = new FieldDomainValueItemObj("'254'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            subTypeItemTreeNode = new TreeNode("其他经济林");
            obj = new FieldDomainValueItemObj("'255'", subTypeItemTreeNode.Text, "林种");
            subTypeItemTreeNode.Tag = obj;
            forestTypeItemTreeNode.Nodes.Add(subTypeItemTreeNode);
            categoryItemTreeNode.Nodes.Add(forestTypeItemTreeNode);

            // Column leaves for this sheet: 1 + 8 + 7 for the first category and 1 + 4 + 1 + 6 for
            // the second, 28 in all.
            m_ColumHeadTreeNode.Nodes.Add(categoryItemTreeNode);
        }

		 /// <summary>
		 /// Same unit name derivation as the other row tree methods.
		 /// </summary>
		 public TreeNode ResetForestSourceRowTree14(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            string tmpUnitName = inputUnitName;
            if (tmpUnitName != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    tmpUnitName = (inTableList[0] as IDataset).Name;
                    int index = tmpUnitName.IndexOf("_");
                    if (index > -1)
                        tmpUnitName = tmpUnitName.Remove(index);
                    tmpUnitName = tmpUnitName.Substring(tmpUnitName.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                        tmpUnitName = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            tmpUnitName = tmpUnitName.Replace("'", "");
            TreeNode rootNode = new TreeNode(tmpUnitName);

            // A single-node template: rows below the unit are split by 林地使用权 only.
            TreeNode subjugationItemTreeNode = new TreeNode("林地使用权");

            ExpandRowFilterByFieldNode(rootNode, subjugationItemTreeNode, inTableList, subFilterStr);

            return rootNode;
        }
		
		 #endregion
		   #region 灾害表
        //灾害面积
		
		  public void ResetForestSourceRowHeadColumn18()
        {
            sheetName = "森林灾害面积统计表";
            unitStr = "单位:公顷";
            //行表头
            m_RowFieldStrLis.Add("统计单位");
            // The labels after 统计单位 match the row tree levels 森林起源 and 灾害等级 built in
            // ResetForestSourceRowTree18.
            m_RowFieldStrLis.Add("起源");
            m_RowFieldStrLis.Add("灾害等级");

            //列表头
            TreeNode disastersItemTreeNode = new TreeNode("灾害类型");

            TreeNode PCItemTreeNode;
            PCItemTreeNode = new TreeNode("病虫害");
            FieldDomainValueItemObj obj;
            //小计
            TreeNode subTotalItemTreeNode = new TreeNode("计");
            PCItemTreeNode.Nodes.Add(subTotalItemTreeNode);
            TreeNode dmgTypItemTreeNode;
            dmgTypItemTreeNode = new TreeNode("病害");
            obj = new FieldDomainValueItemObj("'1'", dmgTypItemTreeNode.Text, "灾害类型");
            dmgTypItemTreeNode.Tag = obj;
            PCItemTreeNode.Nodes.Add(dmgTypItemTreeNode);
            dmgTypItemTreeNode = new TreeNode("虫害");
            obj = new FieldDomainValueItemObj("'2'", dmgTypItemTreeNode.Text, "灾害类型");
            dmgTypItemTreeNode.Tag = obj;
            PCItemTreeNode.Nodes.Add(dmgTypItemTreeNode);
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);

            PCItemTreeNode = new TreeNode("火灾");
            // Fire is a leaf with code '3'; climate damage below is code '4', both on the 灾害类型
            // field.
            obj = new FieldDomainValueItemObj("'3'", disastersItemTreeNode.Text, "灾害类型");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);

            PCItemTreeNode = new TreeNode("气候灾害");
            obj = new FieldDomainValueItemObj("'4'", disastersItemTreeNode.Text, "灾害类型");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);

            m_ColumHeadTreeNode.Nodes.Add(disastersItemTreeNode);
            //其它灾害

            disastersItemTreeNode = new TreeNode("其它灾害");
            // Codes '5' and '6' become top-level leaves beside the group, giving 3 + 1 + 1 + 1 + 1
            // = 7 leaf columns in the sheet.
            obj = new FieldDomainValueItemObj("'5'", disastersItemTreeNode.Text, "灾害类型");
            disastersItemTreeNode.Tag = obj;

            m_ColumHeadTreeNode.Nodes.Add(disastersItemTreeNode);
            //无灾害
            disastersItemTreeNode = new TreeNode("无灾害");
            obj = new FieldDomainValueItemObj("'6'", disastersItemTreeNode.Text, "灾害类型");
            disastersItemTreeNode.Tag = obj;

            m_ColumHeadTreeNode.Nodes.Add(disastersItemTreeNode);
        }

        public TreeNode ResetForestSourceRowTree18(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            string tmpUnitName = inputUnitName;
            if (tmpUnitName != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    tmpUnitName = (inTableList[0] as IDataset).Name;
                    int index = tmpUnitName.IndexOf("_");
                    if (index > -1)
                        tmpUnitName = tmpUnitName.Remove(index);
                    tmpUnitName = tmpUnitName.Substring(tmpUnitName.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                        tmpUnitName = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            tmpUnitName = tmpUnitName.Replace("'", "");

            TreeNode rootNode = new TreeNode(tmpUnitName);
            TreeNode originItemTreeNode = new TreeNode("森林起源");
            // Two-level template, 森林起源 then 灾害等级.
            TreeNode gradeNode = new TreeNode("灾害等级");
            originItemTreeNode.Nodes.Add(gradeNode);

            ExpandRowFilterByFieldNode(rootNode, originItemTreeNode, inTableList, subFilterStr);

            return rootNode;
        }
		
		//树冠
		
		 public void ResetForestSourceRowHeadColumn19()
        {
            sheetName = "森林树冠脱叶、树冠褐色面积统计表";
            unitStr = "单位:公顷";
            //行表头
            m_RowFieldStrLis.Add("统计单位");
            // One row level after the unit, matching the single 森林起源 node in
            // ResetForestSourceRowTree19.
            m_RowFieldStrLis.Add("起源");
            FieldDomainValueItemObj obj; 
            //列表头
            TreeNode disastersItemTreeNode = new TreeNode("树冠脱叶面积");

            TreeNode PCItemTreeNode;
            PCItemTreeNode = new TreeNode("无");
            obj = new FieldDomainValueItemObj("'1'", PCItemTreeNode.Text, "树冠脱叶");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);
            PCItemTreeNode = new TreeNode("轻");
            obj = new FieldDomainValueItemObj("'2'", PCItemTreeNode.Text, "树冠脱叶");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);
            PCItemTreeNode = new TreeNode("中");
            obj = new FieldDomainValueItemObj("'3'", PCItemTreeNode.Text, "树冠脱叶");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);
            PCItemTreeNode = new TreeNode("重");
            obj = new FieldDomainValueItemObj("'4'", PCItemTreeNode.Text, "树冠脱叶");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);

            m_ColumHeadTreeNode.Nodes.Add(disastersItemTreeNode);
            // The variable is reassigned only after the first group has been attached, so the
            // first subtree stays in m_ColumHeadTreeNode.
            disastersItemTreeNode = new TreeNode("树冠褐色面积");

            PCItemTreeNode = new TreeNode("无");
            obj = new FieldDomainValueItemObj("'1'", PCItemTreeNode.Text, "树冠褐色");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);
            PCItemTreeNode = new TreeNode("轻");
            obj = new FieldDomainValueItemObj("'2'", PCItemTreeNode.Text, "树冠褐色");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);
            PCItemTreeNode = new TreeNode("中");
            obj = new FieldDomainValueItemObj("'3'", PCItemTreeNode.Text, "树冠褐色");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);
            PCItemTreeNode = new TreeNode("重");
            obj = new FieldDomainValueItemObj("'4'", PCItemTreeNode.Text, "树冠褐色");
            PCItemTreeNode.Tag = obj;
            disastersItemTreeNode.Nodes.Add(PCItemTreeNode);

            m_ColumHeadTreeNode.Nodes.Add(disastersItemTreeNode);
        }

        /// <summary>
        /// Same unit name derivation as the other row tree methods.
        /// </summary>
        public TreeNode ResetForestSourceRowTree19(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            string tmpUnitName = inputUnitName;
            if (tmpUnitName != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    tmpUnitName = (inTableList[0] as IDataset).Name;
                    int index = tmpUnitName.IndexOf("_");
                    if (index > -1)
                        tmpUnitName = tmpUnitName.Remove(index);
                    tmpUnitName = tmpUnitName.Substring(tmpUnitName.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                        tmpUnitName = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }

            tmpUnitName = tmpUnitName.Replace("'", "");
            TreeNode rootNode = new TreeNode(tmpUnitName);

            // Single-node template: rows below the unit are split by 森林起源 only.
            TreeNode originItemTreeNode = new TreeNode("森林起源");

            ExpandRowFilterByFieldNode(rootNode, originItemTreeNode, inTableList, subFilterStr);

            return rootNode;
        }
		#endregion        
        #endregion
		
    }
}
