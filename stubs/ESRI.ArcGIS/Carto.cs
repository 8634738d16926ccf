// Stand-in for ESRI.ArcGIS.Carto (the GIS engine): a map as a list of layers and a feature layer
// over a feature class.
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    public interface ILayer
    {
        string Name { get; set; }
    }

    public interface IFeatureLayer : ILayer
    {
        IFeatureClass FeatureClass { get; set; }
    }

    public interface IMap
    {
        int LayerCount { get; }
        ILayer get_Layer(int Index);
        void AddLayer(ILayer Layer);
    }

    public class MapClass : IMap
    {
        private List<ILayer> m_Layers = new List<ILayer>();

        public int LayerCount
        {
            get { return m_Layers.Count; }
        }

        public ILayer get_Layer(int Index)
        {
            return m_Layers[Index];
        }

        public void AddLayer(ILayer Layer)
        {
            m_Layers.Add(Layer);
        }
    }

    public class FeatureLayerClass : IFeatureLayer
    {
        public string Name { get; set; }

        public IFeatureClass FeatureClass { get; set; }
    }
}
