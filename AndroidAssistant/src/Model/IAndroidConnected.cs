using System.Collections.Generic;

namespace AndroidAssistant.Model
{
    /// <summary>
    /// A view that follows the tablet's connection and serves the project folders found on it.
    /// </summary>
    public interface IAndroidConnected
    {
        /// <summary>
        /// 平板连接状态变化事件
        /// </summary>
        event AndroidConnectedHandler AndroidConnected;

        /// <summary>
        /// 更新平板连接状态
        /// </summary>
        void UpdateConnectedStatus(AndroidConnectedStatus status, bool refresh = false);

        /// <summary>
        /// 获取RMP文件所在目录地址
        /// </summary>
        List<string> GetAndroidRmpBaseDirectorys();

        /// <summary>
        /// 获取RMP文件目录地址
        /// </summary>
        List<string> GetAndroidRmpDirectorys();
    }
}
