namespace RasterTransAddin.View
{
    /// <summary>
    /// 节点类型
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// Implicit values 0, 1, 2, so City is the default.
        /// </summary>
        City,
        Country,
        SamplePlot
    }
}
