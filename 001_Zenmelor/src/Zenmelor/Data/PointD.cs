namespace Zenmelor.Data
{
    /// <summary>
    /// Point with double coordinates.
    /// </summary>
    public class PointD
    {
        public double X { get; set; }
        public double Y { get; set; }

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
