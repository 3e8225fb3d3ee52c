// Stand-in for the Teigha (ODA) CAD SDK: extended entity data (xdata) and the DXF group code types.
using Teigha.Core;

namespace Teigha.TD
{
    public class OdResBuf
    {
        private readonly int code;
        private readonly object value;
        private readonly OdResBuf following;

        public OdResBuf(int code, object value, OdResBuf following)
        {
            this.code = code;
            this.value = value;
            this.following = following;
        }

        public OdResBuf next()
        {
            return following;
        }

        public int restype()
        {
            return code;
        }

        public string getString()
        {
            return (string)value;
        }

        public bool getBool()
        {
            return (bool)value;
        }

        public sbyte getInt8()
        {
            return (sbyte)value;
        }

        public short getInt16()
        {
            return (short)value;
        }

        public int getInt32()
        {
            return (int)value;
        }

        public double getDouble()
        {
            return (double)value;
        }

        public OdGePoint3d getPoint3d()
        {
            return (OdGePoint3d)value;
        }

        public ulong getHandle()
        {
            return (ulong)value;
        }
    }

    public static class OdDxfCode
    {
        public enum Type
        {
            Unknown,
            Name,
            String,
            Bool,
            Integer8,
            Integer16,
            Integer32,
            Double,
            Angle,
            Point,
            BinaryChunk,
            LayerName,
            Handle,
            ObjectId,
            SoftPointerId,
            HardPointerId,
            SoftOwnershipId,
            HardOwnershipId
        }

        /// <summary>
        /// This stub classifies only the extended-data codes from 1000 to 1071 and returns Unknown
        /// for any other code, whereas the real Teigha SDK also classifies ordinary DXF group
        /// codes, for example 1 as String and 10 as Point.
        /// </summary>
        public static Type _getType(int code)
        {
            if (code >= 1000 && code <= 1003)
            {
                return code == 1003 ? Type.LayerName : code == 1001 ? Type.Name : Type.String;
            }

            if (code == 1004)
            {
                return Type.BinaryChunk;
            }

            if (code == 1005)
            {
                return Type.Handle;
            }

            if (code >= 1010 && code <= 1013)
            {
                return Type.Point;
            }

            if (code >= 1040 && code <= 1042)
            {
                return Type.Double;
            }

            if (code == 1070)
            {
                return Type.Integer16;
            }

            return code == 1071 ? Type.Integer32 : Type.Unknown;
        }
    }
}
