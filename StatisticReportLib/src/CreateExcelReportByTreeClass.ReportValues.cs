/*
 * Computes the value cells of a cross-tab report whose rows and columns are both trees of TreeNode
 * objects, filling either a System.Data table (pDataTable) or an Excel interop worksheet
 * (_Worksheet). Both export methods walk the row nodes in list order. For each data row they build
 * a filter, aggregate the ArcGIS table through pGetFeatAndSum for every leaf column, and add the
 * result to what the cell already holds. When asked, they then fill the total columns and total
 * rows and collect the indexes of rows with no value. They share the cursor fields rowIndx and
 * colIndx: rowIndx ends past the last written row, and colIndx returns to its starting column. The
 * total-column layout read by both exports comes from sumColNodStrucList, which
 * SetColumnSumIndxStructLis must build first; AutoSizeColumn separately widens columns of an NPOI
 * sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using NPOI;
using NPOI.HPSF;
using NPOI.HSSF.Model;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HSSF.Record;
using NPOI.POIFS.FileSystem;
using NPOI.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using ESRI.ArcGIS.Geodatabase;
using System.Data.OleDb;
using FoundationControlsClsLib;
using Microsoft.Office.Interop.Excel;


namespace StatisticReportLib
{
    public partial class CreateExcelReportByTreeClass
    {
        /// <summary>
        /// Fills pDataTable starting at the current rowIndx/colIndx cursor. Row node i goes to
        /// table row bakRowIndx+i, and leaf column j goes to table column bakColIndx+j.
        /// finalFilterStrLis must be index-aligned with rowAllTreeNodeLis.
        /// </summary>
        private void ExportReportValueToDataTable(ITable refCalculTable, List<string> finalFilterStrLis, List<TreeNode> rowAllTreeNodeLis, List<TreeNode> colEndTreeNodeLis, bool ifDoSum, ref List<int> emptyRowIndxList)
        {
            // Saved start of this block; every later index into the table is an offset from these
            // two values, while rowIndx and colIndx move as rows and columns are written.
            int bakRowIndx = rowIndx;
            int bakColIndx = colIndx;

            //计算各行中每一列的数值
            sumRowNodStrucList = new List<SumNodeIndexAndNodesCount>();
            for (int i = 0; i < rowAllTreeNodeLis.Count; i++)
            {
                TreeNode curTreeNode = rowAllTreeNodeLis[i];
                string currentText = string.Empty;
                // A row node without a Tag is a total row. Only its label is written here. Its
                // hejiindex (row position + 1) and the list positions of its direct children are
                // recorded, and the values are summed after all rows exist. Children that are not
                // in rowAllTreeNodeLis are skipped, and grandchildren are not included.
                if (curTreeNode.Tag == null)
                {
                    currentText = curTreeNode.Text;
                    SumNodeIndexAndNodesCount sumRowNodStruc = new SumNodeIndexAndNodesCount();
                    sumRowNodStruc.hejiindex = i + 1;
                    sumRowNodStruc.IndxLis = new List<int>();
                    foreach (TreeNode node in curTreeNode.Nodes)
                    { for (int j = 0; j < rowAllTreeNodeLis.Count; j++)
                        {
                            TreeNode rowNode = (TreeNode)rowAllTreeNodeLis[j];
                            if (node.Equals(rowNode))
                            {
                                sumRowNodStruc.IndxLis.Add(j);
                                break;
                            }
                        }
                    }
                    sumRowNodStruc.textStr = currentText;
                    sumRowNodStrucList.Add(sumRowNodStruc);
                }
                else
                {
                    FieldDomainValueItemObj curFieldDmnValItem = (FieldDomainValueItemObj)curTreeNode.Tag;
                    currentText = curFieldDmnValItem.ToString();

                    // The row filter is wrapped so a column filter can be appended. Row "A=1" with
                    // column "B=2" gives "(A=1) And (B=2)"; an empty row filter leaves only
                    // "(B=2)".
                    string rowFilterStr = finalFilterStrLis[i];
                    if (rowFilterStr != string.Empty)
                        rowFilterStr = "(" + rowFilterStr + ") And ";
                    //*****************核心执行代码

                    //判断一行的行某个单元格是否有数值
                    List<int> isEmptyIndxList = new List<int>();
                    for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                    {
                        //获取每一列的字段名集合和字段值，
                        TreeNode curTreeNode1 = colEndTreeNodeLis[j];
                        string curText = curTreeNode1.Text;
                        TreeNode pTreeNode1 = curTreeNode1.Parent;
                        FieldDomainValueItemObj curFieldDmnValItem1 = (FieldDomainValueItemObj)curTreeNode1.Tag;
                        double pTotalValue = 0;
                        // First case: the leaf column carries its own filter item, so the filter
                        // and the measure come from this leaf.
                        if (curFieldDmnValItem1 != null)
                        {
                            string curColFieldFilter = curFieldDmnValItem1.FilterStr;
                            string curFilter = rowFilterStr + "(" + curColFieldFilter + ")";
                            // Under a 株数 header the value is weighted by the area field. The count
                            // field is looked up by the grandparent's text and falls back to
                            // m_calculateFieldName. Any other header gets a plain sum of
                            // m_calculateFieldName.
                            if (pTreeNode1.Text == "株数")
                            {
                                string zhushuArea = m_calculateFieldName;
                                if (zhushuFieldStrDic.ContainsKey(pTreeNode1.Parent.Text))
                                    zhushuArea = zhushuFieldStrDic[pTreeNode1.Parent.Text];
                                // As for the other 株数 columns, the count field is weighted by
                                // area and shown in units of ten thousand, e.g. 2 × 12500 is
                                // written as 2.5.
                                pTotalValue = pGetFeatAndSum.WeightValueSumFeatures(refCalculTable, curFilter, calculateFieldStrDic[areaText], new List<string> { zhushuArea }, isEmptyIndxList) / 10000;
                            }
                            else
                                pTotalValue = pGetFeatAndSum.sumofFeature(refCalculTable, curFilter, m_calculateFieldName, isEmptyIndxList);
                        }
                        else
                        {
                            // Second case: the leaf has no Tag, so the filter comes from its
                            // parent and the leaf's text picks the measure. A leaf whose text
                            // matches none of the three branches, or whose parent has no Tag, gets
                            // 0.
                            if (pTreeNode1 != null && pTreeNode1.Tag != null)
                            {
                                curFieldDmnValItem1 = (FieldDomainValueItemObj)pTreeNode1.Tag;
                                string curColFieldFilter = curFieldDmnValItem1.FilterStr;
                                string curFilter = rowFilterStr + "(" + curColFieldFilter + ")";
                                string nameStr = string.Empty;
                                string zhushuName = string.Empty;
                                if (curText == areaText)
                                {
                                    nameStr = calculateFieldStrDic[areaText];
                                    pTotalValue = pGetFeatAndSum.sumofFeature(refCalculTable, curFilter, nameStr, isEmptyIndxList);
                                    // Area sums are kept to 4 decimals, for example 12.345678
                                    // becomes 12.3457.
                                    pTotalValue = Math.Round(pTotalValue, 4);
                                }
                                else if (curText == xujiText)
                                {
                                    nameStr = calculateFieldStrDic[areaText];
                                    zhushuName = calculateFieldStrDic[xujiText];
                                    // The volume column is the area field weighted by the volume
                                    // field, rounded to 2 decimals.
                                    pTotalValue = pGetFeatAndSum.WeightValueSumFeatures(refCalculTable, curFilter, nameStr, zhushuName, isEmptyIndxList);
                                    pTotalValue = Math.Round(pTotalValue, 2);
                                }
                                else if (curText == "株数")
                                {
                                    nameStr = calculateFieldStrDic[areaText];
                                    List<string> zhushuNameList = new List<string>();
                                    string currZhushuField = string.Empty;
                                    // The count field is looked up by the parent's text first,
                                    // then by the grandparent's. If neither key exists, an empty
                                    // field name is passed on.
                                    if (zhushuFieldStrDic.ContainsKey(pTreeNode1.Text))
                                    {
                                        currZhushuField = zhushuFieldStrDic[pTreeNode1.Text];
                                    }
                                    else if (zhushuFieldStrDic.ContainsKey(pTreeNode1.Parent.Text))
                                    {
                                        currZhushuField = zhushuFieldStrDic[pTreeNode1.Parent.Text];
                                    }
                                    zhushuNameList.Add(currZhushuField);
                                    pTotalValue = pGetFeatAndSum.WeightValueSumFeatures(refCalculTable, curFilter, nameStr, zhushuNameList, isEmptyIndxList) / 10000;
                                }
                            }
                        }
                        // The cast fails when the cell holds DBNull, and the cell is then set to
                        // 0. If the row itself does not exist, 100 blank rows are appended and the
                        // write is retried. The outer empty catch swallows any remaining failure,
                        // and the loop moves on to the next column.
                        try
                        {
                            double pExistedValue = 0;
                            try
                            {
                                pExistedValue = (double)pDataTable.Rows[rowIndx][colIndx];
                            }
                            catch
                            {
                                try
                                {
                                    pDataTable.Rows[rowIndx][colIndx] = 0;
                                }
                                catch
                                {
                                    //行不够时，需要新增加行
                                    for (int t = rowIndx; t < rowIndx + 100; t++)
                                    {
                                        DataRow newRow = pDataTable.NewRow();
                                        pDataTable.Rows.Add(newRow);
                                    }

                                    pDataTable.Rows[rowIndx][colIndx] = 0;
                                }
                            }
                            // Only values above 0.0000011 are added, so zero, tiny and negative
                            // leftovers are dropped. An existing 0.5 plus a new 2.0 is stored as
                            // 2.5, so repeated calls over the same block accumulate.
                            if (pExistedValue - 0.000001 > 0.0000001)
                            {
                                pTotalValue += pExistedValue;
                            }
                            pDataTable.Rows[rowIndx][colIndx] = pTotalValue;
                        }
                        catch { }
                        colIndx += 1;
                    }

                    // Total columns for this row: each entry in sumColNodStrucList sums its part
                    // columns of the current row into its own column.
                    if (ifDoSum)
                    {
                        // Going from last to first means a total column whose parts include a
                        // later total column reads that column after it has been filled.
                        for (int j = sumColNodStrucList.Count - 1; j >= 0; j--)
                        {
                            SumNodeIndexAndNodesCount sumNodStruc = sumColNodStrucList[j];
                            // hejiindex is 1-based, so hejiIndx - 1 equals bakColIndx plus the
                            // total column's list position. With a total at position 2 and
                            // bakColIndx 4, hejiIndx is 7 and the sum lands in column 6.
                            int hejiIndx = sumNodStruc.hejiindex + bakColIndx;
                            double sunValue = 0.0;
                            foreach (int indx in sumNodStruc.IndxLis)
                            {
                                double pExistedValue3 = 0;
                                try
                                {
                                    pExistedValue3 = (double)pDataTable.Rows[rowIndx][bakColIndx + indx];
                                }
                                catch
                                {
                                    try
                                    {
                                        pDataTable.Rows[rowIndx][bakColIndx + indx] = 0;
                                    }
                                    catch
                                    {
                                        for (int t = rowIndx; t < rowIndx + 100; t++)
                                        {
                                            DataRow newRow = pDataTable.NewRow();
                                            pDataTable.Rows.Add(newRow);
                                        }
                                        pDataTable.Rows[rowIndx][bakColIndx + indx] = 0;
                                    }
                                }
                                if (pExistedValue3 - 0.000001 > 0.0000001)
                                {
                                    sunValue += pExistedValue3;
                                }
                            }
                            // This overwrites whatever the value loop wrote into the total column
                            // for this row.
                            pDataTable.Rows[rowIndx][hejiIndx - 1] = sunValue;

                        }
                    }
                }

                // The label goes in the column equal to the node's tree Level, so deeper nodes sit
                // further right; rows are grown by 100 if needed, as above.
                int level = curTreeNode.Level;
                try
                {
                    pDataTable.Rows[rowIndx][level] = currentText;
                }
                catch
                {
                    //行不够时，需要新增加行
                    for (int t = rowIndx; t < rowIndx + 100; t++)
                    {
                        DataRow newRow = pDataTable.NewRow();
                        pDataTable.Rows.Add(newRow);
                    }
                    pDataTable.Rows[rowIndx][level] = currentText;
                }
                rowIndx++;
                // Each row starts again at the block's first value column.
                colIndx = bakColIndx;
            }
            // Row totals run only after every row has been written, because a total row's children
            // come after it in the list.
            if (ifDoSum)
            {
                // Going from last to first means a total row whose child is a later total row
                // reads that row after it has been summed.
                for (int i = sumRowNodStrucList.Count - 1; i >= 0; i--)
                {
                    SumNodeIndexAndNodesCount sumNodStruc = sumRowNodStrucList[i];
                    string txt = sumNodStruc.textStr;
                    // This resolves to bakRowIndx plus the total row's list position, which is the
                    // total row itself.
                    int hejiIndx = sumNodStruc.hejiindex + bakRowIndx - 1;
                    int colIndx2 = colIndx;
                    for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                    {
                        TreeNode curCoLEndTreeNode = colEndTreeNodeLis[j];
                        // Columns whose header contains 率 are not summed, so the total row's cells
                        // in those columns are not written by this loop.
                        if (!curCoLEndTreeNode.Text.Contains("率"))
                        {
                            double sunValue = 0.0;
                            foreach (int indx in sumNodStruc.IndxLis)
                            {
                                double pExistedValue2 = 0;
                                try
                                {

                                    pExistedValue2 = (double)pDataTable.Rows[bakRowIndx + indx][colIndx2];
                                }
                                catch
                                {
                                    try
                                    {
                                        pDataTable.Rows[bakRowIndx + indx][colIndx2] = 0;
                                    }
                                    catch
                                    {
                                        for (int t = bakRowIndx + indx; t < bakRowIndx + indx + 100; t++)
                                        {
                                            DataRow newRow = pDataTable.NewRow();
                                            pDataTable.Rows.Add(newRow);
                                        }
                                        pDataTable.Rows[bakRowIndx + indx][colIndx2] = 0;
                                    }
                                }
                                if (pExistedValue2 - 0.000001 > 0.0000001)
                                {
                                    sunValue += pExistedValue2;
                                }

                            }
                            pDataTable.Rows[hejiIndx][colIndx2] = sunValue;
                        }
                        colIndx2 += 1;
                    }
                }
                //判断某行的单元格个数，炒过某个值，就跳出，比如如果说明该行没有一个列出现数据，不会进行处理。
                int isEmptyMaxColIndx = colIndx + colEndTreeNodeLis.Count;
                // A row is listed as empty when none of its value cells exceeds the threshold.
                // Cells that cannot be read as double are set to 0 during the scan. Indexes are
                // absolute table rows and are added only once. This detection runs only when
                // ifDoSum is true.
                for (int i = bakRowIndx; i < rowIndx; i++)
                {
                    bool ifContinue = false;
                    for (int j = bakColIndx; j < isEmptyMaxColIndx; j++)
                    {
                        double pExistedValue4 = 0;
                        try
                        {
                            pExistedValue4 = (double)pDataTable.Rows[i][j];
                            if (pExistedValue4 - 0.000001 > 0.0000001)
                            {
                                ifContinue = true; ;
                                break;
                            }
                        }
                        catch
                        {
                            pDataTable.Rows[i][j] = 0;
                        }

                    }
                    if (!ifContinue && !emptyRowIndxList.Contains(i))
                    {
                        emptyRowIndxList.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Widens columns 0..p_maxColNum-1 of an NPOI sheet to fit their text. Width units are
        /// 1/256 of a character.
        /// </summary>
        private void AutoSizeColumn(int p_maxColNum, ref NPOI.HSSF.UserModel.HSSFSheet sheet)
        {
            for (int i = 0; i < p_maxColNum; i++)
            {
                // Starting from the current width plus 3 means a column never shrinks and grows by
                // at least 3 characters on each call.
                int maxWidth = sheet.GetColumnWidth(i) / 256 + 3;
                // Row 0 is not measured; only rows 1 through LastRowNum count toward the width.
                for (int j = 1; j <= sheet.LastRowNum; j++)
                {
                    if (sheet.GetRow(j).GetCell(i) != null)
                    {
                        int nWidthIndex = 0;
                        string text = "";
                        try
                        {
                            text = sheet.GetRow(j).GetCell(i).ToString();
                            // Width is the byte length in the system ANSI encoding plus 3. For
                            // example, "12.5" is 4 bytes, giving 7 characters or 1792 units. If
                            // reading the text fails, this cell counts as 0.
                            nWidthIndex = System.Text.Encoding.Default.GetBytes(text).Length + 3;
                        }
                        catch
                        {
                        }
                        if (maxWidth < nWidthIndex)
                        {
                            maxWidth = nWidthIndex;
                        }
                    }
                }
                //设置列宽
                sheet.SetColumnWidth(i, maxWidth * 256);
            }
        }

        /// <summary>
        /// 将树节点转变为父子字段过滤条件，将结果向excel表格中写入
        /// </summary>
        /// <param name="rowAllTreeNodeLis">行树节点集合</param>
        /// <param name="colEndTreeNodeLis">列最后一级树节点集合</param>
        private void ExportReportValueToExcel(ITable refCalculTable, List<string> finalFilterStrLis, List<TreeNode> rowAllTreeNodeLis, List<TreeNode> colEndTreeNodeLis, bool ifDoSum, ref List<int> emptyRowIndxList)
        {
            // Same algorithm as the DataTable export, but writes to _Worksheet through Excel
            // interop: cell indexes are passed straight to Cells, and existing values are read
            // back as text from Value2 and parsed. After the values, it applies number formats to
            // the block.
            int bakRowIndx = rowIndx;
            int bakColIndx = colIndx;

            //计算各行中每一列的数值
            sumRowNodStrucList = new List<SumNodeIndexAndNodesCount>();
            for (int i = 0; i < rowAllTreeNodeLis.Count; i++)
            {
                TreeNode curTreeNode = rowAllTreeNodeLis[i];
                string currentText = string.Empty;
                if (curTreeNode.Tag == null)
                {
                    currentText = curTreeNode.Text;
                    SumNodeIndexAndNodesCount sumRowNodStruc = new SumNodeIndexAndNodesCount();
                    sumRowNodStruc.hejiindex = i + 1;
                    sumRowNodStruc.IndxLis = new List<int>();
                    foreach (TreeNode node in curTreeNode.Nodes)
                    {
                        for (int j = 0; j < rowAllTreeNodeLis.Count; j++)
                        {
                            TreeNode rowNode = (TreeNode)rowAllTreeNodeLis[j];
                            if (node.Equals(rowNode))
                            {
                                sumRowNodStruc.IndxLis.Add(j);
                                break;
                            }
                        }
                    }
                    sumRowNodStruc.textStr = currentText;
                    sumRowNodStrucList.Add(sumRowNodStruc);
                }
                else
                {
                    FieldDomainValueItemObj curFieldDmnValItem = (FieldDomainValueItemObj)curTreeNode.Tag;
                    currentText = curFieldDmnValItem.ToString();

                    string rowFilterStr = finalFilterStrLis[i];
                    if (rowFilterStr != string.Empty)
                        rowFilterStr = "(" + rowFilterStr + ") And ";
                    //*****************核心执行代码

                    //判断一行的行某个单元格是否有数值
                    List<int> isEmptyIndxList = new List<int>();
                    for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                    {
                        //获取每一列的字段名集合和字段值，
                        TreeNode curTreeNode1 = colEndTreeNodeLis[j];
                        string curText = curTreeNode1.Text;
                        TreeNode pTreeNode1 = curTreeNode1.Parent;
                        FieldDomainValueItemObj curFieldDmnValItem1 = (FieldDomainValueItemObj)curTreeNode1.Tag;
                        double pTotalValue = 0;
                        if (curFieldDmnValItem1 != null)
                        {
                            string curColFieldFilter = curFieldDmnValItem1.FilterStr;
                            string curFilter = rowFilterStr + "(" + curColFieldFilter + ")";
                            if (pTreeNode1.Text == "株数")
                            {
                                string zhushuArea = m_calculateFieldName;
                                if (zhushuFieldStrDic.ContainsKey(pTreeNode1.Parent.Text))
                                    zhushuArea = zhushuFieldStrDic[pTreeNode1.Parent.Text];
                                pTotalValue = pGetFeatAndSum.WeightValueSumFeatures(refCalculTable, curFilter, calculateFieldStrDic[areaText], new List<string> { zhushuArea }, isEmptyIndxList) / 10000;
                            }
                            else
                                pTotalValue = pGetFeatAndSum.sumofFeature(refCalculTable, curFilter, m_calculateFieldName, isEmptyIndxList);
                        }
                        else
                        {
                            if (pTreeNode1 != null && pTreeNode1.Tag != null)
                            {
                                curFieldDmnValItem1 = (FieldDomainValueItemObj)pTreeNode1.Tag;
                                string curColFieldFilter = curFieldDmnValItem1.FilterStr;
                                string curFilter = rowFilterStr + "(" + curColFieldFilter + ")";
                                string nameStr = string.Empty;
                                string zhushuName = string.Empty;
                                if (curText == areaText)
                                {
                                    nameStr = calculateFieldStrDic[areaText];
                                    pTotalValue = pGetFeatAndSum.sumofFeature(refCalculTable, curFilter, nameStr, isEmptyIndxList);
                                    pTotalValue = Math.Round(pTotalValue, 4);
                                }
                                else if (curText == xujiText)
                                {
                                    nameStr = calculateFieldStrDic[areaText];
                                    zhushuName = calculateFieldStrDic[xujiText];
                                    pTotalValue = pGetFeatAndSum.WeightValueSumFeatures(refCalculTable, curFilter, nameStr, zhushuName, isEmptyIndxList);
                                    pTotalValue = Math.Round(pTotalValue, 2);
                                }
                                else if (curText == "株数")
                                {
                                    nameStr = calculateFieldStrDic[areaText];
                                    List<string> zhushuNameList = new List<string>();
                                    string currZhushuField = string.Empty;
                                    if (zhushuFieldStrDic.ContainsKey(pTreeNode1.Text))
                                    {
                                        currZhushuField = zhushuFieldStrDic[pTreeNode1.Text];
                                    }
                                    else if (zhushuFieldStrDic.ContainsKey(pTreeNode1.Parent.Text))
                                    {
                                        currZhushuField = zhushuFieldStrDic[pTreeNode1.Parent.Text];
                                    }
                                    zhushuNameList.Add(currZhushuField);
                                    pTotalValue = pGetFeatAndSum.WeightValueSumFeatures(refCalculTable, curFilter, nameStr, zhushuNameList, isEmptyIndxList) / 10000;
                                }
                            }
                        }
                        // The existing cell text is parsed as double, and unparsable or blank text
                        // counts as 0. After each write, every cell is centered and every column
                        // is auto-fitted.
                        try
                        {
                            Microsoft.Office.Interop.Excel.Range pRange = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[rowIndx, colIndx];
                            if (pRange.Value2 != null)
                            {
                                string pExistedValue = ((object)pRange.Value2).ToString();
                                if (pExistedValue != string.Empty)
                                {
                                    double pExistedValue2 = 0;
                                    try
                                    {
                                        pExistedValue2 = double.Parse(pExistedValue);
                                    }
                                    catch
                                    { }
                                    if (pExistedValue2 - 0.000001 > 0.0000001)
                                    {
                                        pTotalValue += pExistedValue2;
                                    }
                                }
                            }
                            _Worksheet.Cells[rowIndx, colIndx] = pTotalValue;
                            _Worksheet.Cells.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                            _Worksheet.Cells.EntireColumn.AutoFit();
                        }
                        catch { }
                        colIndx += 1;
                    }

                    if (ifDoSum)
                    {
                        for (int j = sumColNodStrucList.Count - 1; j >= 0; j--)
                        {
                            SumNodeIndexAndNodesCount sumNodStruc = sumColNodStrucList[j];
                            int hejiIndx = sumNodStruc.hejiindex + bakColIndx;
                            double sunValue = 0.0;
                            foreach (int indx in sumNodStruc.IndxLis)
                            {
                                // Part cells of a total column are read back from the sheet; blank
                                // or non-numeric cells add nothing.
                                Microsoft.Office.Interop.Excel.Range pRange = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[rowIndx, bakColIndx + indx];
                                if (pRange.Value2 != null)
                                {
                                    string pExistedValue3 = ((object)pRange.Value2).ToString();
                                    if (pExistedValue3 != string.Empty)
                                    {
                                        double pExistedValue4 = 0;
                                        try
                                        {
                                            pExistedValue4 = double.Parse(pExistedValue3);
                                        }
                                        catch
                                        { }
                                        if (pExistedValue4 - 0.000001 > 0.0000001)
                                        {
                                            sunValue += pExistedValue4;
                                        }
                                    }
                                }
                            }
                            // As in the DataTable export, this targets column bakColIndx plus the
                            // total column's list position.
                            _Worksheet.Cells[rowIndx, hejiIndx - 1] = sunValue;
                            _Worksheet.Cells.EntireColumn.AutoFit();
                        }
                    }
                }

                int level = curTreeNode.Level;
                // The row label goes to the column given by the node's Level through
                // pExcelProcess, and labels at Level 1 are made bold.
                pExcelProcess.WriteExcel(rowIndx, level, 1, currentText, ref _Worksheet);
                if (level == 1) pExcelProcess.FontBoldExcelCells(rowIndx, level, rowIndx, level, ref _Worksheet);
                rowIndx++;
                colIndx = bakColIndx;
            }
            if (ifDoSum)
            {
                for (int i = sumRowNodStrucList.Count - 1; i >= 0; i--)
                {
                    SumNodeIndexAndNodesCount sumNodStruc = sumRowNodStrucList[i];
                    string txt = sumNodStruc.textStr;
                    // This is the total row itself, bakRowIndx plus its list position; columns
                    // containing 率 are skipped as before.
                    int hejiIndx = sumNodStruc.hejiindex + bakRowIndx - 1;
                    int colIndx2 = colIndx;
                    for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                    {
                        TreeNode curCoLEndTreeNode = colEndTreeNodeLis[j];
                        if(!curCoLEndTreeNode.Text.Contains("率"))
                        {
                        double sunValue = 0.0;
                        foreach (int indx in sumNodStruc.IndxLis)
                        {
                            Microsoft.Office.Interop.Excel.Range pRange = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[bakRowIndx + indx, colIndx2];
                            if (pRange.Value2 != null)
                            {
                                string pExistedValue4 = ((object)pRange.Value2).ToString();
                                if (pExistedValue4 != string.Empty)
                                {
                                    double pExistedValue3 = 0;
                                    try
                                    {
                                        pExistedValue3 = double.Parse(pExistedValue4);
                                    }
                                    catch
                                    { }
                                    if (pExistedValue3 - 0.000001 > 0.0000001)
                                    {
                                        sunValue += pExistedValue3;
                                    }
                                }
                            }
                        }
                        _Worksheet.Cells[hejiIndx, colIndx2] = sunValue;
                        _Worksheet.Cells.EntireColumn.AutoFit();
                        }
                        colIndx2 += 1;
                    }
                }
                //判断某行的单元格个数，炒过某个值，就跳出，比如如果说明该行没有一个列出现数据，不会进行处理。
                int isEmptyMaxColIndx = colIndx + colEndTreeNodeLis.Count;
                // Empty-row detection matches the DataTable export, except that blank cells are
                // only read and left unchanged.
                for (int i = bakRowIndx; i < rowIndx; i++)
                {
                    bool ifContinue = false;
                    for (int j = bakColIndx; j < isEmptyMaxColIndx; j++)
                    {
                        Microsoft.Office.Interop.Excel.Range pRange = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[i, j];
                        if (pRange.Value2 != null)
                        {
                            string pExistedValue2 = ((object)pRange.Value2).ToString();
                            if (pExistedValue2 != string.Empty)
                            {
                                double pExistedValue = 0;
                                try
                                {
                                    pExistedValue = double.Parse(pExistedValue2);
                                }
                                catch
                                { }
                                if (pExistedValue - 0.000001 > 0.0000001)
                                {
                                    ifContinue = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!ifContinue && !emptyRowIndxList.Contains(i))
                    {
                        emptyRowIndxList.Add(i);
                    }
                }
            }
            // m1 and indx2 mark the rows of the last 蓄积 row block, which was already formatted
            // with one decimal. Both start at 0, so no row is skipped before the first 蓄积 row.
            int m1 = 0;
            int indx2 = 0;
            for (int i = 0; i < rowAllTreeNodeLis.Count; i++)
            {
                TreeNode pRow = rowAllTreeNodeLis[i];
                // A row labelled 蓄积 formats itself and the next GetNodeCount(true) rows, all of
                // its descendants, with "0.0" across every value column. With 2 descendants at
                // i=3, rows 3–5 get "0.0" and m1 becomes 6.
                if (pRow.Text == "蓄积")
                {
                    indx2 = i;
                    int rowNumOfNode = pRow.GetNodeCount(true);
                    // The offsets cover the descendants only when they follow the 蓄积 row
                    // consecutively in rowAllTreeNodeLis.
                    for (int m = i; m < i + rowNumOfNode + 1; m++)
                    {
                        m1 = i + rowNumOfNode + 1;
                        for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                        {
                            Microsoft.Office.Interop.Excel.Range pRange = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[bakRowIndx + m, bakColIndx + j];
                            pRange.NumberFormat = "0.0";
                        }

                    }
                }
                else
                {
                    // Rows strictly inside the last 蓄积 block keep the format already applied.
                    if (i > indx2 && i < m1)
                    { }
                    else
                    {
                        for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                        {
                            TreeNode pCol = colEndTreeNodeLis[j];

                            Microsoft.Office.Interop.Excel.Range pRange = (Microsoft.Office.Interop.Excel.Range)_Worksheet.Cells[bakRowIndx + i, bakColIndx + j];
                            // Outside such a block, a column headed 蓄积 shows one decimal and every
                            // other column shows four. This includes total rows.
                            if (pCol.Text == "蓄积")
                            {
                                pRange.NumberFormat = "0.0";
                            }
                            else
                            {
                                pRange.NumberFormat = "0.0000";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 创建列中合计、小计节点所对应的求和列索引结构链表
        /// </summary>
        /// <param name="colEndNodeLis">列最后一级树节点集合</param>
        private void SetColumnSumIndxStructLis(List<TreeNode> colEndNodeLis)
        {
            // Rebuilds sumColNodStrucList, which both exports read when ifDoSum is true, so it
            // must run before them. Each entry holds the 1-based position of a total column and
            // the positions of the leaf columns it adds up.
            sumColNodStrucList = new List<SumNodeIndexAndNodesCount>();
            for (int i = 0; i < colEndNodeLis.Count; i++)
            {
                TreeNode refNode = colEndNodeLis[i];
                TreeNode parentNode = refNode.Parent;
                string currentText = refNode.Text;
                // A leaf labelled as a total adds up its following siblings. For siblings that
                // have children, only their first leaf counts. For example, with 合计, 乔木(面积, 蓄积),
                // 灌木, the 合计 column sums 乔木/面积 and 灌木.
                if (currentText == "合计" || currentText == "小计" || currentText == "计" || currentText == "面积合计")
                {
                    SumNodeIndexAndNodesCount sumRowORColIndxStruc = new SumNodeIndexAndNodesCount();
                    sumRowORColIndxStruc.hejiindex = i + 1;
                    TreeNode node = refNode;
                    sumRowORColIndxStruc.IndxLis = new List<int>();
                    // j is not reset between siblings, so the search only moves forward. A part
                    // that is missing from colEndNodeLis pushes j to the end, and no later part is
                    // found.
                    int j = 0;
                    while ((node = node.NextNode) != null)
                    {
                        TreeNode tempNode = node;
                        if (node.Nodes.Count > 0)
                            tempNode = GetFirstChildNode(node);
                        for (; j < colEndNodeLis.Count; j++)
                        {
                            TreeNode node4 = (TreeNode)colEndNodeLis[j];
                            if (tempNode.Equals(node4))
                            {
                                sumRowORColIndxStruc.IndxLis.Add(j);
                                break;
                            }
                        }
                    }
                    sumColNodStrucList.Add(sumRowORColIndxStruc);
                }
                else
                {
                    if (parentNode == null)
                    { continue; }
                    // A leaf under a total header adds up the same-named leaf under each of the
                    // header's following siblings. For example, 合计/面积 sums 针叶/面积 and 阔叶/面积, using
                    // only the first match per sibling.
                    if (parentNode.Text == "合计" || parentNode.Text == "小计" || parentNode.Text == "计" || parentNode.Text == "面积合计")
                    {
                        string txt = refNode.Text;
                        SumNodeIndexAndNodesCount sumRowORColIndxStruc = new SumNodeIndexAndNodesCount();
                        sumRowORColIndxStruc.hejiindex = i + 1;
                        TreeNode node = parentNode;
                        sumRowORColIndxStruc.IndxLis = new List<int>();
                        int j = 0;
                        while ((node = node.NextNode) != null)
                        {
                            foreach (TreeNode subNode in node.Nodes)
                            {
                                if (subNode.Text == txt)
                                {
                                    TreeNode tempNode = subNode;
                                    if (subNode.Nodes.Count > 0)
                                        tempNode = GetFirstChildNode(subNode);
                                    for (; j < colEndNodeLis.Count; j++)
                                    {
                                        TreeNode node4 = (TreeNode)colEndNodeLis[j];
                                        if (tempNode.Equals(node4))
                                        {
                                            sumRowORColIndxStruc.IndxLis.Add(j);
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        sumColNodStrucList.Add(sumRowORColIndxStruc);
                    }
                }
            }




        }

        //找出一个节点下边的第一个子节点
        public TreeNode GetFirstChildNode(TreeNode inTreeNode)
        {
            // Descends through FirstNode until it reaches a node without children and returns that
            // leaf. A node that has no children is returned as it is.
            TreeNode firstChildTreeNode = inTreeNode.FirstNode;
            if (firstChildTreeNode == null) return inTreeNode;
            return GetFirstChildNode(inTreeNode.FirstNode);
        }
    }
}
