using System.Windows.Input;

namespace RasterTransAddin.Model
{
    /// <summary>
    /// 可保存文件接口
    /// </summary>
    public interface ICanSave
    {

        /// <summary>
        /// 保存命令
        /// </summary>
        ICommand SaveCmd { get; set; }

    }
}
