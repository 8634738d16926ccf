/*
 * Lists a map's feature layers, skipping layers of other kinds, and wraps a feature layer for a
 * drop-down list whose text is the layer's name.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;

namespace FoundationControlsClsLib
{
    /// <summary>
    /// 地图图层操作
    /// </summary>
    public class AeLayerOprationClass
    {
        /// <summary>
        /// 获取地图中的要素图层, in the map's order.
        /// </summary>
        public List<IFeatureLayer> GetMapFeatLyr(IMap map)
        {
            List<IFeatureLayer> featLyrLis = new List<IFeatureLayer>();
            // get_Layer walks only top-level layers, so a feature layer inside a group layer is
            // not reached and is left out.
            for (int i = 0; i < map.LayerCount; i++)
            {
                IFeatureLayer featLyr = map.get_Layer(i) as IFeatureLayer;
                if (featLyr != null) featLyrLis.Add(featLyr);
            }
            return featLyrLis;
        }
    }

    /// <summary>
    /// 下拉框中的图层项，显示图层名
    /// </summary>
    public class BoxItemLayerObj
    {
        private IFeatureLayer m_ItemLayer;

        public BoxItemLayerObj(IFeatureLayer itemLayer)
        {
            m_ItemLayer = itemLayer;
        }

        public IFeatureLayer ItemLayer
        {
            get { return m_ItemLayer; }
        }

        public override string ToString()
        {
            return m_ItemLayer.Name;
        }
    }
}
