/*
 * View model for one row in a list of map types chosen for offline download. Each item holds a
 * reference to its parent collection. When its SetType changes to a type another item already
 * uses, the item removes itself from that collection. DeleteThis also removes the item, through
 * DeleteItemCommand. MapTypeConverter translates between GMapType values and the display names
 * from MapTypeHandle.GetEnumName, for a combo box binding.
 */
using RasterTransAddin.WebTileMap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Data;
using System.Globalization;

namespace RasterTransAddin.ViewModel
{
    public class OfflineMapDownViewModel : INotifyPropertyChanged
    {
        public OfflineMapDownViewModel(OffDownVMCollect parentList)
        {
            m_MapTypeDic = new Dictionary<string, GMapType>();

            m_parentList = parentList;
            m_type = GMapType.LabRelief;
            Type type = typeof(GMapType);
            string[] names = Enum.GetNames(type);

            // Every enum name whose display name is non-empty becomes a key. Dictionary.Add throws
            // if two values share a display name.
            foreach (var v in names)
            {
                GMapType e = (GMapType)Enum.Parse(type, v);

                string key = MapTypeHandle.GetEnumName(e);
                if (key != "")
                    m_MapTypeDic.Add(key, e);
            }

            //监听地图类型改变，相同类型不能重复出现
            PropertyChanged += (sd, eP) =>
                {
                    // The count includes this item itself, so more than one means a duplicate. For
                    // example, if the items hold Road, Sat and the newly changed Road, the count
                    // is 2 and this item is removed.
                    if (eP.PropertyName == "SetType")
                    {
                        int curCount = 0;
                        foreach (OfflineMapDownViewModel pIt in m_parentList)
                        {
                            if (SetType == pIt.SetType)
                                curCount++;
                        }

                        if (curCount > 1)
                        {
                            m_parentList.Remove(this);
                        }
                    }
                };
        }
        readonly Dictionary<string, GMapType> m_MapTypeDic;
        public Dictionary<string, GMapType> MapTypeDict
        {
            get
            {
                return m_MapTypeDic;
            }
        }

        public List<string> MapTypeOption
        {
            get
            {
                return MapTypeDict.Keys.ToList();
            }
        }

        GMapType m_type;
        public GMapType SetType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SetType"));
            }
        }

        OffDownVMCollect m_parentList;

        private void VMChanged(object sd, PropertyChangedEventArgs eP)
        {
            if (eP.PropertyName == "SetType")
            {
                int curCount = 0;
                foreach (OfflineMapDownViewModel pIt in m_parentList)
                {
                    if (SetType == pIt.SetType)
                        curCount++;
                }

                if (curCount > 1)
                {
                    m_parentList.Remove(this);
                }
            }
        }

        ICommand m_deleItemCmd = null;
        public ICommand DeleteThis
        {
            get
            {
                if (m_deleItemCmd == null)
                {
                    // Created lazily, once per item, and bound to this item and its parent list.
                    m_deleItemCmd = new DeleteItemCommand<OfflineMapDownViewModel>(this.m_parentList, this);
                }
                return m_deleItemCmd;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

    }

    /// <summary>
    /// An ObservableCollection, so self-removals and deletions notify bound list controls.
    /// </summary>
    public class OffDownVMCollect : System.Collections.ObjectModel.ObservableCollection<OfflineMapDownViewModel>
    {

    }

    //作为地图类型控件（combox）是的绑定值，需要对枚举类型进行转换
    public class MapTypeConverter : IValueConverter
    {
        readonly Type _mapType = typeof(GMapType);
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a GMapType, including null, shows as an empty string.
            if (value is GMapType)
            {
                GMapType type = (GMapType)value;
                string name = MapTypeHandle.GetEnumName(type);
                return name;
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Looks for the enum value whose display name equals value.ToString(). Null input, or
            // text that matches no name, gives Invaild.
            if (value == null)
                return GMapType.Invaild;
            string[] names = Enum.GetNames(_mapType);

            foreach (var v in names)
            {
                GMapType possibleValue = (GMapType)Enum.Parse(_mapType, v);

                string tempName = MapTypeHandle.GetEnumName(possibleValue);
                if (tempName == value.ToString())
                    return possibleValue;
            }
            return GMapType.Invaild;
        }
    }
}
