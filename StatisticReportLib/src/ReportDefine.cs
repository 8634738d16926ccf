/*
 * Defines the report layout types and the quantity a quality-check report counts. All values are
 * explicit, and the layout numbering has gaps, so values are not contiguous.
 */
namespace StatisticReportLib
{
    public enum RTableRowHeadType
    {
        NotSet = 0,//未设置

        SourceReTable1 = 1,
        SourceReTable2 = 2,
        SourceReTable3 = 3,
        SourceReTable4 = 4,
        SourceReTable5 = 5,
        SourceReTable6 = 6,
        SourceReTable7 = 7,
        SourceReTable11 = 11,
        SourceReTable12 = 12,//公益林监测报表
        SourceReTable14 = 14,//公益林监测报表
        SourceReTable18 = 18,//公益林监测报表
        SourceReTable19 = 19,//公益林监测报表

        GongYiReTable1 = 20,//根据报表设置界面动态定义行记录而动态创建
        GongYiReTable21 = 21,
        GongYiReTable22 = 22,
        GongYiReTable3 = 23,
        GongYiReTable4 = 24,
        GongYiReTable5 = 25,//根据省林业局提供的表格 生态公益林森林树冠脱叶、树叶褪色面积统计表 定义
        ZlhcReTable2 = 30,//质量核查报表中质量检查设站记录表
        ZlhcReTable3 = 31,
        ZlhcReTable4 = 32,
        ZlhcReTable5 = 33,//质量核查报表
        ZlhcReTable6 = 34,//质量核查分专业统计表
        ZlhcReTable7 = 35,//质量核查分专业统计表
        ZlhcReTable8 = 36,//针对有两个索引列的质量核查报表

    }

    /// <summary>
    /// No member is zero, so a default ZLHC_Report_Type equals 0, which names no member.
    /// </summary>
    public enum ZLHC_Report_Type
    {
        Scorce = 1,//得分
        Area = 2,//面积
        CheckRecords = 3,//数目
    }

}
