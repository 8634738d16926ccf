/*
 * Builds the header layouts for a set of afforestation statistics sheets on shared partial-class
 * state. Each ResetCreate… method sets the sheet title and unit text, appends row field names to
 * m_RowFieldStrLis, and fills m_ColumHeadTreeNode with WinForms TreeNodes. A node that filters
 * records carries a FieldDomainValueItemObj in its Tag, built from a quoted value, a label and a
 * field name, and sometimes its FilterStr is replaced or extended. For tables 4 to 8 the matching
 * ResetCreateForestRowTreeN returns the row tree for a given reporting unit name, while
 * ResetCreateForestTable2 and 3 add their row tree straight into m_RowHeaderTreeNode. No method
 * here clears the lists or trees it appends to, so calling one twice on the same instance adds its
 * entries twice.
 */
using System;
using FoundationControlsClsLib;
using System.Windows.Forms;
namespace StatisticReportLib
{
    //统计报表：行表头、列表头的创建以及行表头表列表头的树形结构的创建
    public partial class CreateExcelReportByTreeClass
    {
        //重置行表头框架
        public void ResetCreateForestRowHeadColumn4()
        {
            // Sheet title and unit label are stored on the instance rather than returned, so they
            // hold the values of whichever ResetCreate… method ran last.
            this.sheetName = "lorvenia2012年度营造林按造林方式分造林地类型统计表";
            this.unitStr = "单位:公顷";
            // Row field names are appended in order. This table gets two, the reporting unit and
            // 权属, which matches the two levels of the tree from ResetCreateForestRowTree4: the
            // unit root, then one child per 权属 value.
            this.m_RowFieldStrLis.Add("统计单位");
            this.m_RowFieldStrLis.Add("权属");
            //创建列表头树形结构对象
            TreeNode rootTreeNode = new TreeNode("合计");
            //值域内容
            FieldDomainValueItemObj domainValueItem;
            // The first column node, 合计, is added with no Tag, so no domain value or filter is
            // attached to it, unlike the tagged nodes that follow.
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            // The variable is reused. After 合计 has been added, it now points at a new group node
            // whose children form the second header level.
            rootTreeNode = new TreeNode("用材树种");
            // 计 is the first child of the group and, like 合计, gets no Tag. Every other child in
            // this group is tied to one 树种 code.
            TreeNode childNode = new TreeNode("计");
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("杨树");
            // Each tagged child pairs a quoted code with the node's own text and the field 树种. The
            // single quotes are part of the value string passed in.
            domainValueItem = new FieldDomainValueItemObj("'10'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("泡桐");
            domainValueItem = new FieldDomainValueItemObj("'11'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("国外松");
            domainValueItem = new FieldDomainValueItemObj("'05'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("马尾松");
            domainValueItem = new FieldDomainValueItemObj("'04'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("刺槐");
            domainValueItem = new FieldDomainValueItemObj("'09'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("水杉");
            domainValueItem = new FieldDomainValueItemObj("'07'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("杂阔");
            domainValueItem = new FieldDomainValueItemObj("'13'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("其他");
            domainValueItem = new FieldDomainValueItemObj("'0'", childNode.Text, "树种");
            // The constructor was given '0', but FilterStr is then replaced with an explicit OR
            // list of six codes. A record with 树种='02' therefore matches this node, while one with
            // '10' (the 杨树 code above) does not. The parentheses group the six alternatives as one
            // condition.
            domainValueItem.FilterStr = "(树种='01' Or 树种='02' Or 树种='03' Or 树种='06' Or 树种='08' Or 树种='12')";
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // The group is attached only after all its children are added. TreeNodeCollection
            // keeps insertion order, so sibling order here follows the order of the Add calls.
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            // The second group is built the same way: an untagged 计 first, then one 树种 code per
            // child.
            rootTreeNode = new TreeNode("经济树种");
            childNode = new TreeNode("计");
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("苹果");
            domainValueItem = new FieldDomainValueItemObj("'31'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("梨");
            domainValueItem = new FieldDomainValueItemObj("'32'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("桃");
            domainValueItem = new FieldDomainValueItemObj("'33'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("板栗");
            domainValueItem = new FieldDomainValueItemObj("'36'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("银杏");
            domainValueItem = new FieldDomainValueItemObj("'515'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("茶");
            domainValueItem = new FieldDomainValueItemObj("'37'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("蚕桑");
            domainValueItem = new FieldDomainValueItemObj("'38'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // This 其他 uses a single code, '39', with no FilterStr override, unlike the 其他 under
            // 用材树种.
            childNode = new TreeNode("其他");
            domainValueItem = new FieldDomainValueItemObj("'39'", childNode.Text, "树种");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // This call adds three top-level column nodes: 合计, 用材树种 with nine children and 经济树种
            // with nine children.
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }

        //重置行表头树
        public TreeNode ResetCreateForestRowTree4(string reportUnitName)
        {
            FieldDomainValueItemObj domainValueItem;
            // The root is labelled with the caller's reporting unit name and has no Tag. The five
            // children below split it by 权属 codes '1' to '5'.
            TreeNode rootTreeNode = new TreeNode(reportUnitName);
            TreeNode childNode = new TreeNode("国家");
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, "权属");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("集体");
            domainValueItem = new FieldDomainValueItemObj("'2'", childNode.Text, "权属");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("民营");
            domainValueItem = new FieldDomainValueItemObj("'3'", childNode.Text, "权属");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("个人");
            domainValueItem = new FieldDomainValueItemObj("'4'", childNode.Text, "权属");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // 其它 here is a plain code, '5', not a catch-all filter like the 树种 其他 above.
            childNode = new TreeNode("其它");
            domainValueItem = new FieldDomainValueItemObj("'5'", childNode.Text, "权属");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // The tree is returned rather than stored, so the caller decides where it is attached.
            return rootTreeNode;
        }


        //重置行表头框架
        public void ResetCreateForestRowHeadColumn5()
        {
            this.sheetName = "lorvenia2012年度人工造林、更新造林、封山育林等完成情况表";
            this.unitStr = "单位:公顷";
            // Only one row field is added for this table, and ResetCreateForestRowTree5 returns a
            // bare root, so the rows are split by reporting unit alone.
            this.m_RowFieldStrLis.Add("统计单位");
            //创建列表头树形结构对象
            TreeNode rootTreeNode = new TreeNode("合计");
            FieldDomainValueItemObj domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("人工造林");
            //人工造林（树木和灌木林）
            TreeNode childNode = new TreeNode("人工造林总计");
            // The field name comes from this.YZL rather than a literal, so these nodes use
            // whatever field that member names.
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, this.YZL);
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("其中灌木林");
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, this.YZL);
            // += appends to the FilterStr the constructor left on the item. This column keeps the
            // condition built from '1' and this.YZL and also requires 地类 '131' or '132'. A record
            // that meets the first condition and has 地类 '131' satisfies both children of this
            // group.
            domainValueItem.FilterStr += " And (地类='131' Or 地类='132')";
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // 人工造林 is attached with two tagged children and no untagged subtotal, unlike the
            // groups in table 4.
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            //封山育林
            rootTreeNode = new TreeNode("封山育林");
            // 封山育林 is a leaf at the top level, so its Tag sits on the group node itself, using
            // code '2' of the same this.YZL field.
            domainValueItem = new FieldDomainValueItemObj("'2'", childNode.Text, this.YZL);
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }

        //重置行表头树
        public TreeNode ResetCreateForestRowTree5(string reportUnitName)
        {
            // No child nodes are added. The returned tree is just the root, labelled with the
            // reporting unit name.
            TreeNode rootTreeNode = new TreeNode(reportUnitName);
            return rootTreeNode;
        }
        //重置行表头框架
        public void ResetCreateForestRowHeadColumn6()
        {
            // Same column layout as ResetCreateForestRowHeadColumn5. Only the sheet title and the
            // labels given to the domain items below differ.
            this.sheetName = "lorvenia2012年度国家重点工程人工造林、更新造林、封山育林等完成情况表";
            this.unitStr = "单位:公顷";
            this.m_RowFieldStrLis.Add("统计单位");
            //创建列表头树形结构对象
            TreeNode rootTreeNode = new TreeNode("合计");
            FieldDomainValueItemObj domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("人工造林");
            //人工造林（树木和灌木林）
            TreeNode childNode = new TreeNode("人工造林总计");
            // The label passed is the literal 人工造林 rather than the node text, so both children of
            // this group carry the same label while their node texts differ.
            domainValueItem = new FieldDomainValueItemObj("'1'", "人工造林", this.YZL);
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("其中灌木林");
            domainValueItem = new FieldDomainValueItemObj("'1'", "人工造林", this.YZL);
            // As in table 5, the appended 地类 condition narrows the second child to '131' or '132',
            // on top of the condition the constructor set.
            domainValueItem.FilterStr += " And (地类='131' Or 地类='132')";
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            //封山育林
            rootTreeNode = new TreeNode("封山育林");
            // Label and node text agree here, and the Tag again sits on the top-level leaf node.
            domainValueItem = new FieldDomainValueItemObj("'2'", "封山育林", this.YZL);
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }

        //重置行表头树
        public TreeNode ResetCreateForestRowTree6(string reportUnitName)
        {
            // Identical to ResetCreateForestRowTree5: a bare root with no children.
            TreeNode rootTreeNode = new TreeNode(reportUnitName);
            return rootTreeNode;
        }

        //重置行表头框架
        public void ResetCreateForestRowHeadColumn7()
        {
            this.sheetName = "lorvenia2012年度造林按结构类型统计表";
            this.unitStr = "单位:公顷";
            this.m_RowFieldStrLis.Add("统计单位");
            // Two row fields, matching the two-level tree from ResetCreateForestRowTree7: the unit
            // root, then 混交方式 children.
            this.m_RowFieldStrLis.Add("混交方式");
            //创建列表头树形结构对象
            TreeNode rootTreeNode = new TreeNode("合计");
            //值域内容
            FieldDomainValueItemObj domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            // From here on, every column is a top-level leaf tagged with one 林种 code. There are no
            // groups or subtotals below 合计.
            rootTreeNode = new TreeNode("用材林");
            domainValueItem = new FieldDomainValueItemObj("'5'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("经济林");
            domainValueItem = new FieldDomainValueItemObj("'3'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("防护林");
            domainValueItem = new FieldDomainValueItemObj("'1'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("薪炭林");
            domainValueItem = new FieldDomainValueItemObj("'4'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("特用林");
            domainValueItem = new FieldDomainValueItemObj("'2'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            // This call adds six top-level column nodes: an untagged 合计, then five 林种 leaves.
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }

        //重置行表头树
        public TreeNode ResetCreateForestRowTree7(string reportUnitName)
        {
            FieldDomainValueItemObj domainValueItem;
            TreeNode rootTreeNode = new TreeNode(reportUnitName);
            TreeNode childNode = new TreeNode("混交林");
            // Only two children are built, coded '1' and '2' on 混交方式. A record with any other 混交方式
            // value matches neither child's value.
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, "混交方式");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("纯林");
            domainValueItem = new FieldDomainValueItemObj("'2'", childNode.Text, "混交方式");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            return rootTreeNode;
        }

        //重置行表头框架
        public void ResetCreateForestRowHeadColumn8()
        {
            // The body is the same as ResetCreateForestRowHeadColumn7 apart from the sheet title.
            // A change made to one layout does not carry over to the other.
            this.sheetName = "lorvenia2012年度国家重点工程造林结构类型统计表";
            this.unitStr = "单位:公顷";
            this.m_RowFieldStrLis.Add("统计单位");
            this.m_RowFieldStrLis.Add("混交方式");
            //创建列表头树形结构对象
            TreeNode rootTreeNode = new TreeNode("合计");
            //值域内容
            FieldDomainValueItemObj domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("用材林");
            domainValueItem = new FieldDomainValueItemObj("'5'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("经济林");
            domainValueItem = new FieldDomainValueItemObj("'3'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("防护林");
            domainValueItem = new FieldDomainValueItemObj("'1'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("薪炭林");
            domainValueItem = new FieldDomainValueItemObj("'4'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("特用林");
            domainValueItem = new FieldDomainValueItemObj("'2'", rootTreeNode.Text, "林种");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }

        //重置行表头树
        public TreeNode ResetCreateForestRowTree8(string reportUnitName)
        {
            // Builds the same two 混交方式 children as ResetCreateForestRowTree7.
            FieldDomainValueItemObj domainValueItem;
            TreeNode rootTreeNode = new TreeNode(reportUnitName);
            TreeNode childNode = new TreeNode("混交林");
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, "混交方式");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("纯林");
            domainValueItem = new FieldDomainValueItemObj("'2'", childNode.Text, "混交方式");
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            return rootTreeNode;
        }

        //重置行表头框架
        public void ResetCreateForestTable2()
        {
            this.sheetName = "江苏省营造林按造林方式分造林地类型统计表";
            this.unitStr = "单位:公顷";
            this.m_RowFieldStrLis.Add("统计单位");
            // Three row fields are added here. The row tree is then built in this same method,
            // three levels deep under 合计, instead of being returned by a separate RowTree method.
            this.m_RowFieldStrLis.Add("造林方式");
            this.m_RowFieldStrLis.Add("造林地类型");
            FieldDomainValueItemObj domainValueItem;
            // Here 合计 is the root of the row tree, not a column. The column 合计 is created
            // separately further down.
            TreeNode rootTreeNode = new TreeNode("合计");
            TreeNode childNode = new TreeNode("人工造林");
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, this.YZL);
            childNode.Tag = domainValueItem;
            // The grandchildren split 人工造林 by 造林地类型. They are added to childNode before childNode
            // itself is attached to the root.
            TreeNode gChildNode = new TreeNode("宜林地");
            domainValueItem = new FieldDomainValueItemObj("'1'", gChildNode.Text, "造林地类型");
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("更新迹地");
            domainValueItem = new FieldDomainValueItemObj("'2'", gChildNode.Text, "造林地类型");
            // FilterStr is rebuilt from the item's FieldName so that one node covers two codes. A
            // record with the value '3' in that field lands here, even though the item's own code
            // is '2'.
            domainValueItem.FilterStr = "(" + domainValueItem.FieldName + "='2' OR " + domainValueItem.FieldName + "='3')";
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("低产林\r\n改造地");
            // The node text keeps a CRLF, while the item label is the same text with the CRLF
            // removed, so the label reads 低产林改造地.
            domainValueItem = new FieldDomainValueItemObj("'4'", gChildNode.Text.Replace("\r\n", ""), "造林地类型");
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("四沿地");
            domainValueItem = new FieldDomainValueItemObj("'5'", gChildNode.Text, "造林地类型");
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("其他");
            domainValueItem = new FieldDomainValueItemObj("'6'", gChildNode.Text, "造林地类型");
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            rootTreeNode.Nodes.Add(childNode);
            // 封山育林 gets no grandchildren, so it is a leaf in the row tree at the same depth as
            // 人工造林.
            childNode = new TreeNode("封山育林");
            domainValueItem = new FieldDomainValueItemObj("'2'", childNode.Text, this.YZL);
            childNode.Tag = domainValueItem;
            rootTreeNode.Nodes.Add(childNode);
            // The finished row tree is attached to m_RowHeaderTreeNode. Among these methods, only
            // Table2 and Table3 write to that member.
            this.m_RowHeaderTreeNode.Nodes.Add(rootTreeNode);
            // The variable is reused again for the column tree, starting with an untagged 合计.
            rootTreeNode = new TreeNode("合计");
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            //值域内容
            rootTreeNode = new TreeNode("江河湖海");
            domainValueItem = new FieldDomainValueItemObj("'1'", rootTreeNode.Text, "工程类别");
            // Unlike the quoted equality filters, this one compares by range and without quotes.
            // Values 11 and 12 satisfy >10 And <13, while 13 does not.
            domainValueItem.FilterStr = domainValueItem.FieldName + ">10 And " + domainValueItem.FieldName + "<13";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("绿色通道");
            domainValueItem = new FieldDomainValueItemObj("'2'", rootTreeNode.Text, "工程类别");
            domainValueItem.FilterStr = domainValueItem.FieldName + ">20 And " + domainValueItem.FieldName + "<23";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("丘陵岗地森\r\n林植被恢复");
            domainValueItem = new FieldDomainValueItemObj("'3'", rootTreeNode.Text.Replace("\r\n", ""), "工程类别");
            domainValueItem.FilterStr = domainValueItem.FieldName + ">30 And " + domainValueItem.FieldName + "<33";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("城郊森林");
            domainValueItem = new FieldDomainValueItemObj("'4'", rootTreeNode.Text, "工程类别");
            domainValueItem.FilterStr = domainValueItem.FieldName + ">40 And " + domainValueItem.FieldName + "<43";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("杨树产业基地林");
            domainValueItem = new FieldDomainValueItemObj("'5'", rootTreeNode.Text, "工程类别");
            // The range >50 And <52 admits only 51 among whole numbers, so this column covers a
            // single code.
            domainValueItem.FilterStr = domainValueItem.FieldName + ">50 And " + domainValueItem.FieldName + "<52";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("优势特色经济林");
            // The last three columns keep the constructor's single two-digit code with no
            // FilterStr override. The columns above instead pass a one-digit code and then replace
            // FilterStr.
            domainValueItem = new FieldDomainValueItemObj("'60'", rootTreeNode.Text, "工程类别");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("竹产业基地林");
            domainValueItem = new FieldDomainValueItemObj("'70'", rootTreeNode.Text, "工程类别");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("其他");
            domainValueItem = new FieldDomainValueItemObj("'80'", rootTreeNode.Text, "工程类别");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }

        //重置行表头框架
        public void ResetCreateForestTable3()
        {
            // Builds both trees in the same way as ResetCreateForestTable2. The rows here are
            // split by 工程类别 groups rather than 造林地类型, and the column filters list codes by
            // equality instead of by range.
            this.sheetName = "江苏省国家重点生态工程造林统计表";
            this.unitStr = "单位:公顷";
            this.m_RowFieldStrLis.Add("合计");
            this.m_RowFieldStrLis.Add("造林方式");
            this.m_RowFieldStrLis.Add("工程类型");
            FieldDomainValueItemObj domainValueItem;
            TreeNode rootTreeNode = new TreeNode("合计");
            TreeNode childNode = new TreeNode("人工造林");
            // The field here is the literal 营造林方式, where Table2 used this.YZL for the same split.
            domainValueItem = new FieldDomainValueItemObj("'1'", childNode.Text, "营造林方式");
            childNode.Tag = domainValueItem;
            TreeNode gChildNode = new TreeNode("海防林");
            domainValueItem = new FieldDomainValueItemObj("'11'", gChildNode.Text, "工程类别");
            // 海防林 collects the four codes whose last digit is 1 across the tens 1 to 4. A record
            // with 工程类别='31' is counted here, and the item's own '11' is only one of the four.
            domainValueItem.FilterStr = "(" + domainValueItem.FieldName + "='11' OR " + domainValueItem.FieldName + "='21' OR " + domainValueItem.FieldName + "='31' OR " + domainValueItem.FieldName + "='41')";
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("长防林");
            domainValueItem = new FieldDomainValueItemObj("'12'", gChildNode.Text, "工程类别");
            // 长防林 does the same for the codes ending in 2: '12', '22', '32' and '42'.
            domainValueItem.FilterStr = "(" + domainValueItem.FieldName + "='12' OR " + domainValueItem.FieldName + "='22' OR " + domainValueItem.FieldName + "='32' OR " + domainValueItem.FieldName + "='42')";
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("速丰林");
            // 速丰林 keeps the constructor's single code '51' and appears only under 人工造林. The 封山育林
            // branch below has only the first two grandchildren.
            domainValueItem = new FieldDomainValueItemObj("'51'", gChildNode.Text, "工程类别");
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            rootTreeNode.Nodes.Add(childNode);
            childNode = new TreeNode("封山育林");
            domainValueItem = new FieldDomainValueItemObj("'2'", childNode.Text, "营造林方式");
            childNode.Tag = domainValueItem;
            // These grandchildren are new nodes and new items with the same values as those under
            // 人工造林. A WinForms TreeNode can belong to only one parent, so the earlier nodes cannot
            // be added here a second time.
            gChildNode = new TreeNode("海防林");
            domainValueItem = new FieldDomainValueItemObj("'11'", gChildNode.Text, "工程类别");
            domainValueItem.FilterStr = "(" + domainValueItem.FieldName + "='11' OR " + domainValueItem.FieldName + "='21' OR " + domainValueItem.FieldName + "='31' OR " + domainValueItem.FieldName + "='41')";
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            gChildNode = new TreeNode("长防林");
            domainValueItem = new FieldDomainValueItemObj("'12'", gChildNode.Text, "工程类别");
            domainValueItem.FilterStr = "(" + domainValueItem.FieldName + "='12' OR " + domainValueItem.FieldName + "='22' OR " + domainValueItem.FieldName + "='32' OR " + domainValueItem.FieldName + "='42')";
            gChildNode.Tag = domainValueItem;
            childNode.Nodes.Add(gChildNode);
            rootTreeNode.Nodes.Add(childNode);
            // Attached to m_RowHeaderTreeNode, as in Table2.
            this.m_RowHeaderTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("合计");
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            //值域内容
            rootTreeNode = new TreeNode("江河湖海");
            domainValueItem = new FieldDomainValueItemObj("'1'", rootTreeNode.Text, "工程类别");
            // No parentheses wrap this OR list. It matches 工程类别 '11', '12' or '13' by quoted
            // equality, where Table2 used an unquoted range for the same column.
            domainValueItem.FilterStr = domainValueItem.FieldName + "='11' OR " + domainValueItem.FieldName + "='12' OR " + domainValueItem.FieldName + "='13'";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("绿色通道");
            domainValueItem = new FieldDomainValueItemObj("'2'", rootTreeNode.Text, "工程类别");
            domainValueItem.FilterStr = domainValueItem.FieldName + "='21' OR " + domainValueItem.FieldName + "='22' OR " + domainValueItem.FieldName + "='23'";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("丘陵岗地森\r\n林植被恢复");
            domainValueItem = new FieldDomainValueItemObj("'3'", rootTreeNode.Text.Replace("\r\n", ""), "工程类别");
            domainValueItem.FilterStr = domainValueItem.FieldName + "='31' OR " + domainValueItem.FieldName + "='32' OR " + domainValueItem.FieldName + "='33'";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("城郊森林");
            domainValueItem = new FieldDomainValueItemObj("'4'", rootTreeNode.Text, "工程类别");
            domainValueItem.FilterStr = domainValueItem.FieldName + "='41' OR " + domainValueItem.FieldName + "='42' OR " + domainValueItem.FieldName + "='43'";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("杨树产业基地林");
            domainValueItem = new FieldDomainValueItemObj("'5'", rootTreeNode.Text, "工程类别");
            // 杨树产业基地林 lists two codes, '51' and '52', rather than three.
            domainValueItem.FilterStr = domainValueItem.FieldName + "='51' OR " + domainValueItem.FieldName + "='52'";
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("优势特色经济林");
            domainValueItem = new FieldDomainValueItemObj("'60'", rootTreeNode.Text, "工程类别");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("竹产业基地林");
            domainValueItem = new FieldDomainValueItemObj("'70'", rootTreeNode.Text, "工程类别");
            rootTreeNode.Tag = domainValueItem;
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
            rootTreeNode = new TreeNode("其他");
            domainValueItem = new FieldDomainValueItemObj("'80'", rootTreeNode.Text, "工程类别");
            rootTreeNode.Tag = domainValueItem;
            // This call adds nine top-level column nodes: 合计 and eight tagged 工程类别 columns.
            this.m_ColumHeadTreeNode.Nodes.Add(rootTreeNode);
        }
    }
}
