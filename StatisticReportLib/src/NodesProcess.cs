/*
 * Fills an Excel worksheet with statistics, one row per grouping value and one column per end
 * filter, by summing a statistics field over geodatabase tables under combined filter clauses.
 * NodesProcessFunction picks one of three layouts by the number of first-level filter fields:
 * tree-node rows when there are none, one row per unique value for one field, or a nested walk
 * over every combination of values when there are several. Each data cell comes from
 * GetFeatAndSum.sumofFeature, and in the value-based layouts the per-table sums are merged with
 * the "+"/"-" operators in pfuhaoList. Row and column totals are then written with Excel's SUM,
 * and the caller's progress bar is advanced as rows are processed.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Microsoft.Office.Interop.Excel;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using StatisticsImpproveForm;


namespace StatisticReportLib
{
   /// <summary>
   /// Writes grouped sums into a worksheet; the instance keeps a column cursor and two helper
   /// objects between calls.
   /// </summary>
   public class NodesProcess
    {

       /// <summary>
       /// Cursor into indexs for the row being written; it is reset to 0 before each data row and
       /// advanced once per end filter, so it moves in step with k.
       /// </summary>
       private int j = 0;

       /// <summary>
       /// Supplies the lists of distinct values for a filter field, which drive the rows of the
       /// value-based layouts.
       /// </summary>
       private FoundationControlsClsLib.GetUniqueValue pGetUniqueValue = new FoundationControlsClsLib.GetUniqueValue();

       /// <summary>
       /// Returns the sum of the statistics field for one table under a where clause, limited by
       /// fidList.
       /// </summary>
       private GetFeatAndSum pGetFeatAndSum = new GetFeatAndSum();


       //节点处理
       public void NodesProcessFunction(int RowIndex,int colIndx,ArrayList firstFilterLis,ArrayList operTableLis,int maxEndNum,
          ArrayList pfuhaoList,ArrayList endFilterStrLis, ArrayList colSumFieldIndxLis,ref Worksheet _Worksheet,string statisticsField,ArrayList indexs,Microsoft.Office.Interop.Excel.Application p
          ,ref ProgressBar ProgressBar,int expressCount,List<int> fidList,ArrayList rowsNodeLis,ArrayList rowEndFilterLis,ArrayList rowSumStrucLis,int rowFieldsCount)
       {
           // With no first-level filter fields, rows come from the TreeNodes in rowsNodeLis, and
           // only leaf nodes get data cells.
           if (firstFilterLis.Count == 0)
           {

               // Remembers the first data row, so the row totals below can address rows relative
               // to it.
               int Rowscount = RowIndex;
               // Moves past the row-heading columns; rowFieldsCount + 1 columns are skipped before
               // the first value column.
               colIndx += rowFieldsCount+1;
             
               // First value column; colIndx is reset to it after each row.
               int Colscount = colIndx;
               // One step per data cell and per column total for each expression, plus one for the
               // final step. For example, expressCount 1, 3 nodes, 2 end filters and 1 column
               // total give 1*(3*2+1)+1 = 8.
               ProgressBar.Maximum = expressCount * (rowsNodeLis.Count * endFilterStrLis.Count + colSumFieldIndxLis.Count) + 1;
               ProgressBar.Step = 1;
               //计算出第一个节点值
               for (int indx = 0; indx < rowsNodeLis.Count; indx++)
               {
                   // The items in rowsNodeLis are expected to be TreeNodes.
                   System.Windows.Forms.TreeNode node = rowsNodeLis[indx] as System.Windows.Forms.TreeNode;
                   int index = node.Level;
                   // The heading column is the node's depth in its tree (TreeNode.Level), so
                   // deeper nodes are indented to the right.
                   _Worksheet.Cells[RowIndex, index] = node.Text;
                   // Only leaf nodes carry a FieldDomainValueItemObj in Tag with a ready-made
                   // filter clause.
                   if (node.Nodes.Count == 0)
                   {
                       FoundationControlsClsLib.FieldDomainValueItemObj fobj = node.Tag as FoundationControlsClsLib.FieldDomainValueItemObj;
                       string realValue = fobj.RealValue.ToString();
                       // Leaves whose real value is empty get a heading but no data cells.
                       if (realValue != string.Empty)
                       {
                           string filterStr = null;
                           filterStr = fobj.FilterStr;
                           for (int k = 0; k < endFilterStrLis.Count; k++)
                           {
                               // Each end filter is a full clause that is joined to the leaf's
                               // filter with " And ".
                               string endStructFilterStr = endFilterStrLis[k].ToString();
                               string completeStr = filterStr + " And " + endStructFilterStr;
                           
                               // This layout sums only the first table; the other tables and the
                               // operators in pfuhaoList are not used here.
                               double jisum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, completeStr, statisticsField,fidList);
                               try
                               {
                                   // colIndx advances after each write, so the end filters fill
                                   // consecutive columns from Colscount.
                                   _Worksheet.Cells[RowIndex, colIndx++] = jisum;
                                   // Centering and AutoFit are applied to the whole sheet after
                                   // every write, not just to the new cell.
                                   _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
             

                                   _Worksheet.Cells.EntireColumn.AutoFit();
                               }
                               catch
                               {
                               }
                               // If a cell write fails, the exception is swallowed and the step
                               // still counts, so the row continues.
                               ProgressBar.PerformStep();

                           }
                           //求行去和
                           for (int j = colSumFieldIndxLis.Count - 1; j >= 0; j--)
                           {
                               // The loop runs from the last entry to the first, so a total cell
                               // that lies inside an earlier entry's range is already filled when
                               // that range is summed.
                               StatisticsImpproveForm.hejicolumnindexAndnodesCount obj = colSumFieldIndxLis[j] as hejicolumnindexAndnodesCount;
                               int nodescount = obj.nodescount;
                               // hejiindex is relative to the first value column. For example,
                               // hejiindex 3 with Colscount 5 gives start 7; with nodescount 4,
                               // end is 10, and SUM(7..10) goes into column 6.
                               int start = obj.hejiindex + Colscount - 1;
                               int end = start + nodescount - 1;
                               Microsoft.Office.Interop.Excel.Range range = _Worksheet.get_Range(_Worksheet.Cells[RowIndex, start], _Worksheet.Cells[RowIndex, end]);
                               // The interop Sum signature takes thirty arguments; only the first
                               // one carries the range and the rest are passed as null.
                               object sum = p.WorksheetFunction.Sum(range, null, null, null, null, null, null, null, null, null, null, null, null,
                                   null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                               _Worksheet.Cells[RowIndex, start - 1] = sum;
                               _Worksheet.Cells.EntireColumn.AutoFit();
                               ProgressBar.PerformStep();     
                           }
                       }

                   }
                   // Every node takes a row, leaf or not, so headings and data stay aligned with
                   // rowsNodeLis.
                   RowIndex++;
                   colIndx = Colscount;
               }


               // Row totals: each entry adds up selected data rows into a total row, column by
               // column, for maxEndNum columns.
               for (int indx = rowSumStrucLis.Count - 1; indx >= 0; indx--)
               {
                   hejicolumnindexAndnodesCount sumNodeColObj = rowSumStrucLis[indx] as hejicolumnindexAndnodesCount;
                   int nodescount = sumNodeColObj.nodescount;
                   string textStr = sumNodeColObj.textStr;
                   // The total row is relative to the first data row: hejiindex 2 with Rowscount 4
                   // writes into row 5.
                   int index = sumNodeColObj.hejiindex + Rowscount - 1;
                   // After the node loop colIndx equals Colscount, so the totals start one column
                   // to the left of the first value column.
                   int colindx = colIndx - 1;
                   for (int r = 0; r < maxEndNum; r++)
                   {
                       double totalCount = 0;
                       // Each entry in rowIndxLis is an offset from Rowscount, so the row read is
                       // Rowscount + i.
                       foreach (int i in sumNodeColObj.rowIndxLis)
                       {
                           Microsoft.Office.Interop.Excel.Range range = _Worksheet.Cells[Rowscount + i, colindx] as Microsoft.Office.Interop.Excel.Range;
                           if (range.Value2 != null)
                           {
                               string resultStr = range.Value2.ToString();
                               if (resultStr != string.Empty)
                               {
                                   double sum = 0;
                                   try
                                   {
                                       // Text that does not parse leaves sum at 0, so that cell
                                       // adds nothing.
                                       sum = double.Parse(resultStr);
                                   }
                                   catch
                                   {

                                   }
                                   // Only values above 0.0000011 are added; zero, negative and
                                   // very small values are left out of the total.
                                   if (sum - 0.000001 > 0.0000001)
                                   {
                                       totalCount += sum;
                                   }

                               }
                           }
                       }
                       // The total is written even when it is 0.
                       _Worksheet.Cells[index, colindx] = totalCount;
                       _Worksheet.Cells.EntireColumn.AutoFit();
                       colindx++;

                   }
               }
               // This is the extra "+1" step reserved in Maximum.
               ProgressBar.PerformStep();
           }
           else if (firstFilterLis.Count == 1)
           {
               ////处理第0个表的数据

               RowIndex++;
               // With one first-level filter field, there is one row per distinct value of that
               // field that has a positive total.
               string filterStr = firstFilterLis[0].ToString();
               ArrayList uniqueLis = pGetUniqueValue.GetFieldDomainValue(operTableLis[0] as ITable, filterStr, string.Empty);
               // One step per distinct value per expression.
               ProgressBar.Maximum = uniqueLis.Count * expressCount;
               ProgressBar.Step = 1;
              
               for (int i = 0; i < uniqueLis.Count; i++)
               {
                   // Restarts the indexs cursor for this row.
                   j = 0;
               
                     FoundationControlsClsLib.FieldDomainValueItemObj fieldvalueobj = uniqueLis[i] as FoundationControlsClsLib.FieldDomainValueItemObj;
                     string realValue = fieldvalueobj.RealValue.ToString();

                     // Values whose text is a single space are skipped entirely and get no row.
                     if (realValue != " ")
                     {
                         IFields fields = (operTableLis[0] as ITable).Fields;
                         int num = fields.FindField(filterStr);
                         IField myField = fields.get_Field(num);
                         string uniqfieldstr = null;
                       // The value is added to the clause without quotes, for example "CODE=5".
                       uniqfieldstr = filterStr + "=" + realValue ;
                       double totalsum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, uniqfieldstr, statisticsField,fidList);
                       for (int m = 1; m < operTableLis.Count; m++)
                       {
                           // pfuhaoList[m-1] is the operator for table m. For example, with
                           // operators ["-","+"] the result is sum(T0) - sum(T1) + sum(T2); any
                           // other operator text leaves the total unchanged.
                           if (pfuhaoList[m - 1].ToString() == "-")
                           {
                               totalsum = totalsum - pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable,uniqfieldstr,statisticsField,fidList);

                           }
                           if (pfuhaoList[m - 1].ToString() == "+")
                           {
                               totalsum = totalsum + pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, uniqfieldstr, statisticsField,fidList);

                           }

                       }

                         // Rows are written only for values whose combined total is positive, and
                         // RowIndex advances only then, so skipped values leave no gaps.
                         if (totalsum > 0)
                         {
                             // Column 1 holds the value object's own text.
                             _Worksheet.Cells[RowIndex, 1] = fieldvalueobj.ToString();
                             _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                           

                             _Worksheet.Cells.EntireColumn.AutoFit();
                             for (int k = 0; k < endFilterStrLis.Count; k++)
                             {
                                 // Each end filter must contain "="; the text before the first "="
                                 // is the field and the text after it is the value.
                                 int equalindex = endFilterStrLis[k].ToString().IndexOf("=");
                               
                                 string endStructFilterStr = endFilterStrLis[k].ToString().Substring(equalindex + 1);
                                 // indexs maps each end filter to its target column, and the cell
                                 // goes into column editindx + 1.
                                 int editindx = int.Parse(indexs[j++].ToString());
                               
                                 string completeStr = string.Empty;
                                 // Rebuilds the clause without quoting the value, for example
                                 // "CODE=5 And TYPE=2".
                                 completeStr = uniqfieldstr + " And " + endFilterStrLis[k].ToString().Substring(0, equalindex) + "=" + endStructFilterStr;

                                 // The end-filter sum is merged across tables in the same way as
                                 // the row total.
                                 double jisum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, completeStr, statisticsField,fidList);
                                 for (int m = 1; m < operTableLis.Count; m++)
                                 {
                                     if (pfuhaoList[m - 1].ToString() == "-")
                                     {
                                         jisum = jisum - pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, completeStr, statisticsField,fidList);

                                     }
                                     if (pfuhaoList[m - 1].ToString() == "+")
                                     {
                                         jisum = jisum + pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, completeStr, statisticsField,fidList);

                                     }

                                 }
                                 try
                                 {
                                     _Worksheet.Cells[RowIndex, editindx + 1] = jisum;
                                     _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                    

                                     _Worksheet.Cells.EntireColumn.AutoFit();
                                 }
                                 catch
                                 {
                                 }

                             }
                             
                             //求行去和
                             for (int j = 0; j < colSumFieldIndxLis.Count; j++)
                             {
                                 // Here j is a local that hides the field j, so the indexs cursor
                                 // is not touched by the totals loop.
                                 StatisticsImpproveForm.hejicolumnindexAndnodesCount obj = colSumFieldIndxLis[j] as hejicolumnindexAndnodesCount;
                                 int nodescount = obj.nodescount;
                                 // Here hejiindex is an absolute column and the total sits just
                                 // before its range. For example, hejiindex 4 and nodescount 3
                                 // give end 6, and SUM(5..6) goes into column 4.
                                 int start = obj.hejiindex;
                                 int end = start + nodescount - 1;
                                 Microsoft.Office.Interop.Excel.Range range = _Worksheet.get_Range(_Worksheet.Cells[RowIndex,start+1], _Worksheet.Cells[RowIndex, end]);
                                 _Worksheet.Cells[RowIndex, start] = p.WorksheetFunction.Sum(range, null, null, null, null, null, null, null, null, null, null, null, null,
                                     null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                                 _Worksheet.Cells.EntireColumn.AutoFit();
                             }

                             RowIndex++;

                         }
                     }
                   
                   // Steps once per distinct value, whether or not a row was written for it.
                   ProgressBar.PerformStep();
               }
           
           }
           else if (firstFilterLis.Count > 1)
           {
               // Holds one value index per filter level and works like an odometer: the last level
               // runs through all its values on each pass, and the levels above it carry.
               int[] intindex = new int[firstFilterLis.Count];
               string filterStr = firstFilterLis[0].ToString();
               // This list is used only to bound the first level and to size the progress bar.
               ArrayList uniqueLis = pGetUniqueValue.GetFieldDomainValue(operTableLis[0] as ITable, filterStr, string.Empty);
               // Lowest level whose value changed on the last advance; levels above it keep their
               // value and do not get their heading row again.
               int currentrowsindex = 0;
               ProgressBar.Maximum = uniqueLis.Count * expressCount;
               ProgressBar.Step = 1;

               // The walk ends when the first level's index runs past its last value.
               while (intindex[0] <= uniqueLis.Count - 1)
               {
                   // Grows level by level to "F0=v0 And F1=v1 …" for all levels before the last.
                   string alfilterStr = string.Empty;
                   for (int a = 0; a < firstFilterLis.Count; a++)
                   {
                       string filterTemp = firstFilterLis[a].ToString();
                       // The distinct values of each level are fetched again on every pass.
                       ArrayList uniqueValLis = pGetUniqueValue.GetFieldDomainValue(operTableLis[0] as ITable, filterTemp, string.Empty);
                       // For the last level this reads the index set at the end of the previous
                       // pass, so that index must stay within range.
                       FoundationControlsClsLib.FieldDomainValueItemObj fieldvalueobj = uniqueValLis[intindex[a]] as FoundationControlsClsLib.FieldDomainValueItemObj;
                       IFields fields = (operTableLis[0] as ITable).Fields;
                       int num = fields.FindField(filterTemp);
                       IField myField = fields.get_Field(num);
                       if (alfilterStr == "")
                       {
                           if (a != firstFilterLis.Count - 1)
                           {
                               // The last level is never added here; its values are added one at a
                               // time below.
                               alfilterStr = alfilterStr + filterTemp + "=" + fieldvalueobj.RealValue.ToString();
                           }
                       }
                       else
                       {
                           if (a != firstFilterLis.Count - 1)
                           {
                               alfilterStr = alfilterStr + " And " + filterTemp + "=" + fieldvalueobj.RealValue.ToString();
                           }
                       }

                       if (a == firstFilterLis.Count - 1)
                       {

                           // The last level gets one row for each of its values under the current
                           // prefix of the upper levels.
                           for (int i = 0; i < uniqueValLis.Count; i++)
                           {
                               j = 0;
                               string realFilterStr = alfilterStr;
                               string temp = string.Empty;
                               FoundationControlsClsLib.FieldDomainValueItemObj fieldvalObj = uniqueValLis[i] as FoundationControlsClsLib.FieldDomainValueItemObj;
                               temp = firstFilterLis[a] + "=" + fieldvalObj.RealValue.ToString();
                               // For example, prefix "A=1" and value 3 of field B give "A=1 And
                               // B=3".
                               realFilterStr = realFilterStr + " And " + temp;

                               double totalsum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, realFilterStr, statisticsField,fidList);
                               for (int m = 1; m < operTableLis.Count; m++)
                               {
                                   if (pfuhaoList[m - 1].ToString() == "-")
                                   {
                                       totalsum = totalsum - pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, realFilterStr, statisticsField,fidList);

                                   }
                                   if (pfuhaoList[m - 1].ToString() == "+")
                                   {
                                       totalsum = totalsum + pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, realFilterStr, statisticsField,fidList);

                                   }

                               }

                               // Only combinations with a positive total get a row.
                               if (totalsum > 0)
                               {
                                   // Writes to RowIndex + 1, one column per level (level a in
                                   // column a + 1), and this cell shows the raw value.
                                   _Worksheet.Cells[RowIndex + 1, a + 1] = fieldvalObj.RealValue.ToString();
                                   _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                  

                                   _Worksheet.Cells.EntireColumn.AutoFit();
                                   for (int k = 0; k < endFilterStrLis.Count; k++)
                                   {
                                       if (endFilterStrLis == null) break;
                                       int equalindex = endFilterStrLis[k].ToString().IndexOf("=");
                                       
                                       string endStructFilterStr = endFilterStrLis[k].ToString().Substring(equalindex + 1);
                                       // The indexs cursor was reset for this row just before, at
                                       // the top of the loop over i.
                                       int editindx = int.Parse(indexs[j++].ToString());
                                       
                                       string completeStr = null;
                                       // Unlike the single-field layout, the end-filter value is
                                       // quoted here, giving "… And TYPE='2'".
                                       completeStr = realFilterStr + " And " + endFilterStrLis[k].ToString().Substring(0, equalindex) + "='" + endStructFilterStr + "'";


                                       double jisum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, completeStr, statisticsField,fidList);
                                       for (int m = 1; m < operTableLis.Count; m++)
                                       {
                                           if (pfuhaoList[m - 1].ToString() == "-")
                                           {
                                               jisum = jisum - pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, completeStr, statisticsField,fidList);

                                           }
                                           if (pfuhaoList[m - 1].ToString() == "+")
                                           {
                                               jisum = jisum + pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, completeStr, statisticsField,fidList);

                                           }

                                       }
                                       _Worksheet.Cells[RowIndex + 1, editindx + 1] = jisum;
                                       _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                       

                                       _Worksheet.Cells.EntireColumn.AutoFit();
                                   }
                                   //求行合计
                                   for (int j = 0; j < colSumFieldIndxLis.Count; j++)
                                   {
                                       StatisticsImpproveForm.hejicolumnindexAndnodesCount obj = colSumFieldIndxLis[j] as hejicolumnindexAndnodesCount;
                                       int nodescount = obj.nodescount;
                                       int start = obj.hejiindex;
                                       int end = start + nodescount - 1;
                                       // The range runs from start + 1 to end, and the total goes
                                       // into column start.
                                       Microsoft.Office.Interop.Excel.Range range = _Worksheet.get_Range(_Worksheet.Cells[RowIndex + 1,start+1], _Worksheet.Cells[RowIndex + 1, end]);
                                       _Worksheet.Cells[RowIndex + 1, start] = p.WorksheetFunction.Sum(range, null, null, null, null, null, null, null, null, null, null, null, null,
                                           null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                                       _Worksheet.Cells.EntireColumn.AutoFit();
                                   }
                                   // The next row is written at the new RowIndex + 1.
                                   RowIndex++;

                               }

                               //这里要判断最后一层的filterfield得值变化
                               if (i == uniqueValLis.Count - 1)
                               {
                                   // Keeps the last level's index valid for the fetch at the top
                                   // of the next pass.
                                   intindex[firstFilterLis.Count - 1] = uniqueValLis.Count - 1;
                                   // Carries into the upper levels. For example, with A having
                                   // values {1,2} and B having {x,y,z}, after B reaches z the
                                   // index of A goes from 0 to 1 and the next pass covers A=2.
                                   for (int j = a - 1; j >= 0; j--)
                                   {
                                       intindex[j]++;
                                       string compFilterfieldName = firstFilterLis[j].ToString();
                                       // The carry check uses GetUniqueValueArr for the count, not
                                       // the list used for the rows.
                                       ArrayList compUniqueLis = pGetUniqueValue.GetUniqueValueArr(operTableLis[0] as ITable, compFilterfieldName);
                                       currentrowsindex = j;
                                       if (intindex[j] <= compUniqueLis.Count - 1)
                                       {
                                           break;
                                       }
                                       else
                                       {
                                           if (j != 0)
                                           {
                                               // A level that overflows resets to 0, and the carry
                                               // moves one level up.
                                               intindex[j] = 0;
                                               currentrowsindex = j - 1;
                                           }
                                           else
                                           {
                                               // Level 0 is left past its end, which ends the while
                                               // loop.
                                               break;
                                           }

                                       }
                                   }
                               }

                           }

                       }
                       else
                       {
                           // Heading rows are written only for levels whose value changed; with
                           // three levels, a carry at level 1 sets currentrowsindex to 1, so level
                           // 0's heading is not repeated.
                           if (a >= currentrowsindex)
                           {
                               // alfilterStr now covers levels 0..a, so this is the total of the
                               // group above.
                               double totalsum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, alfilterStr, statisticsField,fidList);
                               for (int m = 1; m < operTableLis.Count; m++)
                               {
                                   if (pfuhaoList[m - 1].ToString() == "-")
                                   {
                                       totalsum = totalsum - pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, alfilterStr, statisticsField,fidList);

                                   }

                                   if (pfuhaoList[m - 1].ToString() == "+")
                                   {
                                       totalsum = totalsum + pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, alfilterStr, statisticsField,fidList);

                                   }

                               }
                               // A group with a positive total gets a heading row with its own
                               // end-filter cells and column totals.
                               if (totalsum > 0)
                               {
                                   // Writes the item's text at column a + 1, whereas the last
                                   // level writes RealValue.
                                   _Worksheet.Cells[RowIndex + 1, a + 1] = uniqueValLis[intindex[a]].ToString();
                                   _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                  
                                   _Worksheet.Cells.EntireColumn.AutoFit();

                                   // The indexs cursor restarts for the heading row.
                                   j = 0;
                                   for (int k = 0; k < endFilterStrLis.Count; k++)
                                   {
                                       if (endFilterStrLis == null) break;
                                       int equalindex = endFilterStrLis[k].ToString().IndexOf("=");
                                       
                                       string endStructFilterStr = endFilterStrLis[k].ToString().Substring(equalindex + 1);
                                       int editindx = int.Parse(indexs[j++].ToString());
                                       
                                       string completeStr = null;
                                       completeStr = alfilterStr + " And " + endFilterStrLis[k].ToString().Substring(0, equalindex) + "='" + endStructFilterStr + "'";
                                       double jisum = pGetFeatAndSum.sumofFeature(operTableLis[0] as ITable, completeStr, statisticsField,fidList);
                                       for (int m = 1; m < operTableLis.Count; m++)
                                       {
                                           if (pfuhaoList[m - 1].ToString() == "-")
                                           {
                                               jisum = jisum - pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, completeStr, statisticsField,fidList);

                                           }
                                           if (pfuhaoList[m - 1].ToString() == "+")
                                           {
                                               jisum = jisum + pGetFeatAndSum.sumofFeature(operTableLis[m] as ITable, completeStr, statisticsField,fidList);

                                           }

                                       }
                                       _Worksheet.Cells[RowIndex + 1, editindx + 1] = jisum;
                                       _Worksheet.Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                       

                                       _Worksheet.Cells.EntireColumn.AutoFit();
                                   }
                                   
                                   //求行合计
                                   for (int j = 0; j < colSumFieldIndxLis.Count; j++)
                                   {
                                       StatisticsImpproveForm.hejicolumnindexAndnodesCount obj = colSumFieldIndxLis[j] as hejicolumnindexAndnodesCount;
                                       int nodescount = obj.nodescount;
                                       int start = obj.hejiindex;
                                       int end = start + nodescount - 1;
                                       Microsoft.Office.Interop.Excel.Range range = _Worksheet.get_Range(_Worksheet.Cells[RowIndex + 1, start+1], _Worksheet.Cells[RowIndex + 1, end]);
                                       _Worksheet.Cells[RowIndex + 1, start] = p.WorksheetFunction.Sum(range, null, null, null, null, null, null, null, null, null, null, null, null,
                                           null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                                       _Worksheet.Cells.EntireColumn.AutoFit();
                                   }
                                   RowIndex++;

                               }
                               else
                               {
                                   // A group with no positive total is skipped: its level moves to
                                   // the next value and the pass starts over.
                                   intindex[a]++;
                                   currentrowsindex = a;
                                   // If this level runs out of values, it resets to 0 and the
                                   // levels above carry, in the same way as at the last level.
                                   if (intindex[a] > uniqueValLis.Count - 1 && a != 0)
                                   {
                                       intindex[a] = 0;
                                       for (int j = a - 1; j >= 0; j--)
                                       {
                                           intindex[j]++;
                                           string compFilterfieldName = firstFilterLis[j].ToString();
                                           ArrayList compUniqueLis = pGetUniqueValue.GetUniqueValueArr(operTableLis[0] as ITable, compFilterfieldName);
                                           currentrowsindex = j;
                                           if (intindex[j] <= compUniqueLis.Count - 1)
                                           {
                                               break;
                                           }
                                           else
                                           {
                                               if (j != 0)
                                               {
                                                   intindex[j] = 0;

                                               }
                                               else
                                               {
                                                   break;
                                               }

                                           }
                                       }


                                   }
                                   // Leaves the level loop so the next pass rebuilds the filter
                                   // from the updated indices.
                                   break;
                               }

                           }



                       }

                   }
                   // Advances once per pass on top of the per-row advances, so one row between
                   // passes is left unwritten.
                   RowIndex++;
                   ProgressBar.PerformStep();

               }
            

           }
       }
    }
}
