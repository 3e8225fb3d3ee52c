// Stand-in for the Teigha (ODA) CAD SDK's file reading: reads a plain ASCII DXF file into an OdDbDatabase:
// the LAYER and STYLE tables, and the LINE, CIRCLE, ARC, LWPOLYLINE and TEXT entities of the ENTITIES section.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Teigha.Core;

namespace Teigha.TD
{
    internal static class DxfReader
    {
        private static readonly byte[][] colorIndex =
        {
            new byte[] { 0, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 255, 0 }, new byte[] { 0, 255, 0 }, new byte[] { 0, 255, 255 },
            new byte[] { 0, 0, 255 }, new byte[] { 255, 0, 255 }, new byte[] { 255, 255, 255 }, new byte[] { 128, 128, 128 }, new byte[] { 192, 192, 192 }
        };

        public static OdDbDatabase Read(string path)
        {
            var lines = File.ReadAllLines(path);
            if (lines.Length % 2 != 0 || !lines.Any(l => l.Trim() == "SECTION"))
            {
                throw new InvalidDataException(path + " is not an ASCII DXF file.");
            }

            var records = new List<List<KeyValuePair<int, string>>>();
            for (var i = 0; i < lines.Length; i += 2)
            {
                var code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                if (code == 0)
                {
                    records.Add(new List<KeyValuePair<int, string>>());
                }

                if (records.Count > 0)
                {
                    records[records.Count - 1].Add(new KeyValuePair<int, string>(code, lines[i + 1].Trim()));
                }
            }

            var database = new OdDbDatabase();
            var section = string.Empty;
            foreach (var record in records)
            {
                var kind = record[0].Value;
                if (kind == "SECTION")
                {
                    section = Text(record, 2, string.Empty);
                }
                else if (section == "TABLES")
                {
                    ReadTableEntry(database, kind, record);
                }
                else if (section == "ENTITIES")
                {
                    var entity = CreateEntity(database, kind, record);
                    if (entity != null)
                    {
                        var layerName = Text(record, 8, "0");
                        entity.Layer = layerName;
                        entity.LayerId = GetLayer(database, layerName).objectId();
                        entity.Color = Color(Integer(record, 62, 256));
                        entity.LineWeight = (LineWeight)Integer(record, 370, (int)LineWeight.kLnWtByLayer);
                        entity.Linetype = Text(record, 6, "BYLAYER");
                        entity.Visibility = (Visibility)Integer(record, 60, 0);
                        database.ModelSpace.Entities.Add(entity);
                    }
                }
            }

            return database;
        }

        private static void ReadTableEntry(OdDbDatabase database, string kind, List<KeyValuePair<int, string>> record)
        {
            var name = Text(record, 2, string.Empty);
            if (kind == "LAYER")
            {
                var color = Integer(record, 62, 7);
                var linetype = new OdDbSymbolTableRecord("AcDbLinetypeTableRecord", Text(record, 6, "CONTINUOUS"));
                // The linetype record is built on its own and never added to database.Linetypes,
                // so its id leads to an object outside the database. In the SDK, a layer's
                // linetype id points into the linetype table.
                database.Layers.Add(new OdDbLayerTableRecord(name, Color(Math.Abs(color)), (LineWeight)Integer(record, 370, (int)LineWeight.kLnWtByLwDefault), color < 0, linetype.objectId()));
            }
            else if (kind == "STYLE")
            {
                database.TextStyles.Add(new OdDbTextStyleTableRecord(name, Path.GetFileNameWithoutExtension(Text(record, 3, name))));
            }
        }

        private static OdDbEntity CreateEntity(OdDbDatabase database, string kind, List<KeyValuePair<int, string>> record)
        {
            switch (kind)
            {
                case "LINE":
                    return new OdDbLine(Point(record, 10), Point(record, 11));
                case "CIRCLE":
                    return new OdDbCircle(Point(record, 10), Number(record, 40));
                case "ARC":
                    return new OdDbArc(Point(record, 10), Number(record, 40), Radians(Number(record, 50)), Radians(Number(record, 51)));
                case "LWPOLYLINE":
                    var points = new List<OdGePoint3d>();
                    var bulges = new List<double>();
                    foreach (var pair in record)
                    {
                        if (pair.Key == 10)
                        {
                            points.Add(new OdGePoint3d(Parse(pair.Value), 0, 0));
                            bulges.Add(0);
                        }
                        else if (pair.Key == 20 && points.Count > 0)
                        {
                            points[points.Count - 1].y = Parse(pair.Value);
                        }
                        else if (pair.Key == 42 && bulges.Count > 0)
                        {
                            bulges[bulges.Count - 1] = Parse(pair.Value);
                        }
                    }

                    return new OdDbPolyline(points, bulges, (Integer(record, 70, 0) & 1) == 1);
                case "TEXT":
                    var styleName = Text(record, 7, "STANDARD");
                    var style = database.TextStyles.Find(styleName);
                    if (style == null)
                    {
                        style = new OdDbTextStyleTableRecord(styleName, styleName);
                        database.TextStyles.Add(style);
                    }

                    return new OdDbText(Text(record, 1, string.Empty), Point(record, 10), Number(record, 40), Radians(Number(record, 50)), style.objectId());
                default:
                    // Any other kind is dropped, whereas the SDK's reader loads every entity. As a
                    // result, the block reference, hatch, spline, multiline text and old-style
                    // polyline classes are never filled from a file here.
                    return null;
            }
        }

        private static OdDbSymbolTableRecord GetLayer(OdDbDatabase database, string name)
        {
            var layer = database.Layers.Find(name);
            if (layer == null)
            {
                layer = new OdDbLayerTableRecord(name, Color(7), LineWeight.kLnWtByLwDefault, false, new OdDbSymbolTableRecord("AcDbLinetypeTableRecord", "CONTINUOUS").objectId());
                database.Layers.Add(layer);
            }

            return layer;
        }

        private static OdCmColor Color(int index)
        {
            if (index == 256)
            {
                return new OdCmColor(255, 255, 255, "BYLAYER");
            }

            if (index == 0)
            {
                return new OdCmColor(255, 255, 255, "BYBLOCK");
            }

            // Indexes 10 and above all take entry 7, whereas the SDK gives each of the 255 color
            // indexes its own color.
            var rgb = colorIndex[index < colorIndex.Length ? index : 7];
            return new OdCmColor(rgb[0], rgb[1], rgb[2], null);
        }

        private static OdGePoint3d Point(List<KeyValuePair<int, string>> record, int code)
        {
            return new OdGePoint3d(Number(record, code), Number(record, code + 10), Number(record, code + 20));
        }

        private static double Radians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        private static double Number(List<KeyValuePair<int, string>> record, int code)
        {
            return Parse(Text(record, code, "0"));
        }

        private static int Integer(List<KeyValuePair<int, string>> record, int code, int defaultValue)
        {
            return int.Parse(Text(record, code, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        private static double Parse(string value)
        {
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        private static string Text(List<KeyValuePair<int, string>> record, int code, string defaultValue)
        {
            foreach (var pair in record)
            {
                if (pair.Key == code)
                {
                    return pair.Value;
                }
            }

            return defaultValue;
        }
    }
}
