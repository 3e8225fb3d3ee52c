// Stand-in for the Teigha (ODA) CAD SDK, namespace Teigha.TD: the entity kinds the CAD reader switches on,
// with only the members it calls. Each is filled from the group codes of a DXF entity (see DxfReader).
using System;
using System.Collections.Generic;
using Teigha.Core;

namespace Teigha.TD
{
    public class OdDbEntity : OdDbObject
    {
        public OdDbEntity(string className)
            : base(className)
        {
            Visibility = Visibility.kVisible;
            LineWeight = LineWeight.kLnWtByLayer;
            Linetype = "BYLAYER";
        }

        internal string Layer { get; set; }

        internal OdDbObjectId LayerId { get; set; }

        internal OdCmColor Color { get; set; }

        internal LineWeight LineWeight { get; set; }

        internal Visibility Visibility { get; set; }

        internal string Linetype { get; set; }

        public static OdDbEntity cast(OdDbObject value)
        {
            return value as OdDbEntity;
        }

        public string layer()
        {
            return Layer;
        }

        public OdDbObjectId layerId()
        {
            return LayerId;
        }

        public OdCmColor color()
        {
            return Color;
        }

        public LineWeight lineWeight()
        {
            return LineWeight;
        }

        public Visibility visibility()
        {
            return Visibility;
        }

        public string linetype()
        {
            return Linetype;
        }
    }

    public class OdDbLine : OdDbEntity
    {
        private readonly OdGePoint3d start;
        private readonly OdGePoint3d end;

        public OdDbLine(OdGePoint3d start, OdGePoint3d end)
            : base("AcDbLine")
        {
            this.start = start;
            this.end = end;
        }

        public OdGePoint3d startPoint()
        {
            return start;
        }

        public OdGePoint3d endPoint()
        {
            return end;
        }
    }

    public class OdDbCircle : OdDbEntity
    {
        private readonly OdGePoint3d circleCenter;
        private readonly double circleRadius;

        public OdDbCircle(OdGePoint3d center, double radius)
            : this("AcDbCircle", center, radius)
        {
        }

        protected OdDbCircle(string className, OdGePoint3d center, double radius)
            : base(className)
        {
            circleCenter = center;
            circleRadius = radius;
        }

        public OdGePoint3d center()
        {
            return circleCenter;
        }

        public double radius()
        {
            return circleRadius;
        }
    }

    public class OdDbArc : OdDbCircle
    {
        private readonly double start;
        private readonly double end;

        public OdDbArc(OdGePoint3d center, double radius, double startAngle, double endAngle)
            : base("AcDbArc", center, radius)
        {
            start = startAngle;
            end = endAngle;
        }

        public double startAngle()
        {
            return start;
        }

        public double endAngle()
        {
            return end;
        }

        /// <summary>
        /// The point is computed in the circle's plane with +Z assumed, since no normal is stored.
        /// The SDK's getStartPoint also accounts for the arc's normal.
        /// </summary>
        public void getStartPoint(OdGePoint3d point)
        {
            SetPointAt(point, start);
        }

        public void getEndPoint(OdGePoint3d point)
        {
            SetPointAt(point, end);
        }

        private void SetPointAt(OdGePoint3d point, double angle)
        {
            point.x = center().x + radius() * Math.Cos(angle);
            point.y = center().y + radius() * Math.Sin(angle);
            point.z = center().z;
        }
    }

    public class OdDbPolyline : OdDbEntity
    {
        private readonly List<OdGePoint3d> points;
        private readonly List<double> bulges;
        private readonly bool closed;

        public OdDbPolyline(List<OdGePoint3d> points, List<double> bulges, bool closed)
            : base("AcDbPolyline")
        {
            this.points = points;
            this.bulges = bulges;
            this.closed = closed;
        }

        public enum SegType
        {
            kLine,
            kArc,
            kCoincident,
            kPoint,
            kEmpty
        }

        public uint numVerts()
        {
            return (uint)points.Count;
        }

        public void getPointAt(uint index, OdGePoint3d point)
        {
            point.x = points[(int)index].x;
            point.y = points[(int)index].y;
            point.z = points[(int)index].z;
        }

        public double getBulgeAt(uint index)
        {
            return bulges[(int)index];
        }

        /// <summary>
        /// Never returns kCoincident, so a segment whose two ends meet is reported as kLine or
        /// kArc. The SDK reports such a segment as kCoincident.
        /// </summary>
        public SegType segType(uint index)
        {
            if (points.Count == 1)
            {
                return SegType.kPoint;
            }

            if (index + 1 >= points.Count && !closed)
            {
                return SegType.kEmpty;
            }

            return bulges[(int)index] == 0 ? SegType.kLine : SegType.kArc;
        }

        public bool isClosed()
        {
            return closed;
        }
    }

    public class OdDbText : OdDbEntity
    {
        private readonly string text;
        private readonly OdGePoint3d textPosition;
        private readonly double textHeight;
        private readonly double textRotation;
        private readonly OdDbObjectId styleId;

        public OdDbText(string text, OdGePoint3d position, double height, double rotation, OdDbObjectId styleId)
            : this("AcDbText", text, position, height, rotation, styleId)
        {
        }

        protected OdDbText(string className, string text, OdGePoint3d position, double height, double rotation, OdDbObjectId styleId)
            : base(className)
        {
            this.text = text;
            textPosition = position;
            textHeight = height;
            textRotation = rotation;
            this.styleId = styleId;
        }

        public string textString()
        {
            return text;
        }

        public OdGePoint3d position()
        {
            return textPosition;
        }

        public double height()
        {
            return textHeight;
        }

        public double rotation()
        {
            return textRotation;
        }

        public OdDbObjectId textStyle()
        {
            return styleId;
        }
    }

    public class OdDbAttribute : OdDbText
    {
        public OdDbAttribute(string text, OdGePoint3d position, double height, double rotation, OdDbObjectId styleId)
            : base("AcDbAttribute", text, position, height, rotation, styleId)
        {
        }
    }

    public class OdDbMText : OdDbEntity
    {
        private readonly OdDbText[] lines;

        public OdDbMText(OdDbText[] lines)
            : base("AcDbMText")
        {
            this.lines = lines;
        }

        /// <summary>
        /// Adds the stored text lines as they are, whereas the SDK explodes multiline text into new
        /// text objects.
        /// </summary>
        public void explodeGeometry(OdRxObjectPtrArray entitySet)
        {
            entitySet.AddRange(lines);
        }
    }

    public class OdDbBlockReference : OdDbEntity
    {
        private readonly OdDbBlockTableRecord block;
        private readonly OdGePoint3d insertionPoint;
        private readonly OdGeScale3d scale;
        private readonly double angle;
        private readonly List<OdDbEntity> attributes;

        public OdDbBlockReference(OdDbBlockTableRecord block, OdGePoint3d position, OdGeScale3d scale, double rotation, List<OdDbEntity> attributes)
            : base("AcDbBlockReference")
        {
            this.block = block;
            insertionPoint = position;
            this.scale = scale;
            angle = rotation;
            this.attributes = attributes;
        }

        public OdDbObjectId blockTableRecord()
        {
            return block.objectId();
        }

        public OdGePoint3d position()
        {
            return insertionPoint;
        }

        public OdGeScale3d scaleFactors()
        {
            return scale;
        }

        public double rotation()
        {
            return angle;
        }

        public OdDbObjectIterator attributeIterator()
        {
            return new OdDbObjectIterator(attributes);
        }

        /// <summary>
        /// Always null here, as if no extended data were attached. The SDK returns the entity's
        /// extended data when it has any.
        /// </summary>
        public OdResBuf xData()
        {
            return null;
        }
    }

    public class OdDbHatch : OdDbEntity
    {
        private readonly List<OdGePoint2d> seedPoints;

        public OdDbHatch(List<OdGePoint2d> seedPoints)
            : base("AcDbHatch")
        {
            this.seedPoints = seedPoints;
        }

        public int numSeedPoints()
        {
            return seedPoints.Count;
        }

        public OdGePoint2d getSeedPointAt(int index)
        {
            return seedPoints[index];
        }
    }

    public class OdDbSpline : OdDbEntity
    {
        private readonly List<OdGePoint3d> controlPoints;

        public OdDbSpline(List<OdGePoint3d> controlPoints)
            : base("AcDbSpline")
        {
            this.controlPoints = controlPoints;
        }

        /// <summary>
        /// Degree is fixed at 3, the curve is reported as non-rational, open and non-periodic, and
        /// knots and weights stay empty. The SDK reports the spline's actual NURBS data.
        /// </summary>
        public void getNurbsData(out int degree, out bool rational, out bool closed, out bool periodic, OdGePoint3dArray controlPoints, OdGeDoubleArray knots, OdGeDoubleArray weights, out double controlPtTol, out double knotTol)
        {
            degree = 3;
            rational = false;
            closed = false;
            periodic = false;
            controlPtTol = 0;
            knotTol = 0;
            controlPoints.AddRange(this.controlPoints);
        }
    }

    public class OdDb2dVertex : OdDbEntity
    {
        private readonly OdGePoint3d vertexPosition;

        public OdDb2dVertex(OdGePoint3d position)
            : this("AcDb2dVertex", position)
        {
        }

        protected OdDb2dVertex(string className, OdGePoint3d position)
            : base(className)
        {
            vertexPosition = position;
        }

        public OdGePoint3d position()
        {
            return vertexPosition;
        }
    }

    public class OdDb3dPolylineVertex : OdDb2dVertex
    {
        public OdDb3dPolylineVertex(OdGePoint3d position)
            : base("AcDb3dPolylineVertex", position)
        {
        }
    }

    public class OdDb2dPolyline : OdDbEntity
    {
        private readonly List<OdDbEntity> vertices;
        private readonly bool closed;

        public OdDb2dPolyline(List<OdDbEntity> vertices, bool closed)
            : this("AcDb2dPolyline", vertices, closed)
        {
        }

        protected OdDb2dPolyline(string className, List<OdDbEntity> vertices, bool closed)
            : base(className)
        {
            this.vertices = vertices;
            this.closed = closed;
        }

        public OdDbObjectIterator vertexIterator()
        {
            return new OdDbObjectIterator(vertices);
        }

        public bool isClosed()
        {
            return closed;
        }
    }

    public class OdDb3dPolyline : OdDb2dPolyline
    {
        public OdDb3dPolyline(List<OdDbEntity> vertices, bool closed)
            : base("AcDb3dPolyline", vertices, closed)
        {
        }
    }
}
