/*
 * Static conversions for spherical Mercator tiling with 256-pixel tiles: between
 * longitude/latitude and meters, between meters and pixel coordinates at a zoom, from pixels to
 * tile indices, and from a tile to its bounds in meters. Pixel space has its origin at the world's
 * north-west corner, with X growing east and Y growing south, and the resolution halves with each
 * zoom step.
 */
using System;

namespace RasterTransAddin.WebTileMap
{
    public class GlobalMercator
    {
        private const float M_TileSize = 256;
        private const double M_OriginShift = 2.0037508342789244E7;
        private const double M_InitResolution = 156543.03392804062;
        private static double Resolution(int zoom)
        {
            // Zoom 0 gives about 156543 meters per pixel, the world width over one 256-pixel tile;
            // zoom 1 gives half that.
            return M_InitResolution / Math.Pow(2, zoom);
        }

        public static GEOPOINT LatLonToMeters(double lon, double lat)
        {
            double mx = lon * M_OriginShift / 180.0;
            // The latitude is first turned into Mercator degrees and then scaled to meters; lat 0
            // gives ln(tan 45°) = 0.
            double my = Math.Log(Math.Tan((90 + lat) * Math.PI / 360.0)) / (Math.PI / 180.0);
            my = my * M_OriginShift / 180.0;
            GEOPOINT res = new GEOPOINT();
            res.x = mx; res.y = my;
            return res;
        }

        public static GEOPOINT MetersToLatLon(double mx, double my)
        {
            double lon = mx / M_OriginShift * 180.0;
            double lat = my / M_OriginShift * 180.0;

            // Inverts the formula above: my = 0 gives 2·atan(1) − π/2 = 0.
            lat = (180.0 / Math.PI) * (2 * Math.Atan(Math.Exp(lat * Math.PI / 180.0)) - Math.PI / 2.0);
            GEOPOINT res = new GEOPOINT();
            res.x = lon; res.y = lat;
            return res;
        }

        public static GEOPOINT MetersToPixels(double mx, double my, int zoom)
        {
            double res = Resolution(zoom);
            double px = (mx + M_OriginShift) / res;
            // Y is flipped so the northern edge (my = M_OriginShift) maps to py 0.
            double py = (M_OriginShift - my) / res;
            return new GEOPOINT() { x = px, y = py };
        }

        public static GEOPOINT PixelsToMeters(double px, double py, int zoom)
        {
            double res = Resolution(zoom);
            double mx = px * res - M_OriginShift;
            double my = M_OriginShift - py * res;
            return new GEOPOINT() { x = mx, y = my };
        }

        public static GEOPOINT PixelsToTile(double px, double py)
        {
            // Ceiling minus one puts a pixel on a tile boundary into the tile before it: px 256
            // gives tile 0, px 256.5 gives tile 1, and px 0 gives -1.
            double tx = (int)(Math.Ceiling(px / M_TileSize) - 1);
            double ty = (int)(Math.Ceiling(py / M_TileSize) - 1);
            return new GEOPOINT() { x = tx, y = ty };
        }

        public static void TileBounds(int tx, int ty, int zoom,
                                             ref double left,
                                             ref double top,
                                             ref double right,
                                             ref double buttom)
        {
            // The tile's own pixel origin yields its left and top, and the origin of the tile
            // diagonally after it yields its right and bottom, so top is greater than bottom in
            // meters.
            GEOPOINT center = PixelsToMeters(tx * M_TileSize, ty * M_TileSize, zoom);
            GEOPOINT center1 = PixelsToMeters((tx + 1) * M_TileSize, (ty + 1) * M_TileSize, zoom);
            left = center.x;
            right = center1.x;
            top = center.y;
            buttom = center1.y;
        }
    }
}
