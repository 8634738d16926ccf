/*
 * Backs a dialog that lists repeated project records. The view binds to MergeProSrcColl, and two
 * commands forward to callbacks the owner sets: MarkSureAction for confirm and ColseAction for
 * close. The confirm command is enabled only while at least one item in the list is checked.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Input;
using EngineBase.ViewModel;
using EngineEntity;
using ICSharpCode.Widgets;

namespace RasterTransAddin.ViewModel
{
    public class RepeatViewModel : ViewModelBase
    {
        public bool istrueDialog = false;
        #region  功能属性

        /// <summary>
        /// If either callback is left null, the matching command does nothing.
        /// </summary>
        public Action ColseAction { get; set; }

        public Action MarkSureAction { get; set; }

        #endregion 
        #region  数据源
        //工程字段
        MergeProPepeatModelCollection m_srcColl = new MergeProPepeatModelCollection();
        public MergeProPepeatModelCollection MergeProSrcColl
        {
            get
            {
                return m_srcColl;
            }
            set
            {
                // The enable test reads this property each time, so after a replacement it checks
                // the new list.
                m_srcColl = value;
                RaisePropertyChanged("MergeProSrcColl");
            }
        }
        #endregion

        #region ViewCmd
        private ICommand m_addProSrc;
        public ICommand MakeSureProSrcCmd
        {
            get
            {
                if (m_addProSrc == null)
                {
                    // The enable test scans the whole list each time it is queried, and an empty
                    // list keeps the command disabled.
                    m_addProSrc = new RelayCommand(AddProjectSource, () => { return MergeProSrcColl.Where(A => A.IsChecked == true).Count() > 0; });
                }
                return m_addProSrc;
            }
        }
        public void AddProjectSource()
        {
            if (MarkSureAction != null)
                MarkSureAction();

        }
        //-------------------------退出----------------------------
        private ICommand m_close;
        public ICommand CloseCmd
        {
            get
            {
                if (m_close == null)
                {
                    m_close = new RelayCommand(CloseMethod, () => { return true; });
                }
                return m_close;
            }
        }
        public void CloseMethod()
        {
            if (ColseAction != null)
                ColseAction();
        }

        #endregion
    }
}
