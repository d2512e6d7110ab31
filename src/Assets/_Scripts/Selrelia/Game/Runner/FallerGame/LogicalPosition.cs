/*
 * A grid cell of the faller game, compared by value; GoodX and GoodY say whether each coordinate
 * lies within the line counts in FallerConfig.
 */
namespace Solvilor.UI
{
    /// <summary>
    /// The faller's cell
    /// </summary>
    public struct LogicalPosition
    {
        public int x;
        public int y;

        public bool GoodX
        {
            get { return x >= 0 && x < FallerConfig.LineXCount; }
        }

        public bool GoodY
        {
            get { return y >= 0 && y < FallerConfig.LineYCount; }
        }

        public static bool operator ==(LogicalPosition a, LogicalPosition b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(LogicalPosition a, LogicalPosition b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is LogicalPosition && this == (LogicalPosition)obj;
        }

        public override int GetHashCode()
        {
            // Shifting y by 16 bits keeps small x and y apart in the hash: (1, 0) gives 1 and (0,
            // 1) gives 65536.
            return x ^ (y << 16);
        }
    }
}
