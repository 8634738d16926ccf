namespace FoundationControlsClsLib
{
    /// <summary>
    /// 字段取值项：一个字段的一个取值，显示为文本，过滤条件为 字段=取值
    /// RealValue is written into the filter as it is, so a text value carries its quotes ("'120'").
    /// </summary>
    public class FieldDomainValueItemObj
    {
        private object m_RealValue;
        private string m_Text;
        private string m_FieldName;
        private string m_FilterStr;

        public FieldDomainValueItemObj(object realValue, string text, string fieldName)
        {
            m_RealValue = realValue;
            m_Text = text;
            m_FieldName = fieldName;
            m_FilterStr = fieldName + "=" + realValue;
        }

        public object RealValue
        {
            get { return m_RealValue; }
        }

        public string FieldName
        {
            get { return m_FieldName; }
        }

        public string FilterStr
        {
            get { return m_FilterStr; }
            set { m_FilterStr = value; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }
}
