// Stand-in for the Teigha (ODA) CAD SDK, namespace Teigha.Core: only the members the CAD reader calls.
using System.Collections.Generic;

namespace Teigha.Core
{
    public enum LineWeight
    {
        kLnWtByLwDefault = -3,
        kLnWtByBlock = -2,
        kLnWtByLayer = -1,
        kLnWt000 = 0,
        k25 = 25
    }

    public class RxSystemServicesImpl
    {
    }

    public static class Globals
    {
        /// <summary>
        /// This body is empty here, whereas the SDK's odActivate activates its libraries with the
        /// given data.
        /// </summary>
        public static void odActivate(string userInfo, string userSignature)
        {
        }
    }

    public class MemoryTransaction
    {
    }

    public class MemoryManager
    {
        private static readonly MemoryManager manager = new MemoryManager();

        public static MemoryManager GetMemoryManager()
        {
            return manager;
        }

        /// <summary>
        /// Transactions track nothing here, so stopping them frees nothing. The SDK's memory
        /// manager, unlike this one, releases the objects made within a transaction when it stops.
        /// </summary>
        public MemoryTransaction StartTransaction()
        {
            return new MemoryTransaction();
        }

        public void StopTransaction(MemoryTransaction transaction)
        {
        }

        public void StopAll()
        {
        }
    }

    public class OdRxObject
    {
    }

    public class OdRxClass
    {
        private readonly string className;

        public OdRxClass(string className)
        {
            this.className = className;
        }

        public string name()
        {
            return className;
        }
    }

    public class OdGePoint3d
    {
        public OdGePoint3d()
        {
        }

        public OdGePoint3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double x { get; set; }

        public double y { get; set; }

        public double z { get; set; }

        public override string ToString()
        {
            return string.Format("({0},{1},{2})", x, y, z);
        }
    }

    public class OdGePoint2d
    {
        public OdGePoint2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double x { get; set; }

        public double y { get; set; }
    }

    public class OdGeScale3d
    {
        public OdGeScale3d(double sx, double sy, double sz)
        {
            this.sx = sx;
            this.sy = sy;
            this.sz = sz;
        }

        public double sx { get; set; }

        public double sy { get; set; }

        public double sz { get; set; }
    }

    public class OdGePoint3dArray : List<OdGePoint3d>
    {
    }

    public class OdGeDoubleArray : List<double>
    {
    }

    public class OdRxObjectPtrArray : List<OdRxObject>
    {
    }
}
