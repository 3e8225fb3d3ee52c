/*
 * Font description for CAD text: typeface, italic and bold flags, and integer charset and
 * pitch-and-family codes, all fixed at construction.
 */
namespace DalreNia.Core
{
    internal class CadFontStyle
    {
        public CadFontStyle(string typeFace, bool italic, bool bold, int charset, int pitchAndFamily)
        {
            TypeFace = typeFace;
            Italic = italic;
            Bold = bold;
            Charset = charset;
            PitchAndFamily = pitchAndFamily;
        }

        public string TypeFace { get; private set; }

        public bool Italic { get; private set; }

        public bool Bold { get; private set; }

        public int Charset { get; private set; }

        public int PitchAndFamily { get; private set; }
    }
}
