/*
 * Text item whose string, position, height, rotation, color and font are fixed at construction.
 * ParentX, ParentY and ParentRotation stay settable afterwards and are 0 until assigned.
 */
namespace DalreNia.Core
{
    internal class CadText
    {
        public CadText(string textString, double x, double y, double height, double rotation, GeoColor color, CadFontStyle fontStyle)
        {
            TextString = textString;
            X = x;
            Y = y;
            Height = height;
            Rotation = rotation;
            Color = color;
            FontStyle = fontStyle;
        }

        public string TextString { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Height { get; private set; }

        public double Rotation { get; private set; }

        public GeoColor Color { get; private set; }

        public CadFontStyle FontStyle { get; private set; }

        public double ParentX { get; set; }

        public double ParentY { get; set; }

        public float ParentRotation { get; set; }
    }
}
