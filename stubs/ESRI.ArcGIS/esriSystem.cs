// Stand-in for ESRI.ArcGIS.esriSystem (the GIS engine): the property set that names a workspace's
// connection.
using System.Collections.Generic;

namespace ESRI.ArcGIS.esriSystem
{
    public interface IPropertySet
    {
        object GetProperty(string Name);
        void SetProperty(string Name, object Value);
    }

    public class PropertySetClass : IPropertySet
    {
        private Dictionary<string, object> m_Values = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        public object GetProperty(string Name)
        {
            object value;
            return m_Values.TryGetValue(Name, out value) ? value : null;
        }

        public void SetProperty(string Name, object Value)
        {
            m_Values[Name] = Value;
        }
    }
}
