/*
 * Shows a small fixed dialog with a progress bar that moves one unit per step. The show, step and
 * end calls share the form, the bar and an end flag. Once the monitor has ended, the window is no
 * longer shown.
 */
using System.Windows.Forms;

namespace FoundationControlsClsLib
{
    /// <summary>
    /// 进度条窗体控制：ShowProgressFrm shows a modal progress window over the parent form; work
    /// queued on the parent's thread runs while it is shown, moves it with UpdatePerStepProgress
    /// and closes it with EndMoniter.
    /// </summary>
    public class ProgressControlClass
    {
        private Form m_ParentFrm;
        private Form m_ProgressFrm;
        private ProgressBar m_ProgressBar;
        /// <summary>
        /// Set by EndMoniter. It stops ShowProgressFrm from opening a window after the work has
        /// already finished, which nothing would then close.
        /// </summary>
        private bool m_Ended;

        public ProgressControlClass(Form parentFrm)
        {
            m_ParentFrm = parentFrm;
            m_ProgressFrm = new Form();
            m_ProgressFrm.Text = "正在处理，请稍候...";
            m_ProgressFrm.FormBorderStyle = FormBorderStyle.FixedDialog;
            m_ProgressFrm.StartPosition = FormStartPosition.CenterParent;
            m_ProgressFrm.ControlBox = false;
            m_ProgressFrm.ShowInTaskbar = false;
            m_ProgressFrm.ClientSize = new System.Drawing.Size(320, 40);
            m_ProgressBar = new ProgressBar();
            m_ProgressBar.Dock = DockStyle.Fill;
            m_ProgressBar.Step = 1;
            m_ProgressFrm.Controls.Add(m_ProgressBar);
        }

        public int ProgressMax
        {
            get { return m_ProgressBar.Maximum; }
            // Step is 1, so with Maximum 8 the bar is full after 8 calls to UpdatePerStepProgress.
            set { m_ProgressBar.Maximum = value; }
        }

        public void ShowProgressFrm()
        {
            // ShowDialog blocks and pumps messages, so work queued on the parent's thread runs
            // inside this call until EndMoniter closes the window.
            if (!m_Ended) m_ProgressFrm.ShowDialog(m_ParentFrm);
        }

        public void UpdatePerStepProgress()
        {
            m_ProgressBar.PerformStep();
            // DoEvents lets the bar repaint while the work holds the UI thread.
            Application.DoEvents();
        }

        public void EndMoniter()
        {
            m_Ended = true;
            if (m_ProgressFrm.Visible) m_ProgressFrm.Close();
        }
    }
}
