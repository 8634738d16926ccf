/*
 * Holds a fixed pair of start and end positions, left and top, for one animation move.
 */
namespace EngineBase.Services
{
    /// <summary>
    /// Description:动画执行框架
    /// </summary>
    public class AnimatedLocation
    {
        private readonly double _fromLeft;
        private readonly double _toLeft;
        private readonly double _fromTop;
        private readonly double _toTop;

        public double FromLeft { get { return _fromLeft; } }
        public double ToLeft   { get { return _toLeft; } }
        public double FromTop  { get { return _fromTop; } }
        public double ToTop    { get { return _toTop; } }

        /// <summary>
        /// Arguments alternate by axis: both left values come first and then both top values, not a
        /// start point followed by an end point.
        /// </summary>
        public AnimatedLocation( double fromLeft, double toLeft, double fromTop, double toTop )
        {
            _fromLeft = fromLeft;
            _toLeft = toLeft;
            _fromTop = fromTop;
            _toTop = toTop;
        }
    }
}
