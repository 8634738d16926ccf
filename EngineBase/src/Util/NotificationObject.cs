namespace EngineBase.Util
{
    /// <summary>
    /// 视图模型基类：属性改变通知（RaisePropertyChanged）
    /// </summary>
    public class NotificationObject : EngineBase.Services.NotifyPropertyChanged
    {
    }
}
