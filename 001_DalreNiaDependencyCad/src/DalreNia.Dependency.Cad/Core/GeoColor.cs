/*
 * Color with value equality over alpha, red, green and blue.
 */
namespace DalreNia.Core
{
    internal class GeoColor
    {
        /// <summary>
        /// Leaves every component 0, including alpha.
        /// </summary>
        public GeoColor()
        {
        }

        public GeoColor(int red, int green, int blue)
        {
            // Colors built from RGB are fully opaque.
            AlphaComponent = 255;
            RedComponent = red;
            GreenComponent = green;
            BlueComponent = blue;
        }

        public int AlphaComponent { get; private set; }

        public int RedComponent { get; private set; }

        public int GreenComponent { get; private set; }

        public int BlueComponent { get; private set; }

        public static bool operator ==(GeoColor left, GeoColor right)
        {
            // The static object.Equals returns true when both operands are null and false when
            // only one is; otherwise it calls the instance Equals.
            return Equals(left, right);
        }

        public static bool operator !=(GeoColor left, GeoColor right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            var other = obj as GeoColor;
            // This != goes through object.Equals(other, null), which returns without calling back
            // into this method, so there is no recursion.
            return other != null && other.AlphaComponent == AlphaComponent && other.RedComponent == RedComponent
                && other.GreenComponent == GreenComponent && other.BlueComponent == BlueComponent;
        }

        public override int GetHashCode()
        {
            // Packs components in ARGB order; for example (255,10,20,30) gives 0xFF0A141E, a
            // negative int because alpha fills the sign bit.
            return (AlphaComponent << 24) | (RedComponent << 16) | (GreenComponent << 8) | BlueComponent;
        }
    }
}
