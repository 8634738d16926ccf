/*
 * Computes numeric totals over ArcGIS tables for report cells. There are three kinds: plain field
 * sums through IDataStatistics over a filtered cursor, sums limited to rows where two linked
 * fields hold equal values, and weighted sums that multiply a value by a weight on each row.
 * Overloads that take an ID list run one query per object ID, adding an OID test to the filter; an
 * empty list means every row that passes the filter. One query filter, cursor, statistics object
 * and row object are kept in fields and reused by every method, so calls on one instance must not
 * overlap. Each cursor is released with Marshal.ReleaseComObject once its rows are read.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace StatisticReportLib
{
    /// <summary>
    /// 使用IDataStatitstics统计指定的字段的总和
    /// 要素类中的要素
    /// </summary>
    class GetFeatAndSum
    {
        private IDataStatistics pDatasetStat;
        /// <summary>
        /// Shared by all methods; each one overwrites WhereClause and SubFields before searching.
        /// </summary>
        private IQueryFilter pQueryFilter = new QueryFilterClass();
        private ICursor pCursor;
        private IRow perRow;

        /// <summary>
        ///  要素类中的要素
        ///  将遍历图层中的要素
        /// </summary>
        public double sumofFeature(ITable pTable, string filter, string fieldName, List<int> fidList)
        {
            // Selected-ID case: with IDs [3, 7] there are two queries, and their sums are added.
            double sumOfP = 0;
            // A fresh statistics object per call; Cursor and Field must both be set before
            // Statistics is read.
            pDatasetStat = new DataStatisticsClass();
            //为空，说明图层中为选择任何要素
            if (fidList.Count == 0)
            {
                pQueryFilter.WhereClause = filter;

                // Only the summed field is fetched, since nothing else is read.
                pQueryFilter.SubFields = fieldName;
                pCursor = pTable.Search(pQueryFilter, false);
                pDatasetStat.Cursor = pCursor;
                pDatasetStat.Field = fieldName;
                // The sum covers every row the cursor returns; an empty cursor gives no
                // contribution.
                sumOfP = pDatasetStat.Statistics.Sum;
                if (Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
            }
            else
            {
                // The OID field name comes from the table, so the clause works whatever the ID
                // column is called.
                string pOIDFiledName = pTable.OIDFieldName;
                for (int i = 0; i < fidList.Count; i++)
                {
                    // One query per ID. For example, filter "A > 0", ID 12 and an OID field named
                    // OBJECTID give "(A > 0) AND OBJECTID = 12".
                    pQueryFilter.WhereClause = (string.IsNullOrEmpty(filter) ? "" : "(" + filter + ") AND ") + pOIDFiledName + " = " + fidList[i].ToString();
                    pQueryFilter.SubFields = fieldName;
                    pCursor = pTable.Search(pQueryFilter, false);
                    pDatasetStat.Cursor = pCursor;
                    pDatasetStat.Field = fieldName;
                    sumOfP += pDatasetStat.Statistics.Sum;

                    if (Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
                }
            }
            // Forces a collection after the cursors have been released.
            GC.Collect();
            return sumOfP;
        }

        /// <summary>
        /// 统计指定的字段的值
        /// 指定字段和关联字段，关联字段相等的情况
        /// 需要使用循环去实现，因为统计功能不支持非空间字段的
        /// </summary>
        /// <param name="refTable">参考表</param>
        /// <param name="filter">过滤查询条件</param>
        /// <param name="fieldName">统计总和的字段</param>
        /// <param name="qualFieldName">链接字段</param>
        /// <returns>返回的结果</returns>
        public double sumofFeature(ITable refOperTable, string filter, string fieldName, string qualFieldNames)
        {
            // With no link fields this is a plain statistics sum. Otherwise qualFieldNames has the
            // form "A=B", and only rows whose A and B values are equal are summed by walking the
            // cursor. The string must not be null, and it needs an '=' so that two names exist.
            double sumOfP = 0;
            pDatasetStat = new DataStatisticsClass();
            pQueryFilter.WhereClause = filter;
            //说明不存在链接字段
            if (qualFieldNames == string.Empty)
            {
                pQueryFilter.SubFields = fieldName;
                pCursor = refOperTable.Search(pQueryFilter, false);
                pDatasetStat.Cursor = pCursor;
                pDatasetStat.Field = fieldName;
                sumOfP = pDatasetStat.Statistics.Sum;
            }
            else
            {
                //链接字段,供地区和采伐限额的链接条件
                string[] pqualFields = qualFieldNames.Split('=');
                //固定的两个地类
                //返回的字段
                pQueryFilter.SubFields = fieldName;
                foreach (string pStr in pqualFields)
                {
                    // Every piece is fetched; for "X=Y" and field "V" the SubFields become
                    // "V,X,Y".
                    pQueryFilter.SubFields += "," + pStr;
                }
                pCursor = refOperTable.Search(pQueryFilter, false);

                int pFirstindex = refOperTable.Fields.FindField(pqualFields[0]);
                // A link string with no '=' yields one piece, and indexing the second piece then
                // throws.
                int pSecondindex = refOperTable.Fields.FindField(pqualFields[1]);
                int pMainFieldIndex = refOperTable.Fields.FindField(fieldName);
                while ((perRow = pCursor.NextRow()) != null)
                {
                    object pFirstValue = perRow.get_Value(pFirstindex);
                    object pSecondValue = perRow.get_Value(pSecondindex);
                    // Object.Equals on the boxed values needs the same type and value: boxed int 5
                    // and boxed double 5.0 count as unequal.
                    if (pFirstValue.Equals(pSecondValue))
                    {
                        double sum = 0;
                        // A DBNull value gives an empty string and is skipped. Otherwise the text
                        // is parsed with double.Parse, so "12.5" adds 12.5.
                        string pmainValue = perRow.get_Value(pMainFieldIndex).ToString();
                        if (pmainValue != string.Empty)
                        {
                            sum = double.Parse(pmainValue);
                            sumOfP = sumOfP + sum;
                        }
                    }
                }
            }
            if (pCursor != null && Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
            return sumOfP;
        }

        /// <summary>
        /// 统计多个表中去
        /// 从表个数，
        /// 单个表中统计用多个字段
        /// @
        /// 指定字段和关联字段，关联字段相等的情况
        /// 需要使用循环去实现，因为统计功能不支持非空间字段的
        /// </summary>
        /// <param name="reftableList">表的个数</param>
        /// <param name="filter">过滤查询条件</param>
        /// <param name="fieldName">统计总和的字段</param>
        /// <param name="qualFieldName">链接字段</param>
        /// <returns>返回的结果</returns>
        public double sumofFeature(List<ITable> refOperTableLis, string filter, string fieldName, string qualFieldNames)
        {
            // Same logic as the single-table overload, run on each table in turn; for example,
            // tables summing 10 and 5 give 15.
            double sumOfPFin = 0;

            foreach (ITable refOperTable in refOperTableLis)
            {
                double sumOfP = 0;
                pQueryFilter.WhereClause = filter;
                //说明不存在链接字段
                if (qualFieldNames == string.Empty)
                {
                    pQueryFilter.SubFields = fieldName;
                    pCursor = refOperTable.Search(pQueryFilter, false);
                    // A new statistics object for each table, so no state from the previous table
                    // is carried over.
                    pDatasetStat = new DataStatisticsClass();
                    pDatasetStat.Cursor = pCursor;
                    pDatasetStat.Field = fieldName;
                    sumOfP = pDatasetStat.Statistics.Sum;
                }
                else
                {
                    //链接字段,供地区和采伐限额的链接条件
                    string[] pqualFields = qualFieldNames.Split('=');
                    //固定的两个地类
                    //返回的字段
                    pQueryFilter.SubFields = fieldName;
                    foreach (string pStr in pqualFields)
                    {
                        pQueryFilter.SubFields += "," + pStr;
                    }
                    pCursor = refOperTable.Search(pQueryFilter, false);

                    int pFirstindex = refOperTable.Fields.FindField(pqualFields[0]);
                    int pSecondindex = refOperTable.Fields.FindField(pqualFields[1]);
                    int pMainFieldIndex = refOperTable.Fields.FindField(fieldName);
                    while ((perRow = pCursor.NextRow()) != null)
                    {
                        object pFirstValue = perRow.get_Value(pFirstindex);
                        object pSecondValue = perRow.get_Value(pSecondindex);

                        if (pFirstValue.Equals(pSecondValue))
                        {
                            double sum = 0;
                            string pmainValue = perRow.get_Value(pMainFieldIndex).ToString();
                            if (pmainValue != string.Empty)
                            {
                                sum = double.Parse(pmainValue);
                                sumOfP = sumOfP + sum;
                            }
                        }
                    }
                }
                if (pCursor != null && Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
                // The per-table result is reset at the top of each pass, then added to the running
                // total.
                sumOfPFin += sumOfP;
            }
            return sumOfPFin;
        }


        /// <summary>
        /// 统计对用的算式只有一个参数的情况
        /// 由多个表中取得
        /// </summary>
        /// <param name="refTableList">表对象库</param>
        /// <param name="filter">查询的条件</param>
        /// <param name="fieldName">指定的字段</param>
        /// <returns>返回的结果值</returns>
        public double sumofFeature(List<ITable> refTableList, string filter, string fieldName)
        {
            // The filter and SubFields are set once for all tables, so each table must have the
            // field and accept the same clause.
            pQueryFilter.WhereClause = filter;
            pQueryFilter.SubFields = fieldName;
            double sumOfP = 0;
            foreach (ITable pTable in refTableList)
            {
                pCursor = pTable.Search(pQueryFilter, false);
                pDatasetStat = new DataStatisticsClass();
                pDatasetStat.Cursor = pCursor;
                pDatasetStat.Field = fieldName;
                sumOfP += pDatasetStat.Statistics.Sum;
                if (Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
            }
            return sumOfP;
        }

        /// <summary>
        /// 两个参数的算法
        /// 当前执行的查询条件
        /// 要素类中的要素
        /// </summary>
        public double WeightValueSumFeatures(ITable refOperTable, string filter, string calculieldName, string weightFieldName, List<int> fidList)
        {
            // Adds up value × weight over the rows. An empty or "0" weight falls back to the 乔木林蓄积
            // field, so value 2 with an empty weight and 乔木林蓄积 30 adds 60.
            double sumOfP = 0;
            //两个参数进行的是字段值相乘然后求和 的功能
            if (fidList.Count == 0)
            {
                pQueryFilter.WhereClause = filter;
                // 乔木林蓄积 is always fetched, so the table is expected to have that field.
                pQueryFilter.SubFields = calculieldName + "," + weightFieldName + ",乔木林蓄积";
                pCursor = refOperTable.Search(pQueryFilter, false);
                int pWeightFieldIndex = refOperTable.Fields.FindField(weightFieldName);
                int pCullFieldIndex = refOperTable.Fields.FindField("乔木林蓄积");
                int pCalculieldIndex = refOperTable.Fields.FindField(calculieldName);
                while ((perRow = pCursor.NextRow()) != null)
                {
                    object pWeightValue = perRow.get_Value(pWeightFieldIndex);
                    string pweight = pWeightValue.ToString();
                    // The tests are textual: "0.0" does not trigger the fallback, but multiplying
                    // by it adds nothing.
                    if (pweight == string.Empty || pweight == "0" || pweight == "")
                        pweight = perRow.get_Value(pCullFieldIndex).ToString();
                    // A weight that is still "0" or empty after the fallback skips the row.
                    if (pweight != "0" && pweight != string.Empty && pweight != "")
                    {
                        double sum = 0;
                        string pCalcuValue = perRow.get_Value(pCalculieldIndex).ToString();
                        if (pCalcuValue != string.Empty)
                        {
                            sum = double.Parse(pCalcuValue) * double.Parse(pweight);
                            sumOfP = sumOfP + sum;
                        }
                    }
                }
                if (pCursor != null && Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
                return sumOfP;
            }
            else
            {
                string pOIDFiledName = refOperTable.OIDFieldName;

                // The per-ID branch applies the same 乔木林蓄积 fallback, so a row sums alike whether
                // or not it is selected.
                for (int i = 0; i < fidList.Count; i++)
                {
                    // The clause is built as in sumofFeature, limiting the row to one selected ID.
                    pQueryFilter.WhereClause = (string.IsNullOrEmpty(filter) ? "" : "(" + filter + ") AND ") + pOIDFiledName + " = " + fidList[i].ToString();
                    pQueryFilter.SubFields = calculieldName + "," + weightFieldName + ",乔木林蓄积";
                    pCursor = refOperTable.Search(pQueryFilter, false);
                    int pWeightFieldIndex = refOperTable.Fields.FindField(weightFieldName);
                    int pCullFieldIndex = refOperTable.Fields.FindField("乔木林蓄积");
                    int pCalculieldIndex = refOperTable.Fields.FindField(calculieldName);
                    while ((perRow = pCursor.NextRow()) != null)
                    {
                        object pWeightValue = perRow.get_Value(pWeightFieldIndex);
                        string pweight = pWeightValue.ToString();
                        if (pweight == string.Empty || pweight == "0")
                            pweight = perRow.get_Value(pCullFieldIndex).ToString();
                        // A weight of "0" is not skipped here, but multiplying by zero adds
                        // nothing, so the totals match the whole-table branch.
                        if (pweight != string.Empty)
                        {
                            double sum = 0;
                            string pCalcuValue = perRow.get_Value(pCalculieldIndex).ToString();
                            if (pCalcuValue != string.Empty)
                            {
                                sum = double.Parse(pCalcuValue) * double.Parse(pweight);
                                sumOfP = sumOfP + sum;
                            }
                        }
                    }
                    if (pCursor != null && Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
                }
                return sumOfP;

            }
        }

        /// <summary>
        /// 当前执行的查询条件
        /// 权属调查图层中的用种权属来源
        ///要素类中的要素</summary>
        /// <param name="refOperTable">数据库表</param>
        /// <param name="filter">查询条件</param>
        /// <param name="calculieldName">计算字段</param>
        /// <param name="weightFieldName">权重字段数组</param>
        /// <returns>返回的结果</returns>
        public double WeightValueSumFeatures(ITable refOperTable, string filter, string calculieldName, List<string> weightFieldLis, List<int> fidList)
        {
            // Each row's weight is the sum of all the weight fields, and the row adds calc ×
            // weight. For example, weights 1.5 and 2 with calc 10 add 35. If the calc field is not
            // found, nothing is added.
            double sumOfP = 0;
            if (fidList.Count == 0)
            {
                pQueryFilter.WhereClause = filter;
                pQueryFilter.SubFields = calculieldName;

                // Every weight field name is fetched, including names the table does not have.
                foreach (string weightfield in weightFieldLis) pQueryFilter.SubFields += "," + weightfield;

                pCursor = refOperTable.Search(pQueryFilter, false);
                List<int> weightfieldIndexList = new List<int>();
                foreach (string weightfield in weightFieldLis) weightfieldIndexList.Add(refOperTable.Fields.FindField(weightfield));
                int pCalculieldIndex = refOperTable.Fields.FindField(calculieldName);
                while ((perRow = pCursor.NextRow()) != null)
                {
                    double pweightValue = 0;
                    foreach (int weightFieldIndex in weightfieldIndexList)
                    {
                        object tem_value = "";
                        // A field that is not found (index -1) keeps the empty string, so it adds
                        // 0 to the weight.
                        if (weightFieldIndex != -1) tem_value = perRow.get_Value(weightFieldIndex);
                        // Values are trimmed, so blank text counts as empty instead of reaching
                        // double.Parse.
                        string pWeightStr = tem_value.ToString().Trim();
                        if (pWeightStr != string.Empty)
                        {
                            pweightValue += double.Parse(pWeightStr);
                        }
                    }
                    double pcalcuValue = 0;
                    if (pCalculieldIndex != -1)
                    {
                        string pCalcuValueStr = perRow.get_Value(pCalculieldIndex).ToString();
                        if (pCalcuValueStr != string.Empty)
                        {
                            // A row whose weight fields are all empty gets weight 0 and adds
                            // nothing.
                            pcalcuValue = double.Parse(pCalcuValueStr) * pweightValue;
                            sumOfP = sumOfP + pcalcuValue;
                        }
                    }
                }
                if (pCursor != null && Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
                return sumOfP;
              
            }
            else
            {
                string pOIDFiledName = refOperTable.OIDFieldName;
                // Per selected ID, the same steps run with the field indexes looked up again on
                // each pass.
                for (int i = 0; i < fidList.Count; i++)
                {
                    pQueryFilter.WhereClause = (string.IsNullOrEmpty(filter) ? "" : "(" + filter + ") AND ") + pOIDFiledName + " = " + fidList[i].ToString();
                    pQueryFilter.SubFields = calculieldName;
                    foreach (string weightfield in weightFieldLis) pQueryFilter.SubFields += "," + weightfield;
                    pCursor = refOperTable.Search(pQueryFilter, false);
                    List<int> weightfieldIndexList = new List<int>();
                    foreach (string weightfield in weightFieldLis) weightfieldIndexList.Add(refOperTable.Fields.FindField(weightfield));
                    int pCalculieldIndex = refOperTable.Fields.FindField(calculieldName);
                    while ((perRow = pCursor.NextRow()) != null)
                    {
                        double pweightValue = 0;
                        foreach (int weightFieldIndex in weightfieldIndexList)
                        {
                            object tem_value = "";
                            if (weightFieldIndex != -1) tem_value = perRow.get_Value(weightFieldIndex);
                            string pWeightStr = tem_value.ToString().Trim();
                            if (pWeightStr != string.Empty)
                            {
                                pweightValue += double.Parse(pWeightStr);
                            }
                        }
                        double pcalcuValue = 0;
                        if (pCalculieldIndex != -1)
                        {
                            string pCalcuValueStr = perRow.get_Value(pCalculieldIndex).ToString();
                            if (pCalcuValueStr != string.Empty)
                            {
                                pcalcuValue = double.Parse(pCalcuValueStr) * pweightValue;
                                sumOfP = sumOfP + pcalcuValue;
                            }
                        }
                    }
                    if (pCursor != null && Marshal.IsComObject(pCursor)) Marshal.ReleaseComObject(pCursor);
                }
                return sumOfP;
            }
      

        }
    }
}
