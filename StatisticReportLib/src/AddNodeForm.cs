/*
 * Dialog that adds one TreeNode, named from a field of a table, from one of that field's values,
 * or from typed text, either under a given node or beside it. The constructor stores the node and
 * the table. Load fills the mode list and the field list. The mode, field and checkbox handlers
 * switch controls on and off and copy the current choice into the name box. OK reads that box,
 * builds the node and attaches it, with the chosen value item in its Tag.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using FoundationControlsClsLib;

namespace StatisticReportLib
{
    public partial class AddNodeForm : Form
    {
        /// <summary>
        /// Node the new node is attached to; sibling mode adds to its Parent, so sibling mode needs
        /// a node that has a parent.
        /// </summary>
        TreeNode pTreeNode = null;
        //属性表的列集合
        IFields PFields = null;
        //操作的属性表
        ITable m_OperateTable = null;
        /// <summary>
        /// Supplies the FieldDomainValueItemObj items shown in the value list, through
        /// GetFieldDomainValue.
        /// </summary>
        GetUniqueValue pGetUniqueValue = new GetUniqueValue();
        string nodeName=null;
        public AddNodeForm(TreeNode treenode, ITable operaTable)
        {
            InitializeComponent();
            m_OperateTable = operaTable;
            pTreeNode = treenode;
        }

        private void AddNodeForm_Load(object sender, EventArgs e)
        {
            // Fields are read from the table given to the constructor, so that table must not be
            // null by the time the form loads.
            PFields = m_OperateTable.Fields;

            //初始化combox
            cmboxways.Items.Add("选择");
            cmboxways.Items.Add("输入");
            // Setting index 0 raises cmboxways_SelectedIndexChanged, which starts the form in
            // select mode: field controls enabled and the name box disabled.
            cmboxways.SelectedIndex = 0;
            for (int i = 0; i < PFields.FieldCount; i++)
            {
                //排除字段为shape和objiect的字段添加都下拉列表中
                IField pField = PFields.get_Field(i);
                // Geometry and OID fields are left out, so only attribute fields can name a node.
                if (pField.Type != esriFieldType.esriFieldTypeGeometry && pField.Type != esriFieldType.esriFieldTypeOID)
                    cmboxFields.Items.Add(pField.Name);
            }
            // "合计" comes after the real fields; choosing it fills the name box but loads no
            // values.
            cmboxFields.Items.Add("合计");
       

        }

       

        private void cmboxFields_SelectedIndexChanged(object sender, EventArgs e)
        {
             // Checked: reload the value list with the field's unique values, leaving it empty for
             // "合计". Unchecked: the field name itself becomes the node name.
             if (getFieldValueCheckBox.Checked)
             {
                ArrayList pArrayList = new ArrayList();
                string sFieldName = cmboxFields.SelectedItem.ToString();
                comboxFieldValues.Items.Clear();
                if (sFieldName != "合计")
                {
                    comboxFieldValues.Items.Clear();
                    pArrayList = pGetUniqueValue.GetFieldDomainValue(m_OperateTable, sFieldName, string.Empty);
                    foreach (FieldDomainValueItemObj item in pArrayList)
                    {
                        comboxFieldValues.Items.Add(item);
                    }
                }
             }
             else
             {
                 comboxFieldValues.Enabled = false;
                 addNodeTextBox.Text =cmboxFields.SelectedItem.ToString();
             }
        }

        private void getFieldValueCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Nothing to reload until a field has been chosen.
            if (cmboxFields.SelectedItem == null) return;
            if (getFieldValueCheckBox.Checked)
            {
                ArrayList pArrayList = new ArrayList();
                comboxFieldValues.Enabled = true;
                string sFieldName = cmboxFields.SelectedItem.ToString();       
                if (sFieldName != "合计")
                {
                    comboxFieldValues.Items.Clear();
                    pArrayList = pGetUniqueValue.GetFieldDomainValue(m_OperateTable, sFieldName, string.Empty);
                    foreach (FieldDomainValueItemObj item in pArrayList)
                    {
                        comboxFieldValues.Items.Add(item);
                    }
                }
            }
            else
            {
                // Unchecking clears the values, so the field name is what fills the box.
                comboxFieldValues.Items.Clear();
                comboxFieldValues.Text = "";
                addNodeTextBox.Text = cmboxFields.SelectedItem.ToString();
            }

        }

        /// <summary>
        /// The mode is chosen by item text. addNodeTextBox.Enabled, set here, is what bttnOK_Click
        /// later reads to decide whether the node gets a Tag.
        /// </summary>
        private void cmboxways_SelectedIndexChanged(object sender, EventArgs e)
        {
            ///选择
            if (cmboxways.Items[cmboxways.SelectedIndex].ToString() == "选择")
            {
                comboxFieldValues.Enabled = true;
                cmboxFields.Enabled = true;
                addNodeTextBox.Enabled = false;
                getFieldValueCheckBox.Enabled = true;
             
            }
            ///输入方式时候控件不可修改
            else
            {
               comboxFieldValues.Enabled = false;
                cmboxFields.Enabled =false;
                addNodeTextBox.Enabled = true;
                getFieldValueCheckBox.Enabled = false;
            }
        }

        private void comboxFieldValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item's ToString is its display text, so the node name follows the chosen value.
            addNodeTextBox.Text = comboxFieldValues.SelectedItem.ToString();  
        }

        /// <summary>
        /// 将节点添加在应该添加的地方
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bttnOK_Click(object sender, EventArgs e)
        {
 

            //输入的结果作为节点名字
            if (!addNodeTextBox.Enabled)
            {
                if (getFieldValueCheckBox.Checked)
                    nodeName = addNodeTextBox.Text;
                else
                    nodeName = addNodeTextBox.Text;
            }
            else
            {
                nodeName = addNodeTextBox.Text;
            }
            // An empty name shows a message and adds nothing; the form closes in both cases.
            if (nodeName != string.Empty)
            {
                TreeNode pAddNode = new TreeNode(nodeName);
                // Tag keeps the chosen FieldDomainValueItemObj, or null when no value is selected or the name is typed.
                pAddNode.Tag = addNodeTextBox.Enabled ? null : comboxFieldValues.SelectedItem;

                // The designer sets the caption to "添加节点窗体", so a child is added unless the
                // caption has been changed to "添加同级节点".
                if (this.Text == "添加同级节点")
                {
                    pTreeNode.Parent.Nodes.Add(pAddNode);
                 }
                else 
                {
                    pTreeNode.Nodes.Add(pAddNode);

                }

                pTreeNode.ExpandAll();
            }
            else MessageBox.Show("请选择或者输入节点名字！");
            this.Close();

        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Cancel disposes the form directly, so no node is added.
            this.Dispose();
        }

    }
}
