// Stand-in for the Teigha (ODA) CAD SDK, namespace Teigha.TD: the database, its tables and iterators,
// with only the members the CAD reader calls. ExHostAppServices.readFile reads plain ASCII DXF (see DxfReader).
using System;
using System.Collections.Generic;
using Teigha.Core;

namespace Teigha.TD
{
    public enum Visibility
    {
        kVisible = 0,
        kInvisible = 1
    }

    public static class TD_Db
    {
        /// <summary>
        /// This body is empty here, whereas the SDK's odInitialize sets up its database services
        /// before any file is read.
        /// </summary>
        public static void odInitialize(RxSystemServicesImpl systemServices)
        {
        }

        /// <summary>
        /// This body is empty here, whereas the SDK's version evaluates the database's fields.
        /// </summary>
        public static void oddbEvaluateFields(OdDbDatabase database, int context)
        {
        }
    }

    public class ExHostAppServices
    {
        /// <summary>
        /// Only ASCII DXF is accepted here, and DWG or binary DXF throws. The SDK's readFile opens
        /// both.
        /// </summary>
        public OdDbDatabase readFile(string path)
        {
            return DxfReader.Read(path);
        }
    }

    public class OdDbObjectId
    {
        private readonly OdDbObject target;

        public OdDbObjectId(OdDbObject target)
        {
            this.target = target;
        }

        public OdDbObject openObject()
        {
            return target;
        }

        /// <summary>
        /// Throws InvalidOperationException only when no object was given. The SDK's safeOpenObject
        /// throws its own OdError when the object cannot be opened.
        /// </summary>
        public OdDbObject safeOpenObject()
        {
            if (target == null)
            {
                throw new InvalidOperationException("The object id is null.");
            }

            return target;
        }
    }

    public class OdDbObject : OdRxObject, IDisposable
    {
        private readonly string className;

        public OdDbObject(string className)
        {
            this.className = className;
        }

        public OdDbObjectId objectId()
        {
            return new OdDbObjectId(this);
        }

        public OdRxClass isA()
        {
            return new OdRxClass(className);
        }

        /// <summary>
        /// Dispose does nothing here, while the SDK's wrappers free the native object behind them.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class OdDbDatabase : IDisposable
    {
        public OdDbDatabase()
        {
            Layers = new OdDbLayerTable();
            TextStyles = new OdDbSymbolTable("AcDbTextStyleTable");
            Linetypes = new OdDbSymbolTable("AcDbLinetypeTable");
            ModelSpace = new OdDbBlockTableRecord("*Model_Space", new OdGePoint3d(0, 0, 0));
        }

        internal OdDbLayerTable Layers { get; private set; }

        internal OdDbSymbolTable TextStyles { get; private set; }

        internal OdDbSymbolTable Linetypes { get; private set; }

        internal OdDbBlockTableRecord ModelSpace { get; private set; }

        public OdDbObjectId getLayerTableId()
        {
            return Layers.objectId();
        }

        public OdDbObjectId getModelSpaceId()
        {
            return ModelSpace.objectId();
        }

        public void Dispose()
        {
        }
    }

    public class OdDbSymbolTable : OdDbObject
    {
        private readonly List<OdDbSymbolTableRecord> records = new List<OdDbSymbolTableRecord>();

        public OdDbSymbolTable(string className)
            : base(className)
        {
        }

        public OdDbSymbolTableIterator newIterator()
        {
            return new OdDbSymbolTableIterator(records);
        }

        internal void Add(OdDbSymbolTableRecord record)
        {
            records.Add(record);
        }

        internal OdDbSymbolTableRecord Find(string name)
        {
            return records.Find(r => r.getName().Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class OdDbLayerTable : OdDbSymbolTable
    {
        public OdDbLayerTable()
            : base("AcDbLayerTable")
        {
        }
    }

    public class OdDbSymbolTableIterator
    {
        private readonly List<OdDbSymbolTableRecord> records;
        private int index;

        public OdDbSymbolTableIterator(List<OdDbSymbolTableRecord> records)
        {
            this.records = records;
        }

        public void start()
        {
            index = 0;
        }

        public bool done()
        {
            return index >= records.Count;
        }

        public void step()
        {
            index++;
        }

        public OdDbObjectId getRecordId()
        {
            return records[index].objectId();
        }
    }

    public class OdDbObjectIterator
    {
        private readonly IList<OdDbEntity> entities;
        private int index;

        public OdDbObjectIterator(IList<OdDbEntity> entities)
        {
            this.entities = entities;
        }

        public bool done()
        {
            return index >= entities.Count;
        }

        public void step()
        {
            index++;
        }

        public OdDbObjectId objectId()
        {
            return entities[index].objectId();
        }

        public OdDbEntity entity()
        {
            return entities[index];
        }
    }

    public class OdDbSymbolTableRecord : OdDbObject
    {
        private readonly string name;

        public OdDbSymbolTableRecord(string className, string name)
            : base(className)
        {
            this.name = name;
        }

        public string getName()
        {
            return name;
        }
    }

    public class OdDbLayerTableRecord : OdDbSymbolTableRecord
    {
        private readonly OdCmColor layerColor;
        private readonly LineWeight layerLineWeight;
        private readonly bool off;
        private readonly OdDbObjectId linetypeId;

        public OdDbLayerTableRecord(string name, OdCmColor color, LineWeight lineWeight, bool off, OdDbObjectId linetypeId)
            : base("AcDbLayerTableRecord", name)
        {
            layerColor = color;
            layerLineWeight = lineWeight;
            this.off = off;
            this.linetypeId = linetypeId;
        }

        public OdCmColor color()
        {
            return layerColor;
        }

        public LineWeight lineWeight()
        {
            return layerLineWeight;
        }

        public bool isOff()
        {
            return off;
        }

        public OdDbObjectId linetypeObjectId()
        {
            return linetypeId;
        }
    }

    public class OdDbTextStyleTableRecord : OdDbSymbolTableRecord
    {
        private readonly string typeface;

        public OdDbTextStyleTableRecord(string name, string typeface)
            : base("AcDbTextStyleTableRecord", name)
        {
            this.typeface = typeface;
        }

        /// <summary>
        /// Bold and italic are fixed at false, and charset and pitch and family at zero. The SDK
        /// returns the style's own font settings instead.
        /// </summary>
        public void font(ref string typeface, out bool bold, out bool italic, out int charset, out int pitchAndFamily)
        {
            typeface = this.typeface;
            bold = false;
            italic = false;
            charset = 0;
            pitchAndFamily = 0;
        }
    }

    public class OdDbBlockTableRecord : OdDbSymbolTableRecord
    {
        private readonly OdGePoint3d blockOrigin;

        public OdDbBlockTableRecord(string name, OdGePoint3d origin)
            : base("AcDbBlockTableRecord", name)
        {
            blockOrigin = origin;
            Entities = new List<OdDbEntity>();
        }

        internal List<OdDbEntity> Entities { get; private set; }

        public OdGePoint3d origin()
        {
            return blockOrigin;
        }

        public OdDbObjectIterator newIterator()
        {
            return new OdDbObjectIterator(Entities);
        }
    }

    public class OdCmColor
    {
        private readonly byte r;
        private readonly byte g;
        private readonly byte b;
        private readonly string method;

        public OdCmColor(byte red, byte green, byte blue, string method)
        {
            r = red;
            g = green;
            b = blue;
            this.method = method;
        }

        public byte red()
        {
            return r;
        }

        public byte green()
        {
            return g;
        }

        public byte blue()
        {
            return b;
        }

        public override string ToString()
        {
            return method ?? string.Format("{0},{1},{2}", r, g, b);
        }
    }
}
