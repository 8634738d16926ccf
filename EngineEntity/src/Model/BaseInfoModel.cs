/*
 * Holds one map sheet's descriptive record for binding and persistence, with text fields mapped to
 * columns by Column attributes. The four corner coordinates have no backing doubles of their own:
 * they live as degree, minute and second parts in DegreeModel. Each coordinate getter rebuilds a
 * decimal degree from those parts, and each setter splits a decimal degree back into them, so both
 * views read the same state. Every setter raises PropertyChanged with its property name, and
 * BeginEdit marks the object dirty.
 */
using System;
using System.ComponentModel;

namespace EngineEntity.Model
{
    [PrimaryKey("MapSheetName"), TableName("DefTabTELSAVEL")]
    public class BaseInfoModel : INotifyPropertyChanged, ICanDirty, IEditableObject
    {
        /// <summary>
        /// Set only by BeginEdit; no member of this class resets it to false.
        /// </summary>
        private bool _isDirty = false;

        /// <summary>
        /// Each instance gets its own fresh object here, not the shared RationDegreeModel.Instance.
        /// This class does not subscribe to its PropertyChanged, so changing its parts directly
        /// changes LeftLongtitude and the others without any notification from this object.
        /// </summary>
        public RationDegreeModel DegreeModel = new RationDegreeModel();
        public event PropertyChangedEventHandler PropertyChanged;

        [Ignore]
        public bool IsDirty
        {
            get { return _isDirty; }
        }

        public void BeginEdit()
        {
            // The guard means repeated BeginEdit calls raise the IsDirty notification only on the
            // first change from clean to dirty.
            if (!_isDirty)
            {
                _isDirty = true;
                RaisePropertyChanged("IsDirty");
            }
        }

        /// <summary>
        /// CancelEdit and EndEdit both return at once: no values are restored or committed, and
        /// _isDirty is left as it is.
        /// </summary>
        public void CancelEdit()
        {
            return;
        }

        public void EndEdit()
        {
            return;
        }

        /// <summary>
        /// Text fields start as empty strings rather than null; the setters accept any value and
        /// raise PropertyChanged even when it is unchanged.
        /// </summary>
        private string _projectName = "";
        [Column("项目名称"), DisplayName("项目名称")]
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                RaisePropertyChanged("ProjectName");
            }
        }

        private string _basinName = "";
        [Column("流域名称"),DisplayName("流域名称")]
        public string BasinName
        {
            get { return _basinName; }
            set
            {
                _basinName = value;
                RaisePropertyChanged("BasinName");
            }
        }

        private string _surveyCompany = "";
        [Column("调查单位"),DisplayName("调查单位")]
        public string SurveyCompany
        {
            get { return _surveyCompany; }
            set 
            { 
                _surveyCompany= value;
                RaisePropertyChanged("SurveyCompany");
            }
        }

        private string _projectManager = "";
        [Column("项目负责人"), DisplayName("项目负责人")]
        public string ProjectManager
        {
            get { return _projectManager; }
            set 
            {
                _projectManager = value;
                RaisePropertyChanged("ProjectManager");
            }
        }

        private string _mapSheetName = "";
        [Column("图幅名称"),DisplayName("图幅名称")]
        public string MapSheetName
        {
            get { return _mapSheetName; }
            set 
            { 
                _mapSheetName = value;
                RaisePropertyChanged("MapSheetName");
            }
        }

        private string _mapSheetCode = "";
        [Column("图幅编号"), DisplayName("图幅编号")]
        public string MapSheetCode
        {
            get { return _mapSheetCode; }
            set 
            {
                _mapSheetCode = value;
                RaisePropertyChanged("MapSheetCode");
            }
        }

        private double _leftLatitude = 0.0;
        #region 范围左上纬度

        [Column("图幅范围左上经度")]
        [DisplayName("图幅范围左上经度")]
        public double LeftLongtitude
        {
            // Recombines the parts as degrees + minutes/60 + seconds/3600; the parts are doubles,
            // so these are not integer divisions. For example, 116°24'0" gives 116 + 0.4 + 0 =
            // 116.4.
            get
            {
                return DegreeModel.LeftLongtitudeDegree + (DegreeModel.LeftLongtitudeMinute / 60)
                               + (DegreeModel.LeftLongtitudeSecond / 3600);
            }
            set
            {

                // The casts truncate toward zero, and seconds are rounded to whole seconds with
                // Math.Round's default round-half-to-even. Example: 116.3999 gives degree 116,
                // minute (int)23.994 = 23, and second Round(0.994 × 60 = 59.64) = 60, which the
                // carry below turns into 116°24'0". A negative input such as -120.5 gives degree
                // -120 and minute -30, so the parts carry the sign.
                DegreeModel.LeftLongtitudeDegree = (int)value;
                DegreeModel.LeftLongtitudeMinute = (int)((value - DegreeModel.LeftLongtitudeDegree) * 60);
                DegreeModel.LeftLongtitudeSecond = Math.Round(((value - DegreeModel.LeftLongtitudeDegree) * 60 - DegreeModel.LeftLongtitudeMinute) * 60);

                // Rounding can push seconds up to 60 at most, so one subtraction brings them to 0
                // and carries a minute; if that makes 60 minutes, a degree is carried as well.
                if (DegreeModel.LeftLongtitudeSecond >= 60)
                {
                    DegreeModel.LeftLongtitudeSecond -= 60;
                    if (++DegreeModel.LeftLongtitudeMinute >= 60)
                    {
                        DegreeModel.LeftLongtitudeMinute -= 60;
                        ++DegreeModel.LeftLongtitudeDegree;
                    }
                }

                // Each part assignment above has already raised its own notification on
                // DegreeModel; this one tells this object's listeners about the combined value.
                RaisePropertyChanged("LeftLongtitude");
            }
        }

        [Column("图幅范围左上纬度")]
        [DisplayName("图幅范围左上纬度")]
        public double LeftLatitude
        {
            get
            {
                return DegreeModel.LeftLatitudeDegree + (DegreeModel.LeftLatitudeMinute / 60)
                               + (DegreeModel.LeftLatitudeSecond / 3600);
            }
            // Same split and carry as LeftLongtitude, applied to the upper-left latitude parts.
            set
            {
                DegreeModel.LeftLatitudeDegree = (int)value;
                DegreeModel.LeftLatitudeMinute = (int)((value - DegreeModel.LeftLatitudeDegree) * 60);
                DegreeModel.LeftLatitudeSecond = Math.Round(((value - DegreeModel.LeftLatitudeDegree) * 60 - DegreeModel.LeftLatitudeMinute) * 60);

                if (DegreeModel.LeftLatitudeSecond >= 60)
                {
                    DegreeModel.LeftLatitudeSecond -= 60;
                    if (++DegreeModel.LeftLatitudeMinute >= 60)
                    {
                        DegreeModel.LeftLatitudeMinute -= 60;
                        ++DegreeModel.LeftLatitudeDegree;
                    }
                }

                RaisePropertyChanged("LeftLatitude");
            }
        }

        private double _rightLongtitude = 0.0;
        #endregion 范围左上纬度

        #region 右下范围的经纬度
        [Column("图幅范围右下经度")]
        [DisplayName("图幅范围右下经度")]
        public double RightLongtitude
        {
            get
            {
                return DegreeModel.RightLongtitudeDegree + (DegreeModel.RightLongtitudeMinute / 60)
                               + (DegreeModel.RightLongtitudeSecond / 3600);
            }
            // Same split and carry as LeftLongtitude, applied to the lower-right longitude parts.
            set
            {
                DegreeModel.RightLongtitudeDegree = (int)value;
                DegreeModel.RightLongtitudeMinute = (int)((value - DegreeModel.RightLongtitudeDegree) * 60);
                DegreeModel.RightLongtitudeSecond = Math.Round(((value - DegreeModel.RightLongtitudeDegree) * 60 - DegreeModel.RightLongtitudeMinute) * 60);

                if (DegreeModel.RightLongtitudeSecond >= 60)
                {
                    DegreeModel.RightLongtitudeSecond -= 60;
                    if (++DegreeModel.RightLongtitudeMinute >= 60)
                    {
                        DegreeModel.RightLongtitudeMinute -= 60;
                        ++DegreeModel.RightLongtitudeDegree;
                    }
                }

                RaisePropertyChanged("RightLongtitude");
            }
        }

        private double _rightLatitude = 0.0;
        [Column("图幅范围右下纬度")]
        [DisplayName("图幅范围右下纬度")]
        public double RightLatitude
        {
            get
            {
                return DegreeModel.RightLatitudeDegree + (DegreeModel.RightLatitudeMinute / 60)
                               + (DegreeModel.RightLatitudeSecond / 3600);
            }
            set
            {
                DegreeModel.RightLatitudeDegree = (int)value;
                DegreeModel.RightLatitudeMinute = (int)((value - DegreeModel.RightLatitudeDegree) * 60);
                DegreeModel.RightLatitudeSecond = Math.Round(((value - DegreeModel.RightLatitudeDegree) * 60 - DegreeModel.RightLatitudeMinute) * 60);

                if (DegreeModel.RightLatitudeSecond >= 60)
                {
                    DegreeModel.RightLatitudeSecond -= 60;
                    if (++DegreeModel.RightLatitudeMinute >= 60)
                    {
                        DegreeModel.RightLatitudeMinute -= 60;
                        ++DegreeModel.RightLatitudeDegree;
                    }
                }

                RaisePropertyChanged("RightLatitude");
            }
        }
        #endregion 右下范围的经纬度

        /// <summary>
        /// The null check skips raising when there are no subscribers; because it is virtual, a
        /// subclass can intercept every notification, IsDirty included.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
