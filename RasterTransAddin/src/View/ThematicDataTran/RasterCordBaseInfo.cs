/*
 * Holds a rectangle's bounds as four plain double properties: a left and right latitude and a left
 * and right longitude. Each property is backed by its own field, and the setters store any value
 * unchecked, so keeping left and right in order is up to callers.
 */
namespace RasterTransAddin.View.ThematicDataTran
{
    public class RasterCordBaseInfo
    {
        double leftLatitude;
        public double LeftLatitude
        {
            get { return leftLatitude; }
            set { leftLatitude = value; }
        }
        double rightLatitude;
        public double RightLatitude
        {
            get { return rightLatitude; }
            set { rightLatitude = value; }
        }
        double leftLongtitude;
        public double LeftLongtitude
        {
            get { return leftLongtitude; }
            set { leftLongtitude = value; }
        }
        double rightLongtitude;
        public double RightLongtitude
        {
            get { return rightLongtitude; }
            set { rightLongtitude = value; }
        }
    }
}
