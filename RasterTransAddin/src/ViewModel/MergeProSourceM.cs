/*
 * Models a list of project folders. Each MergeProSourceM keeps its folder path, a shortened
 * display name, and a delete command tied to the collection that holds it. Because
 * DeleteItemCommand removes its item from that collection when executed, an item must be built
 * with the same collection it is added to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.Widgets;
using EngineEntity;
using RasterTransAddin.Model;

namespace RasterTransAddin.ViewModel
{
    public class MergeProSourceM: NotifyPropertyChanged
    {
        /// <summary>
        /// Longest tail of the path that DirName shows before cutting it.
        /// </summary>
        private int m_maxDirNum = 15;
        private MergeProSourceCollect m_mergSrcColl;
        private string m_projectDirStr;
        private ICommand m_deleItemCmd;
        public MergeProSourceM(MergeProSourceCollect srcColl, string proDirStr)
        {
            m_mergSrcColl = srcColl;
            m_projectDirStr = proDirStr;
        }
        public string ProjectDir
        {
            get { return m_projectDirStr; }
            set
            {
                m_projectDirStr = value;
                OnPropertyChanged("ProjectDir");
                // DirName is computed from ProjectDir, so its change is announced here as well.
                OnPropertyChanged("DirName");
            }
        }

        public string DirName
        {
            get
            {
                int iCount = m_projectDirStr.Length;
                // Keeps the last 15 characters after "...", so a 20-character path yields "..."
                // plus characters 5 through 19. A null ProjectDir throws at Length.
                return iCount > m_maxDirNum ? "..." + m_projectDirStr.Substring(iCount - m_maxDirNum, m_maxDirNum) : m_projectDirStr;
            }
        }
        private string ds;
        /// <summary>
        /// Plain storage that raises no change event.
        /// </summary>
        public string SourceDir { get => ds; set => ds = value; }

        public ICommand DeleteThis
        {
            get
            {
                if (m_deleItemCmd == null)
                {
                    // The command is created on the first read and reused after that.
                    m_deleItemCmd = new DeleteItemCommand<MergeProSourceM>(m_mergSrcColl, this);
                }
                return m_deleItemCmd;
            }
        }

    }

    public class MergeProSourceCollect : ObservableCollection<MergeProSourceM>
    {
    }

    public class DeleteItemCommand<T> : ICommand
    {
        private ObservableCollection<T> m_parentLis;
        private T m_deleteItem;
        public DeleteItemCommand(ObservableCollection<T> parent, T item)
        {
            m_parentLis = parent;
            m_deleteItem = item;
        }
        public bool CanExecute(object parameter)
        {
            // The command is always allowed, and CanExecuteChanged is never raised in the shown
            // code.
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter)
        {
            m_parentLis.Remove(m_deleteItem);
        }
    }
}
