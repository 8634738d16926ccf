/*
 * Carries a task's name, its progress step and whether the workbench status bar should show it.
 * All three are set once through the constructor.
 */
using System;
using System.ComponentModel;

using System.Windows;


namespace EngineBase.Services
{
    /// <summary>
    /// Description:进度事件
    /// </summary>
    public class ProcessStepChangedEvenArgs : EventArgs
    {
        private string _proName;
        private int _proStep;
        private bool _isStatusBarVisiable = false;
        //
        // 摘要:
        //     工作空间状态栏进度条是否显示
        public bool IsStatusBarVisiable { get { return this._isStatusBarVisiable; } }

        public string ProcessName { get { return this._proName; } }
        public int ProcessStep { get { return this._proStep; } }

        /// <param name="isStatusBarVisiable">区分是不是最后一个线程</param>
        public ProcessStepChangedEvenArgs( string proName, int proStep, bool isStatusBarVisiable )
        {
            _proName = proName;
            _proStep = proStep;
            this._isStatusBarVisiable = isStatusBarVisiable;
        }

        /// <summary>
        /// Leaves the name null, the step at 0 and the status-bar flag false. StepChanged treats
        /// step 0 as progress, and StepChanged2 shows it in Start mode.
        /// </summary>
        public ProcessStepChangedEvenArgs()
        {

        }
    }
}
