/*
 * Stores the two corners of a map-sheet range as separate degree, minute and second values, each a
 * double with its own change notification. Every public setter stores the value and raises
 * PropertyChanged with its property name. ReSetInstance zeros the backing fields directly and
 * raises nothing. The static Instance with CreateInstance provides one shared object, but the
 * public constructor still lets callers such as BaseInfoModel create and hold their own.
 */
using System.ComponentModel;

namespace EngineEntity.Model
{
    /// <summary>
    /// 角度格式的经纬度
    /// </summary>
    public class RationDegreeModel : INotifyPropertyChanged
    {
        #region 范围左上角的经纬度
        /// <summary>
        /// This field is public and writable, so any caller can replace it or set it to null.
        /// CreateInstance builds a new object only while it is null.
        /// </summary>
        public static RationDegreeModel Instance; 
        /// <summary>
        /// Creates the shared object on the first call and returns that same object on later calls,
        /// until Instance is reassigned.
        /// </summary>
        public static RationDegreeModel CreateInstance()
        {
            if (Instance == null)
                Instance = new RationDegreeModel();
            return Instance;
        }

        /// <summary>
        /// Writes the twelve backing fields rather than the properties, so no PropertyChanged
        /// events fire and listeners keep the old parts until a property is set. It resets
        /// whichever instance it is called on, not only the shared one.
        /// </summary>
        public void ReSetInstance()
        {
            this._leftLongtitudeDegree = 0;
            this._leftLongtitudeMinute = 0;
            this._leftLongtitudeSecond = 0;

            this._leftLatitudeDegree = 0;
            this._lefttLatitudeMinute = 0;
            this._leftLatitudeSecond = 0;
            this._rightLongtitudeDegree = 0;
            this._rightLongtitudeMinute = 0;
            this._rightLongtitudeSecond = 0;

            this._rightLatitudeDegree = 0;
            this._rightLatitudeMinute = 0;
            this._rightLatitudeSecond = 0;
        }

        /// <summary>
        /// Nothing here checks ranges, so a caller can store 75 minutes or negative parts.
        /// BaseInfoModel's getters simply add these in as they are; its setters store whole degrees
        /// and minutes and rounded seconds.
        /// </summary>
        private double _leftLongtitudeDegree = 0;
        /// <summary>
        /// 左上经度-度
        /// </summary>
        public double LeftLongtitudeDegree
        {
            get { return _leftLongtitudeDegree; }
            set
            {
                _leftLongtitudeDegree = value;
                // Like every setter here, it raises even when the value is unchanged, so repeated
                // identical sets still notify listeners.
                RaisePropertyChanged("LeftLongtitudeDegree");
            }
        }

        private double _leftLongtitudeMinute = 0;
        /// <summary>
        /// 左上经度-分
        /// </summary>
        public double LeftLongtitudeMinute
        {
            get { return _leftLongtitudeMinute; }
            set
            {
                _leftLongtitudeMinute = value;
                RaisePropertyChanged("LeftLongtitudeMinute");
            }
        }

        private double _leftLongtitudeSecond = 0;
        /// <summary>
        /// 左上经度-秒
        /// </summary>
        public double LeftLongtitudeSecond
        {
            get { return _leftLongtitudeSecond; }
            set
            {
                _leftLongtitudeSecond = value;
                RaisePropertyChanged("LeftLongtitudeSecond");
            }
        }

        private double _leftLatitudeDegree = 0;
        /// <summary>
        /// 左上纬度-度
        /// </summary>
        public double LeftLatitudeDegree
        {
            get { return _leftLatitudeDegree; }
            set
            {
                _leftLatitudeDegree = value;
                RaisePropertyChanged("LeftLatitudeDegree");
            }
        }

        private double _lefttLatitudeMinute = 0;
        /// <summary>
        /// 左上纬度-分
        /// </summary>
        public double LeftLatitudeMinute
        {
            get { return _lefttLatitudeMinute; }
            set
            {
                _lefttLatitudeMinute = value;
                RaisePropertyChanged("LeftLatitudeMinute");
            }
        }

        private double _leftLatitudeSecond = 0;
        /// <summary>
        /// 左上纬度-秒
        /// </summary>
        public double LeftLatitudeSecond
        {
            get { return _leftLatitudeSecond; }
            set
            {
                _leftLatitudeSecond = value;
                RaisePropertyChanged("LeftLatitudeSecond");
            }
        }
        #endregion 范围左上角的经纬度

        #region 右下角的经纬度

        /// <summary>
        /// The lower-right parts mirror the upper-left ones and are recombined the same way by
        /// BaseInfoModel's RightLongtitude and RightLatitude.
        /// </summary>
        private double _rightLongtitudeDegree = 0;
        /// <summary>
        /// 右下经度-度
        /// </summary>
        public double RightLongtitudeDegree
        {
            get { return _rightLongtitudeDegree; }
            set
            {
                _rightLongtitudeDegree = value;
                RaisePropertyChanged("RightLongtitudeDegree");
            }
        }

        private double _rightLongtitudeMinute = 0;
        /// <summary>
        /// 右下经度-分
        /// </summary>
        public double RightLongtitudeMinute
        {
            get { return _rightLongtitudeMinute; }
            set
            {
                _rightLongtitudeMinute = value;
                RaisePropertyChanged("RightLongtitudeMinute");
            }
        }

        private double _rightLongtitudeSecond = 0;
        /// <summary>
        /// 右下经度-秒
        /// </summary>
        public double RightLongtitudeSecond
        {
            get { return _rightLongtitudeSecond; }
            set
            {
                _rightLongtitudeSecond = value;
                RaisePropertyChanged("RightLongtitudeSecond");
            }
        }

        private double _rightLatitudeDegree = 0;
        /// <summary>
        /// 右下纬度-度
        /// </summary>
        public double RightLatitudeDegree
        {
            get { return _rightLatitudeDegree; }
            set
            {
                _rightLatitudeDegree = value;
                RaisePropertyChanged("RightLatitudeDegree");
            }
        }

        private double _rightLatitudeMinute = 0;
        /// <summary>
        /// 右下纬度-分
        /// </summary>
        public double RightLatitudeMinute
        {
            get { return _rightLatitudeMinute; }
            set
            {
                _rightLatitudeMinute = value;
                RaisePropertyChanged("RightLatitudeMinute");
            }
        }

        private double _rightLatitudeSecond = 0;
        /// <summary>
        /// 右下纬度-秒
        /// </summary>
        public double RightLatitudeSecond
        {
            get { return _rightLatitudeSecond; }
            set
            {
                _rightLatitudeSecond = value;
                RaisePropertyChanged("RightLatitudeSecond");
            }
        }
        #endregion 右下角的经纬度


        #region INotifyPropertyChanged 成员

        /// <summary>
        /// Shared by all twelve part properties. BaseInfoModel holds an instance of this class but
        /// does not subscribe to this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check is needed because an event with no subscribers has no delegate to invoke.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
