/*
 * Models a list of update records, each with attributes and a list of content entries, and keeps
 * it as UTF-8 XML at data\Update.log under the application base directory. A lazily created shared
 * helper reads the file in its constructor and renumbers the content entries. It merges added
 * records by Id and date, and writes back only when SaveLogs is called.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using ICSharpCode.Core;

namespace EngineBase.Logging
{
    [Serializable]
    public class UpdateContent
    {
        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlText]
        public string Description { get; set; }
    }

    [Serializable]
    public class UpdateContents : ObservableCollection<UpdateContent>
    {
        /// <summary>
        /// Renumbers entries by position starting at 1, so three entries get Ids 1, 2 and 3
        /// whatever was stored.
        /// </summary>
        public void UpdateId()
        {
            for(int i=0;i<Count;i++)
            {
                this[i].Id = i + 1;
            }
        }
    }

    [Serializable]
    public class UpdateLog
    {
        public UpdateLog()
        {
            // Defaults to today's long date string in the current culture, and that text is what
            // record matching compares.
            UpdateDate = System.DateTime.Now.ToLongDateString();
        }

        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public string UpdateDate { get; set; }
        [XmlAttribute]
        public string SubmitPeople {get ;set ;}
        [XmlAttribute]
        public string TestPeople { get; set; }

        /// <summary>
        /// Contents has only a getter, so XmlSerializer fills this existing collection when
        /// reading; it must be created here.
        /// </summary>
        private UpdateContents _contents = new UpdateContents();

        [XmlArray]
        [XmlArrayItem(typeof(UpdateContent))]
        public UpdateContents Contents
        {
            get { return _contents; }
        }
    }


    [Serializable]
    public class UpdateLogs : ObservableCollection<UpdateLog>
    {
        /// <summary>
        /// Renumbers only each record's content entries; the records' own Ids stay as loaded.
        /// </summary>
        public void UpdateId()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Contents.UpdateId();
            }
        }

        /// <summary>
        /// A record matches on both Id and UpdateDate. index stays -1 when none does, otherwise it
        /// holds the first match's position.
        /// </summary>
        public bool ContainLog(UpdateLog log,out int index)
        {
            index = -1;
            for (int i = 0; i < Count; i++)
            {
                var item = this[i];
                if (log.Id == item.Id && log.UpdateDate == item.UpdateDate)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        public bool ContainLog(int id, string date)
        {
            foreach (var item in this)
            {
                if (item.Id == id && item.UpdateDate == date)
                    return true;
            }
            return false;
        }
    }

    public class UpdateLogHelper
    {
        public static UpdateLogHelper Helper
        {
            get
            {
                if (_helper == null)
                    _helper = new UpdateLogHelper();
                return _helper;
            }
        }

        private UpdateLogs _logs = new UpdateLogs();
        private IConfigService _config = new ConfigServiceWrapper();
        /// <summary>
        /// 日志数据文件
        /// </summary>
        private string _logFile = "";

        public UpdateLogHelper()
        {
            _logFile = Path.Combine(_config.AppBaseDirectory, "data\\Update.log");
            LoadHistoryLogs();
        }

        public void LoadHistoryLogs()
        {
            if (File.Exists(_logFile))
            {
                _logs = Services.XmlHelper.XmlDeserializeFromFile<UpdateLogs>(_logFile, Encoding.UTF8);
            }
            // A null deserialization result falls back to an empty collection. When the file was
            // missing, the initial empty list remains and renumbering does nothing.
            if (_logs == null)
                _logs = new UpdateLogs();
            else
                _logs.UpdateId();
        }

        public void SaveLogs()
        {
            try
            {
                Services.XmlHelper.XmlSerializeToFile(_logs, _logFile, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed to save update logs to " + _logFile, ex);
            }
        }

        public void AddUpdateLog(UpdateLog log)
        {
            if (_logs == null)
                _logs = new UpdateLogs();

            int index = -1;
            // A record with the same Id and date is replaced at its existing position; otherwise
            // the new one is appended.
            if (!_logs.ContainLog(log, out index))
                _logs.Add(log);
            else
            {
                _logs[index] = log;
            }
        }

        public UpdateLogs Logs
        {
            get { return _logs; }
        }

        private static UpdateLogHelper _helper = null;
    }
}
