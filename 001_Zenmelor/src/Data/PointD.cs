namespace Zenmelor.Data
{
    /// <summary>
    /// Point with double coordinates.
    /// </summary>
    public class PointD
    {
        /// <summary>
        /// The coordinates are set only by the constructor, so a point never changes once created.
        /// </summary>
        public double X { get; private set; }
        public double Y { get; private set; }

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
