// Stand-in for ESRI.ArcGIS.Geometry (the GIS engine): geometry types and a polygon whose area is a
// stored number (the shape column of a SQLite table holds it).
namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryNull = 0,
        esriGeometryPoint = 1,
        esriGeometryPolyline = 3,
        esriGeometryPolygon = 4
    }

    public interface IGeometry
    {
    }

    public interface IPolygon : IGeometry
    {
    }

    public interface IArea
    {
        double Area { get; }
    }

    public class PolygonClass : IPolygon, IArea
    {
        private double m_Area;

        public PolygonClass(double area)
        {
            m_Area = area;
        }

        public double Area
        {
            get { return m_Area; }
        }
    }
}
