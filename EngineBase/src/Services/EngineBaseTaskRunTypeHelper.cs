/*
 * Shows a modal window where the user picks how a task runs (main thread, another thread, another
 * process, or chosen automatically) and hands the choice back through static members.
 * EngineBaseTaskRunTypeHelper wraps one shared EngineBaseTaskRunTypeSelectControl. Whichever of
 * its static members is used first creates the control and subscribes to its PropertyChanged
 * event. ShowSelectWindow loads the task name, the allowed combination and a default mode into the
 * control, puts it in a new FloatWindow and returns that window's ShowDialog result. The control's
 * buttons raise PropertyChanged with their caption, which the helper turns into a true or false
 * DialogResult. The chosen mode is kept in static state and read back through RunType after the
 * dialog returns, and a flag lets callers skip the window altogether.
 */
using System.Collections.Generic;
using EngineBase.Controls;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace EngineBase.Services
{
    public class EngineBaseTaskRunTypeHelper
    {
        /// <summary>
        /// The window currently shown by ShowSelectWindow. It is set to null once a button has
        /// given it a result, so later clicks on the shared control do not reach a window that
        /// already has one.
        /// </summary>
        private static FloatWindow _instance = null;
        /// <summary>
        /// Returns false at once, without opening any window, when IsJustDisplayThisTime is true.
        /// Otherwise it returns the ShowDialog result, which the handler below sets to true for the
        /// "确定" button and false for "取消". Callers read the selected mode afterwards from RunType.
        /// </summary>
        public static bool? ShowSelectWindow(string taskName, EngineBaseTaskRunTypesCombination combinationType, TaskItemRunTypeEnum? defaultRunTyle)
        {
            if (IsJustDisplayThisTime)
            {
                return false;
            }
            else
            {
                _instance = new FloatWindow()
                {
                    Width = 350,
                    Height = 400,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    ResizeMode = ResizeMode.CanMinimize,
                    Topmost = true,
                    Title = "任务模式选择",
                };
                // Creates the shared control on first use and attaches Instance_PropertyChanged at
                // that moment, so the handler is attached once per control this class creates. The
                // same guard is repeated in every property below.
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                TaskName = taskName;
                // RunTypesCombination must be set before RunType. Setting the combination rebuilds
                // the combo box list, and the RunType setter searches that list for the matching
                // entry. For example, combination JustAnotherProcess followed by RunType
                // AnotherProcess selects index 1.
                RunTypesCombination = combinationType;
                RunType = defaultRunTyle;
                // A WPF element can have only one logical parent. The shared control is therefore
                // removed from the ContentControl that last held it before it becomes this
                // window's content.
                var oldOwner = EngineBaseTaskRunTypeSelectControl.Instance.Parent as ContentControl;
                if (oldOwner != null)
                    oldOwner.Content = null;
                _instance.Content = EngineBaseTaskRunTypeSelectControl.Instance;
                return _instance.ShowDialog();
            }
        }
        /// <summary>
        /// When true, ShowSelectWindow does not open the window. The value lives in the control's
        /// static flag, which the checkbox inside the window also sets.
        /// </summary>
        public static bool IsJustDisplayThisTime
        {
            get
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                // Reads the static flag through the control, so the value is shared by every
                // window that ever shows the control.
                return EngineBaseTaskRunTypeSelectControl.Instance.IsJustDisplayThisTime;
            }
            set
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                EngineBaseTaskRunTypeSelectControl.Instance.IsJustDisplayThisTime = value;
            }
        }
        /// <summary>
        /// The task name shown in the window, stored only in the control's text block.
        /// </summary>
        public static string TaskName
        {
            get
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                return EngineBaseTaskRunTypeSelectControl.Instance.TaskName;
            }
            set
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                EngineBaseTaskRunTypeSelectControl.Instance.TaskName = value;
            }
        }
        /// <summary>
        /// Assigning this rebuilds the combo box entries on the control.
        /// </summary>
        public static EngineBaseTaskRunTypesCombination RunTypesCombination
        {
            get
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                return EngineBaseTaskRunTypeSelectControl.Instance.RunTypesCombination;
            }
            set
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                EngineBaseTaskRunTypeSelectControl.Instance.RunTypesCombination = value;
            }
        }
        /// <summary>
        /// Assigning null selects the automatic entry. Reading it returns the concrete mode
        /// described at the control's RunType getter.
        /// </summary>
        public static TaskItemRunTypeEnum? RunType
        {
            get
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                return EngineBaseTaskRunTypeSelectControl.Instance.RunType;
            }
            set
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                EngineBaseTaskRunTypeSelectControl.Instance.RunType = value;
            }
        }
        /// <summary>
        /// Write-only pass-through that shows or hides the checkbox on the shared control.
        /// </summary>
        public static Visibility ControlCheckBoxVisibility
        {
            set
            {
                if (EngineBaseTaskRunTypeSelectControl.Instance == null)
                {
                    EngineBaseTaskRunTypeSelectControl.CreateInstance();
                    EngineBaseTaskRunTypeSelectControl.Instance.PropertyChanged +=
                        Instance_PropertyChanged;
                }
                EngineBaseTaskRunTypeSelectControl.Instance.ControlCheckBoxVisibility = value;
            }
        }
        /// <summary>
        /// Button captions arrive here as property names. A result is set only while a window is
        /// shown and has no result yet, so a repeated click, or a click after the result is set,
        /// changes nothing.
        /// </summary>
        private static void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "确定":
                    if (_instance != null && _instance.DialogResult == null)
                    {
                        // A non-null DialogResult is what the checks above test, and clearing
                        // _instance stops later events from touching this window.
                        _instance.DialogResult = true;
                        _instance = null;
                    }
                    break;
                case "取消":
                    if (_instance != null && _instance.DialogResult == null)
                    {
                        _instance.DialogResult = false;
                        _instance = null;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// EngineBaseTaskRunTypeSelectControl.xaml 的交互逻辑
    /// </summary>
    public partial class EngineBaseTaskRunTypeSelectControl : UserControlEx,
        System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Decides which entries _runTypesList holds; only assigned through RunTypesCombination.
        /// </summary>
        private EngineBaseTaskRunTypesCombination _RunTypesCombination;
        /// <summary>
        /// Static, so the flag outlives any single window. It is read through IsJustDisplayThisTime
        /// and written by that setter, the checkbox click and ControlCheckBoxVisibility.
        /// </summary>
        private static bool _isNextTimeDonotDisplay = false;
        private static bool _temisNextTimeDonotDisplay = false;
        private static EngineBaseTaskRunTypeSelectControl _instance = null;
        /// <summary>
        /// 是否下次不显示本窗口
        /// </summary>
        public bool IsJustDisplayThisTime
        {
            get { return _isNextTimeDonotDisplay; }
            // Setting the flag also sets the checkbox, so the window opens showing the current
            // state.
            set
            {
                _isNextTimeDonotDisplay = value;
                _temisNextTimeDonotDisplay = value;
                chbDonotDisplayNextTime.IsChecked = value;
            }
        }
        /// <summary>
        /// 任务名称
        /// </summary>
        public string TaskName
        {
            get
            {
                return txbTaskName.Text;
            }
            set
            {
                // No separate field; the text block is the only storage for the name.
                txbTaskName.Text = value;
            }
        }
        public EngineBaseTaskRunTypesCombination RunTypesCombination
        {
            get
            {
                return _RunTypesCombination;
            }
            // Every assignment rebuilds the list and resets the combo box source, even when the
            // value has not changed.
            set
            {
                _RunTypesCombination = value;
                OnRunTypesCombinationChanged();
            }
        }
        /// <summary>
        /// 当前选择的任务运行模式
        /// </summary>
        public TaskItemRunTypeEnum? RunType
        {
            // Returns the concrete mode of the selected entry. When nothing is selected, the
            // selection is not a run-type entry, or the automatic entry is selected, it returns
            // the static _defaultRuntype instead. Example: the user picks 多进程操作 and then switches
            // back to the automatic entry. SelectionChanged already stored AnotherProcess, so the
            // getter still returns AnotherProcess.
            get
            {
                TaskItemRunTypeEnum? retRunType;
                retRunType = null;
                if (cmbTypes.SelectedItem != null)
                {
                    var item = cmbTypes.SelectedItem as EngineBaseTaskRunTypeClss;
                    if (item == null)
                        retRunType = null;
                    else if (item.AutoSelectRunType)
                        retRunType = null;
                    else
                        retRunType = item.EngineBaseTaskRunType;
                }
                if (retRunType == null)
                {
                    return _defaultRuntype;
                }
                else
                {
                    return retRunType;
                }

            }
            set
            {
                // Null selects index 0, which OnRunTypesCombinationChanged always fills with the
                // automatic entry. _defaultRuntype is left unchanged.
                if (value == null)
                {
                    cmbTypes.SelectedIndex = 0;
                }
                else
                {
                    // Stored even when no entry matches, so the getter returns it whenever no
                    // concrete entry is selected. Example: MainThread with combination
                    // JustAnotherProcess matches nothing, yet the getter yields MainThread while
                    // the automatic entry is selected.
                    _defaultRuntype = (TaskItemRunTypeEnum)value;
                    for (int i = 0; i < _runTypesList.Count; i++)
                    {
                        EngineBaseTaskRunTypeClss item = _runTypesList[i];
                        if (item.EngineBaseTaskRunType == value)
                        {
                            // The index in _runTypesList is used directly as the combo box index
                            // because that list is the combo box's ItemsSource. The selection
                            // changes only if the combo box already holds that many items.
                            if (cmbTypes.Items.Count > i)
                                cmbTypes.SelectedIndex = i;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 设置是否显示选择"下次不显示本窗口"的选项
        /// </summary>
        public Visibility ControlCheckBoxVisibility
        {
            // Hiding the checkbox clears the flag, so the next ShowSelectWindow opens the window.
            // Making the checkbox visible leaves the flag at its current value.
            set
            {
                chbDonotDisplayNextTime.Visibility = value;
                _temisNextTimeDonotDisplay = _isNextTimeDonotDisplay;
                if (value != Visibility.Visible)
                    _isNextTimeDonotDisplay = false;
                else
                    _isNextTimeDonotDisplay = _temisNextTimeDonotDisplay;
            }
        }
        #region INotifyPropertyChanged 成员
        /// <summary>
        /// Raised by Button_Click with the clicked button's caption as the property name, not with
        /// the name of a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// 此对象
        /// </summary>
        public static EngineBaseTaskRunTypeSelectControl Instance
        {
            // Null until CreateInstance is first called.
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// 创建EngineBaseTaskRunTypeSelectControl类的一个实例
        /// </summary>
        /// <returns></returns>
        public static EngineBaseTaskRunTypeSelectControl CreateInstance()
        {
            // Creates the control only on the first call; every later call returns the same
            // object.
            if (_instance == null)
                _instance = new EngineBaseTaskRunTypeSelectControl();
            return _instance;
        }

        /// <summary>
        /// Static and shared. It holds the last concrete mode given to the RunType setter or picked
        /// in the combo box, and starts as AnotherThrend.
        /// </summary>
        private static TaskItemRunTypeEnum _defaultRuntype = TaskItemRunTypeEnum.AnotherThrend;

        /// <summary>
        /// Items source for cmbTypes. It is empty until RunTypesCombination is first assigned, and
        /// index 0 is the automatic entry after every rebuild.
        /// </summary>
        private List<EngineBaseTaskRunTypeClss> _runTypesList = new List<EngineBaseTaskRunTypeClss>();
        public EngineBaseTaskRunTypeSelectControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts from [auto, MainThread, AnotherThrend, AnotherProcess] and removes entries by
        /// index, and each removal shifts the later entries down. Example for JustAnotherThread:
        /// RemoveAt(1) drops MainThread, giving [auto, AnotherThrend, AnotherProcess]. RemoveAt(2)
        /// then drops AnotherProcess, leaving [auto, AnotherThrend]. All and any other value keep
        /// all four entries.
        /// </summary>
        private void OnRunTypesCombinationChanged()
        {
            _runTypesList.Clear();
            _runTypesList.Add(new EngineBaseTaskRunTypeClss());
            _runTypesList.Add(new EngineBaseTaskRunTypeClss(TaskItemRunTypeEnum.MainThread));
            _runTypesList.Add(new EngineBaseTaskRunTypeClss(TaskItemRunTypeEnum.AnotherThrend));
            _runTypesList.Add(new EngineBaseTaskRunTypeClss(TaskItemRunTypeEnum.AnotherProcess));
            switch (RunTypesCombination)
            {
                case EngineBaseTaskRunTypesCombination.All:
                    break;
                case EngineBaseTaskRunTypesCombination.AnotherThreadAnotherProcess:
                    _runTypesList.RemoveAt(1);
                    break;
                case EngineBaseTaskRunTypesCombination.JustAnotherProcess:
                    _runTypesList.RemoveAt(1);
                    _runTypesList.RemoveAt(1);
                    break;
                case EngineBaseTaskRunTypesCombination.JustAnotherThread:
                    _runTypesList.RemoveAt(1);
                    _runTypesList.RemoveAt(2);
                    break;
                case EngineBaseTaskRunTypesCombination.JustMainThread:
                    _runTypesList.RemoveAt(2);
                    _runTypesList.RemoveAt(2);
                    break;
                case EngineBaseTaskRunTypesCombination.MainThreadAnotherProcess:
                    _runTypesList.RemoveAt(2);
                    break;
                case EngineBaseTaskRunTypesCombination.MainThreadAnotherThread:
                    _runTypesList.RemoveAt(3);
                    break;
                default:
                    break;
            }
            // The same list object is assigned again on every rebuild, so Refresh is called to
            // make the view pick up the changed contents.
            cmbTypes.ItemsSource = _runTypesList;
            cmbTypes.Items.Refresh();
        }

        private void cmbTypes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is cleared, and then the detail text and
            // default stay as they were.
            if (e.AddedItems.Count > 0)
            {
                var item = cmbTypes.SelectedItem as EngineBaseTaskRunTypeClss;
                txbDetail.Text = item.RunTypeDetail;
                // A concrete pick is stored in the static default. The RunType getter then returns
                // it, including after the automatic entry is chosen again.
                if (!item.AutoSelectRunType)
                    _defaultRuntype = item.EngineBaseTaskRunType;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The caption becomes the event's property name. The helper's handler compares it with
            // "确定" and "取消" to decide the dialog result.
            var selectedControl = sender as Button;
            if (selectedControl != null)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(selectedControl.Content.ToString()));
            }
        }

        private void chbDonotDisplayNextTime_Click(object sender, RoutedEventArgs e)
        {
            // Updates both fields directly instead of using the IsJustDisplayThisTime setter,
            // because the checkbox already shows the value.
            _isNextTimeDonotDisplay = chbDonotDisplayNextTime.IsChecked.Value;
            _temisNextTimeDonotDisplay = chbDonotDisplayNextTime.IsChecked.Value;
        }
    }
    /// <summary>
    /// One combo box entry: the parameterless constructor makes the automatic entry, and the other
    /// constructor makes an entry for a concrete mode.
    /// </summary>
    internal class EngineBaseTaskRunTypeClss
    {
        private bool _autoSelectRunType = false;
        /// <summary>
        /// 是否由任务自动选择
        /// </summary>
        public bool AutoSelectRunType
        {
            get
            {
                return _autoSelectRunType;
            }
        }
        /// <summary>
        /// 任务执行模式
        /// </summary>
        public TaskItemRunTypeEnum EngineBaseTaskRunType
        {
            get;
            set;
        }
        /// <summary>
        /// 任务执行模式的详细信息
        /// </summary>
        public string RunTypeDetail
        {
            // Text that SelectionChanged shows in txbDetail. The automatic entry, and any mode not
            // listed in the switch, get the automatic text.
            get
            {
                string strReturn = "在当前任务运行模式下，会根据任务自动选择模式.";
                if (!AutoSelectRunType)
                {
                    switch (EngineBaseTaskRunType)
                    {
                        case TaskItemRunTypeEnum.AnotherProcess:
                            strReturn = "在当前任务运行模式下，如果任务支持跨进程操作，则优先选择多进程模式，且在执行任务过程不能再进行其他任务.";
                            break;
                        case TaskItemRunTypeEnum.AnotherThrend:
                            strReturn = "在当前任务运行模式下，如果任务支持跨线程操作，则优先选择多线程模式，且在执行任务过程不能再进行其他任务.";
                            break;
                        case TaskItemRunTypeEnum.MainThread:
                            strReturn = "在当前任务运行模式下，任务会在主线程中执行，执行效率相对要高，但在执行任务过程不能再进行其他任务.";
                            break;
                        default:
                            break;
                    }
                }
                return strReturn;
            }
        }
        /// <summary>
        /// Caption for the entry. It uses the same fallback as RunTypeDetail, so the automatic
        /// entry and unlisted modes read 根据任务自动选择.
        /// </summary>
        public override string ToString()
        {
            string str = "根据任务自动选择";
            if (!AutoSelectRunType)
            {
                switch (EngineBaseTaskRunType)
                {
                    case TaskItemRunTypeEnum.AnotherProcess:
                        str = "多进程操作";
                        break;
                    case TaskItemRunTypeEnum.AnotherThrend:
                        str = "多线程操作";
                        break;
                    case TaskItemRunTypeEnum.MainThread:
                        str = "主线程操作";
                        break;
                    default:
                        break;
                }
            }
            return str;
        }
        public EngineBaseTaskRunTypeClss()
        {
            _autoSelectRunType = true;
        }
        /// <summary>
        /// this() first marks the entry as automatic, and the assignment below then turns that off.
        /// </summary>
        public EngineBaseTaskRunTypeClss(TaskItemRunTypeEnum runType)
            : this()
        {
            EngineBaseTaskRunType = runType;
            _autoSelectRunType = false;
        }
    }
}
