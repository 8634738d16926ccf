using System;
using System.Threading;

namespace EngineBase.GUI
{
    /// <summary>
    /// State a progress display shows: a normal run, or one that met warnings or errors.
    /// </summary>
    public enum OperationStatus
    {
        Normal,
        Warning,
        Error
    }

    /// <summary>
    /// Reports the progress of one task and of its sub-tasks.
    /// </summary>
    public interface IProgressMonitor : IDisposable
    {
        string TaskName { get; set; }

        bool ShowingDialog { get; set; }

        OperationStatus Status { get; set; }

        CancellationToken CancellationToken { get; }

        double Progress { get; set; }

        IProgressMonitor CreateSubTask(double workAmount);
    }

    public interface IDomProgressMonitor
    {
        bool ShowingDialog { get; set; }
    }

    /// <summary>
    /// An image from the resource service, in the forms the windows and status bar take.
    /// </summary>
    public interface IImage
    {
        System.Drawing.Bitmap Bitmap { get; }

        System.Drawing.Icon Icon { get; }

        System.Windows.Media.ImageSource ImageSource { get; }
    }
}
