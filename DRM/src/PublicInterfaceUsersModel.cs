/*
 * Holds one process-wide IUsers instance in a static field that any code can read or replace
 * through GlobalUsers; it stays null until something assigns it.
 */
using System.Data.OleDb;
using System.Xml.Serialization;
using EngineBase;


namespace DRM
{
    /// <summary>
    /// 公用接口类
    /// </summary>
    public class PublicInterfaceUsersModel
    {
        static IUsers _users = null;
        /// <summary>
        /// 全局数据接口
        /// </summary>
        public static IUsers GlobalUsers
        {
            get { return PublicInterfaceUsersModel._users; }
            set { PublicInterfaceUsersModel._users = value; }
        }
    }
}
