/*
 * Turns a text string into polygon shapes. The constructor lays the text out with WPF
 * FormattedText, using the given typeface, size, bold and italic, and keeps its outlined
 * PathGeometry and ink height. BuildMultiPolygonShape then walks each figure's segments into point
 * lists, flips them vertically into vertices and closes each figure into a ring. It rotates that
 * ring and merges rings that contain one another into polygons with holes. Sizes below 1 are laid
 * out 100 times larger and the finished shape is scaled back around the stored position.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace DalreNia.Core
{
    internal class DwgDxfCadTextToGeometryConverter
    {
        /// <summary>
        /// Factor for sizes below 1: a fontSize of 0.5 is laid out at 50, and the result is scaled
        /// by 0.01.
        /// </summary>
        private readonly static double enlargeMultiplicator = 100;

        private Point position;
        private string textString;
        private CadFontStyle fontStyle;
        private double fontSize;
        private double rotation;
        /// <summary>
        /// Outline built once in the constructor; BuildMultiPolygonShape reads its figures and
        /// bounds.
        /// </summary>
        private PathGeometry pathGeometry;
        /// <summary>
        /// Ink height from FormattedText.Extent, used by AddVertex for the vertical flip.
        /// </summary>
        private double height;
        /// <summary>
        /// Set only when fontSize is below 1; makes BuildMultiPolygonShape scale the result back
        /// down.
        /// </summary>
        private bool isEnlarged;

        /// <summary>
        /// Static, so shared by every instance. When true, cubic Beziers are subdivided through
        /// BezierConverter; otherwise their control points become vertices directly.
        /// </summary>
        public static bool convertTextBezierToLineSegments = false;

        public DwgDxfCadTextToGeometryConverter(Point position, string textString, CadFontStyle fontStyle, double fontSize, double rotation)
        {
            this.position = position;
            this.textString = textString;
            this.fontStyle = fontStyle;
            this.fontSize = fontSize;
            this.rotation = rotation;

            // Only the parameter is enlarged; the field keeps the unscaled size.
            if (fontSize < 1)
            {
                fontSize *= enlargeMultiplicator;
                isEnlarged = true;
            }

            var formattedText = new FormattedText(textString, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(fontStyle.TypeFace), fontSize, Brushes.Black);
            if (fontStyle.Bold)
            {
                formattedText.SetFontWeight(FontWeights.Bold);
            }

            if (fontStyle.Italic)
            {
                formattedText.SetFontStyle(FontStyles.Italic);
            }

            if (isEnlarged)
            {
                // Shifts the layout origin up-left by 30% of the text size. Only the parameter
                // changes, so the field position used by AddVertex and the scale-back stays the
                // caller's point.
                position = new Point(position.X - formattedText.Width * 0.3, position.Y - formattedText.Height * 0.3);
            }

            height = formattedText.Extent;
            Geometry geo = formattedText.BuildGeometry(position);
            // Converts the glyph geometry into figures of segments that BuildMultiPolygonShape can
            // walk.
            pathGeometry = geo.GetOutlinedPathGeometry();
        }

        public MultipolygonShape BuildMultiPolygonShape()
        {
            var polygonShapeSet = new Collection<PolygonShape>();

            foreach (PathFigure pathFigure in pathGeometry.Figures)
            {
                Collection<Vertex> vertexSet = new Collection<Vertex>();
                Point startPoint = pathFigure.StartPoint;

                foreach (PathSegment pathSegment in pathFigure.Segments)
                {
                    Collection<Point> pointSet = new Collection<Point>();
                    // Segment types not matched below keep this one-point list, so the next
                    // segment still starts at the current point.
                    pointSet.Add(startPoint);

                    LineSegment lineSegment = pathSegment as LineSegment;
                    if (lineSegment != null)
                    {
                        pointSet = GetPointsFromLineSegment(startPoint, lineSegment);
                    }

                    PolyLineSegment polyLineSegment = pathSegment as PolyLineSegment;
                    if (polyLineSegment != null)
                    {
                        pointSet = GetPointsFromPolylineSegment(startPoint, polyLineSegment);
                    }

                    PolyBezierSegment polyBezierSegment = pathSegment as PolyBezierSegment;
                    if (polyBezierSegment != null)
                    {
                        pointSet = GetPointsFromPolyBezierSegment(startPoint, polyBezierSegment);
                    }

                    BezierSegment bezierSegment = pathSegment as BezierSegment;
                    if (bezierSegment != null)
                    {
                        pointSet = GetPointsFromBezierSegment(startPoint, bezierSegment);
                    }

                    ArcSegment arcSegment = pathSegment as ArcSegment;
                    if (arcSegment != null)
                    {
                        pointSet = GetPointsFromArcSegment(startPoint, arcSegment);
                    }

                    PolyQuadraticBezierSegment polyQuadraticBezierSegment = pathSegment as PolyQuadraticBezierSegment;
                    if (polyQuadraticBezierSegment != null)
                    {
                        pointSet = GetPointsFromPolyQuadraticBezierSegment(startPoint, polyQuadraticBezierSegment);
                    }

                    QuadraticBezierSegment quadraticBezierSegment = pathSegment as QuadraticBezierSegment;
                    if (quadraticBezierSegment != null)
                    {
                        pointSet = GetPointsFromQuadraticBezierSegment(startPoint, quadraticBezierSegment);
                    }

                    AddVertex(vertexSet, pointSet);
                    // The next segment starts at this list's last point. For unflattened cubic
                    // Beziers that is the end point, Point3.
                    startPoint = pointSet[pointSet.Count - 1];
                }

                // Appending the figure's start point again closes the ring.
                Collection<Point> fCloseList = new Collection<Point>();
                fCloseList.Add(pathFigure.StartPoint);
                AddVertex(vertexSet, fCloseList);

                RingShape outerRing = new RingShape(vertexSet);
                // Rotation is taken as radians and converted to degrees. Every figure pivots on
                // the outline's bounds corner, so the glyphs turn as one block.
                outerRing.Rotate(new PointShape(pathGeometry.Bounds.X, pathGeometry.Bounds.Y), ArcToLineSegmentsHelper.RadianToDegree(rotation));
                AddPolygonShape(polygonShapeSet, new PolygonShape(outerRing));
            }


            MultipolygonShape result = new MultipolygonShape(polygonShapeSet);
            if (isEnlarged)
            {
                // Scales toward the unshifted field position, undoing the 100× enlargement.
                ScaleToByOrigin(result, 1 / enlargeMultiplicator, new PointShape(position.X, position.Y));
            }

            return result;
        }

        /// <summary>
        /// Each list begins with the segment start, which is also the previous list's last point,
        /// so joints appear twice in the vertex set.
        /// </summary>
        private Collection<Point> GetPointsFromLineSegment(Point startPoint, LineSegment lineSegment)
        {
            Collection<Point> list = new Collection<Point>();
            list.Add(startPoint);
            list.Add(lineSegment.Point);
            return list;
        }

        private Collection<Point> GetPointsFromPolylineSegment(Point startpoint, PolyLineSegment polyLineSegment)
        {
            Collection<Point> list = new Collection<Point>();
            list.Add(startpoint);
            foreach (Point point in polyLineSegment.Points)
            {
                list.Add(point);
            }

            return list;
        }

        private Collection<Point> GetPointsFromBezierSegment(Point startPoint, BezierSegment bezierSegment)
        {
            // The converter's bezierPointSet is seeded with the start and closed with Point3
            // around the call, and that set is returned.
            if (convertTextBezierToLineSegments)
            {
                BezierConverter bezierConverter = new BezierConverter();
                bezierConverter.bezierPointSet.Add(startPoint);
                bezierConverter.ConvertBezierIntoLineSegments(startPoint.X, startPoint.Y, bezierSegment.Point1.X,
                    bezierSegment.Point1.Y, bezierSegment.Point2.X, bezierSegment.Point2.Y,
                    bezierSegment.Point3.X, bezierSegment.Point3.Y, 0);
                bezierConverter.bezierPointSet.Add(bezierSegment.Point3);
                return bezierConverter.bezierPointSet;
            }
            else
            {
                // Without flattening, the two control points and the end point become vertices and
                // the start is not repeated.
                Collection<Point> pointCollection = new Collection<Point>();
                pointCollection.Add(bezierSegment.Point1);
                pointCollection.Add(bezierSegment.Point2);
                pointCollection.Add(bezierSegment.Point3);
                return pointCollection;
            }
        }

        private Collection<Point> GetPointsFromPolyBezierSegment(Point startPoint, PolyBezierSegment polyBezierSegment)
        {
            Collection<Point> pointList = new Collection<Point>();
            if (convertTextBezierToLineSegments)
            {
                Point realStartPoint = startPoint;
                // Points are read in groups of three, one cubic each, and a trailing one or two
                // points are ignored. For example, with 7 points i takes 0 and 3, so point 6 is
                // dropped.
                for (int i = 0; i <= polyBezierSegment.Points.Count - 3; i += 3)
                {
                    Collection<Point> points = GetPointsFromBezierSegment(realStartPoint, new BezierSegment(polyBezierSegment.Points[i],
                                                                                       polyBezierSegment.Points[i + 1],
                                                                                       polyBezierSegment.Points[i + 2],
                                                                                       polyBezierSegment.IsStroked));
                    foreach (Point point in points)
                    {
                        pointList.Add(point);
                    }

                    // Chains the curves: each one starts where the previous flattened curve ended.
                    realStartPoint = points[points.Count - 1];
                }
            }
            else
            {
                foreach (Point point in polyBezierSegment.Points)
                {
                    pointList.Add(point);
                }
            }


            return pointList;
        }

        /// <summary>
        /// The arc is reduced to its chord; no points along the curve are added.
        /// </summary>
        private Collection<Point> GetPointsFromArcSegment(Point startPoint, ArcSegment arcSegment)
        {
            Collection<Point> list = new Collection<Point>();
            list.Add(startPoint);
            list.Add(arcSegment.Point);
            return list;
        }

        /// <summary>
        /// The control point and end point are used as vertices without subdividing the curve.
        /// </summary>
        private Collection<Point> GetPointsFromQuadraticBezierSegment(Point startPoint, QuadraticBezierSegment quadraticBezierSegment)
        {
            Collection<Point> list = new Collection<Point>();
            list.Add(startPoint);
            list.Add(quadraticBezierSegment.Point1);
            list.Add(quadraticBezierSegment.Point2);
            return list;
        }

        private Collection<Point> GetPointsFromPolyQuadraticBezierSegment(Point startPoint, PolyQuadraticBezierSegment polyQuadraticBezierSegment)
        {
            Collection<Point> list = new Collection<Point>();
            list.Add(startPoint);
            foreach (Point point in polyQuadraticBezierSegment.Points)
            {
                list.Add(point);
            }

            return list;
        }

        /// <summary>
        /// Builds holes by containment. For example, the inner figure of an "o" ends up as an inner
        /// ring of its outer figure, whichever of the two arrives first.
        /// </summary>
        private void AddPolygonShape(Collection<PolygonShape> polygonShapeSet, PolygonShape polygonShapeToAdd)
        {
            for (int i = 0; i < polygonShapeSet.Count; i++)
            {
                try
                {
                    // An existing polygon inside the new one becomes a hole, along with its own
                    // holes. It is removed, and i is stepped back to recheck the shifted index.
                    if (polygonShapeSet[i].IsWithin(polygonShapeToAdd))
                    {
                        polygonShapeToAdd.InnerRings.Add(polygonShapeSet[i].OuterRing);
                        foreach (RingShape innerRing in polygonShapeSet[i].InnerRings)
                        {
                            polygonShapeToAdd.InnerRings.Add(innerRing);
                        }

                        polygonShapeSet.Remove(polygonShapeSet[i]);
                        i--;
                    }
                    else if (polygonShapeToAdd.IsWithin(polygonShapeSet[i]))
                    {
                        polygonShapeSet[i].InnerRings.Add(polygonShapeToAdd.OuterRing);
                        foreach (RingShape innerRing in polygonShapeToAdd.InnerRings)
                        {
                            polygonShapeSet[i].InnerRings.Add(innerRing);
                        }

                        return;
                    }
                }
                catch
                {
                }
            }

            // Reached when no existing polygon contained the new one.
            polygonShapeSet.Add(polygonShapeToAdd);
        }

        private void AddVertex(Collection<Vertex> vertexSet, Collection<Point> points)
        {
            foreach (Point point in points)
            {
                // Equals height + 2·position.Y − y, a mirror about position.Y shifted down by the
                // ink height. For example, position.Y = 10, height = 20 and y = 15 give 25.
                vertexSet.Add(new Vertex(point.X, height + point.Y - 2 * (point.Y - position.Y)));
            }
        }

        /// <summary>
        /// Applies the ring scaling to every outer and inner ring of every polygon.
        /// </summary>
        private static void ScaleToByOrigin(MultipolygonShape multipolygon, double multiplicator, PointShape origin)
        {
            for (int i = 0; i < multipolygon.Polygons.Count; i++)
            {
                PolygonShape polygon = multipolygon.Polygons[i];
                ScaleToByOrigin(polygon.OuterRing, multiplicator, origin);
                for (int j = 0; j < polygon.InnerRings.Count; j++)
                {
                    ScaleToByOrigin(polygon.InnerRings[j], multiplicator, origin);
                }
            }
        }

        private static void ScaleToByOrigin(RingShape ring, double multiplicator, PointShape origin)
        {
            for (int i = 0; i < ring.Vertices.Count; i++)
            {
                Vertex vertex = ring.Vertices[i];

                // Moves each coordinate toward origin by the factor. For example, origin 10,
                // vertex 60 and factor 0.01 give 10.5.
                double x = origin.X + (vertex.X - origin.X) * multiplicator;
                double y = origin.Y + (vertex.Y - origin.Y) * multiplicator;

                Vertex newVertex = new Vertex(x, y);
                // Writes a new Vertex back into the list in place of the old one.
                ring.Vertices[i] = newVertex;
            }
        }
    }
}
