/*
 * Holds four double values describing a rectangular extent. SurveyLineViewModel fills them in
 * order from extent readers and merges several of them with Min and Max into one bounding
 * rectangle. The properties are plain get/set with no checks.
 */
namespace RasterTransAddin
{
    public class RasterCordBaseInfo
    {
        private double _LeftLatitude;

        public double LeftLatitude
        {
            get { return _LeftLatitude; }
            set { _LeftLatitude = value; }
        }

        private double _RightLatitude;

        public double RightLatitude
        {
            get { return _RightLatitude; }
            set { _RightLatitude = value; }
        }

        private double _LeftLongtitude;

        public double LeftLongtitude
        {
            get { return _LeftLongtitude; }
            set { _LeftLongtitude = value; }
        }

        private double _RightLongtitude;

        public double RightLongtitude
        {
            get { return _RightLongtitude; }
            set { _RightLongtitude = value; }
        }
    }
}
