/*
 * Holds one indexed binding slot whose value and source are each kept both as a plain object and
 * as a tree view model, and reports changes to any of those four through a single event. Each
 * setter stores the new value only when it differs from the current one. It then raises
 * AttributeButtonBindingValueChanged with Parent as the sender and event args naming the changed
 * slot. Parent should therefore be set before the values if handlers rely on the sender.
 */
using System;
namespace EngineBase.Controls
{
    public class AttributeButtonBindingValueClass
    {
        private int _index;
        private Object _bingdingValue;

        private TreeViewHierarchyViewModel _bingdingValueTrv;

        private Object _bindingSource;

        private TreeViewHierarchyViewModelCollection _bindingSourceTrv;

        #region event 处理
        /// <summary>
        /// One event serves all four bound properties, and handlers tell them apart by the
        /// ChangeType string of the event args.
        /// </summary>
        public event AttributeButtonBindingValueChangedEvengtHangle AttributeButtonBindingValueChanged;
        private Object _parent;
        #endregion


        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }


        public Object BindingValue
        {
            get { return _bingdingValue; }
            set { 

                // Comparison is by reference on object, so a freshly boxed number equal to the
                // current one still counts as a change and fires the event.
                if(_bingdingValue!=value)
                {
                    _bingdingValue = value;
                    if(AttributeButtonBindingValueChanged!=null)
                    {
                        // The sender is Parent, not this instance. The instance itself travels as
                        // BindingClass in the args, and a null Parent gives a null sender.
                        AttributeButtonBindingValueChanged(Parent, new AttributeButtonBindingValueChangedEventArgs(this,"BindingValue"));
                    }
                }
            }
        }

        public TreeViewHierarchyViewModel BindingValueTrv
        {
            get { return _bingdingValueTrv; }
            set
            {

                if (_bingdingValueTrv != value)
                {
                    _bingdingValueTrv = value;
                    if (AttributeButtonBindingValueChanged != null)
                    {
                        // The change type reported here is the literal "BingdingValueTrv", which
                        // handlers matching on ChangeType must use exactly as written.
                        AttributeButtonBindingValueChanged(Parent, new AttributeButtonBindingValueChangedEventArgs(this, "BingdingValueTrv"));
                    }
                }
            }
        }

        public Object BindingSource
        {
            get { return _bindingSource; }
            set
            {

                if (_bindingSource != value)
                {
                    _bindingSource = value;
                    if (AttributeButtonBindingValueChanged != null)
                    {
                        AttributeButtonBindingValueChanged(Parent, new AttributeButtonBindingValueChangedEventArgs(this, "BindingSource"));
                    }
                }
            }
        }

        public TreeViewHierarchyViewModelCollection BindingSourceTrv
        {
            get { return _bindingSourceTrv; }
            set
            {

                if (_bindingSourceTrv != value)
                {
                    _bindingSourceTrv = value;
                    if (AttributeButtonBindingValueChanged != null)
                    {
                        AttributeButtonBindingValueChanged(Parent, new AttributeButtonBindingValueChangedEventArgs(this, "BindingSourceTrv"));
                    }
                }
            }
        }



        public Object Parent { get => _parent; set => _parent = value; }
    }


    #region 事件处理相关

    /// <summary>
    /// Pairs the changed binding object with the name of its changed property; both are fixed at
    /// construction and read-only.
    /// </summary>
    public class AttributeButtonBindingValueChangedEventArgs : EventArgs
    {
        AttributeButtonBindingValueClass _binding;
        string _changeTypeStr;
        public AttributeButtonBindingValueChangedEventArgs(AttributeButtonBindingValueClass bingdingValue, string changeType)
        {
            _binding = bingdingValue;
            _changeTypeStr = changeType;

        }

        public AttributeButtonBindingValueClass BindingClass
        {
            get { return _binding; }
        }

        public string ChangeType
        {
            get { return _changeTypeStr; }
        }
    }
    #endregion
}
