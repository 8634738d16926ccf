namespace EngineBase.ViewModel
{
    /// <summary>
    /// 视图模型基类：属性改变通知（RaisePropertyChanged）
    /// </summary>
    public class ViewModelBase : EngineBase.Services.NotifyPropertyChanged
    {
    }
}
