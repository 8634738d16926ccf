using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EngineBase.GUI
{
    #region 向UI界面发送一个委托
    /// <summary>
    /// 异步
    /// </summary>
    public delegate void LoadingCallback();
    #endregion
}
