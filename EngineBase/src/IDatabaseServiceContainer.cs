using System.Collections.Generic;
using EngineEntity;
using EngineBase;

namespace EngineBase
{
    /// <summary>
    /// 数据库连接容器
    /// </summary>
    public interface IDatabaseServiceContainer
    {
        /// <summary>
        /// 添加一个连接
        /// </summary>
        /// <param name="fullDbPath"></param>
        /// <param name="providName"></param>
        Database Add(string fullDbPath, string providName = "System.Data.SQLite");
        /// <summary>
        /// 移除一个连接
        /// </summary>
        /// <param name="deleteDbFullPath"></param>
        bool Remove(string deleteDbFullPath);
        /// <summary>
        /// 获取连接
        /// </summary>
        /// <param name="QueryDbFullPath"></param>
        /// <returns></returns>
        Database GetDatabaseByConnectString(string QueryDbFullPath);
        /// <summary>
        /// 数据库集合
        /// </summary>
        List<Database> DbCollection { get; }
    }
}
