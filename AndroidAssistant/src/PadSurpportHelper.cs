/*
 * Keeps the list of supported tablet models used to recognise an MTP device.
 * StartMonitorCommand.IsLink passes each Plug and Play device description to IsSurpportPad, and a
 * match counts as a connected tablet. The list is loaded from an XML file in the configuration
 * directory when the shared Helper instance is first built, and falls back to four built-in names
 * when the file is missing or empty. It can be edited through AddPad or Pads and is written back
 * only when Save is called.
 */
using EngineBase;
using EngineBase.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace AndroidAssistant
{
    public class PadSurpportHelper
    {
        static PadSurpportHelper _helper = null;
        public static PadSurpportHelper Helper
        {
            get { 
                if(_helper==null)
                {
                    _helper = new PadSurpportHelper();
                }
                return _helper;
            }
        }

        List<PadInfo> _pads = new List<PadInfo>();
        public PadSurpportHelper()
        {         
            if (File.Exists(_savePath))
            {
                _pads = XmlHelper.XmlDeserializeFromFile<List<PadInfo>>(_savePath, Encoding.UTF8);
            }
            if (_pads == null)
                _pads = new List<PadInfo>();
            // The built-in names are only added in memory; they reach the file only if Save is
            // later called.
            if (_pads == null || _pads.Count==0)
              _pads.AddRange(new PadSurpportHelper.PadInfo[] { 
                            new PadSurpportHelper.PadInfo() { Name = "UG903" }, 
                            new PadSurpportHelper.PadInfo() { Name = "UG903S" },
                            new PadSurpportHelper.PadInfo() { Name = "SM-T700" },
                            new PadSurpportHelper.PadInfo() { Name = "HUAWEI M2-A01L" }
              });
            
         
        }

        /// <summary>
        /// 检查是否为支持的板子
        /// </summary>
        /// <param name="padName"></param>
        /// <returns></returns>
        public bool IsSurpportPad(string padName)
        {
            foreach (var pad in _pads)
            {
                // Both names are upper-cased, so the match ignores case. padName must not be null.
                if (padName.ToUpper() == pad.Name.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 添加一个pad
        /// </summary>
        /// <param name="pad"></param>
        public void AddPad(PadSurpportHelper.PadInfo pad)
        {
            // Names match ignoring case, so adding "ug903" replaces the existing "UG903" entry at
            // its position instead of adding a second one. pad.Name and every stored Name must be
            // non-null.
            PadInfo find = null;
            foreach(var p in _pads)
            {
                if (pad.Name.ToUpper() == p.Name.ToUpper())
                {
                    find = p;
                    break;
                }
            }
            if (find == null)
            {
                _pads.Add(pad);
            }
            else
                _pads[_pads.IndexOf(find)] = pad;

        }

        public List<PadInfo> Pads
        {
            get { 
            
                return _pads;
            
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this path is ready when the
        /// constructor checks for the file.
        /// </summary>
        string _savePath = Path.Combine(ConfigService.ConfigureDirectory, "SupportDevicesInfo.xml");
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Any write error is swallowed, so a failed save is not reported to the caller.
            try
            {
                XmlHelper.XmlSerializeToFile(Pads, _savePath, Encoding.UTF8);
            }
            catch
            { 
            }
        }

        [Serializable]
        public class PadInfo:NotifyPropertyChanged 
        {
            [XmlAttribute]
            public string Name { get; set; }

            [XmlAttribute]
            public string Description { get; set; }


            protected bool _isSelected = false;
            [XmlIgnore]
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }
    }
}
