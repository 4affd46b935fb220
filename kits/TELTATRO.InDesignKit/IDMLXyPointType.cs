/*
 * Mutable pair of double coordinates used for path anchors and frame positions.
 */
namespace TELTATRO.InDesignKit
{
    public class IDMLXyPointType
    {
        public double X { get; set; }
        public double Y { get; set; }
        public IDMLXyPointType(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
