using System.Collections.Generic;

namespace StatisticsImpproveForm
{
    /// <summary>
    /// 合计行（列）的索引和参与合计的节点：hejiindex is the total's position, rowIndxLis the
    /// positions it adds up, nodescount how many nodes it covers.
    /// </summary>
    public class hejicolumnindexAndnodesCount
    {
        public int hejiindex;
        public int nodescount;
        public string textStr;
        public List<int> rowIndxLis;
    }
}
