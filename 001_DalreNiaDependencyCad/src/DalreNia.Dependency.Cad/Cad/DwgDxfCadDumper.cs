/*
 * Reads a DWG or DXF file through Teigha and turns its visible entities into map features, each
 * paired with a style. Lines, polylines, arcs, circles, splines and hatch seed points become
 * shapes as they are visited. Each entity type goes to its own dump method, and every coordinate
 * first passes through GetActualPosition with the transform of the enclosing block. Text is
 * gathered into texts first and turned into filled polygons only after the walk ends. Both public
 * entry points open their own Teigha memory transaction, so they can be called on their own and in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Teigha.Core;
using Teigha.TD;

namespace DalreNia.Core
{
    internal partial class DwgDxfCadDumper
    {
        /// <summary>
        /// Path handed to readFile on every call; it is fixed at construction.
        /// </summary>
        private string dwgDxfCadPathFilename;
        /// <summary>
        /// Text pieces gathered during the walk, kept with their parent transform so that rotation
        /// can be applied after they become polygons.
        /// </summary>
        private Collection<CadText> texts;
        /// <summary>
        /// Output of the walk: each feature carries a LayerName value and maps to the style it is
        /// drawn with.
        /// </summary>
        private Dictionary<Feature, Style> featureStyles;
        private DwgDxfCadDumper()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Size of the circle symbol drawn for a hatch seed point.
        /// </summary>
        private int defatultPointSize = 5;

        public DwgDxfCadDumper(string dwgCadPathFilename)
        {
            this.dwgDxfCadPathFilename = dwgCadPathFilename;
            featureStyles = new Dictionary<Feature, Style>();
            texts = new Collection<CadText>();
        }

        /// <summary>
        /// Reads the file every time it is called and then returns the accumulated dictionary.
        /// </summary>
        public Dictionary<Feature, Style> GetFeatureStyles()
        {
            Dump();
            return featureStyles;
        }

        /// <summary>
        /// Lists the name of every record in the layer table, whether the layer is on or off. It
        /// does not walk any entities.
        /// </summary>
        public Collection<string> GetInnerLayerNames()
        {
            // The transaction must be opened before Teigha is initialised and before any database
            // object is created, so that the finally block can release it all.
            MemoryTransaction mt = Teigha.Core.MemoryManager.GetMemoryManager().StartTransaction();
            TD_Db.odInitialize(new ExSystemServices());
            Teigha.TD.ExHostAppServices hostApp = new ExHostAppServices();
            Collection<string> layerNames = new Collection<string>();
            try
            {
                using (OdDbDatabase pDb = hostApp.readFile(dwgDxfCadPathFilename))
                {
                    if (pDb != null)
                    {
                        // A null database or layer table gives an empty list rather than an
                        // exception.
                        OdDbLayerTable layerTable = pDb.getLayerTableId().safeOpenObject() as OdDbLayerTable;
                        if (layerTable != null)
                        {
                            var layerIterator = layerTable.newIterator();
                            layerIterator.start();

                            while (!layerIterator.done())
                            {
                                var layerRecord = layerIterator.getRecordId().safeOpenObject() as OdDbSymbolTableRecord;
                                if (layerRecord != null)
                                {
                                    layerNames.Add(layerRecord.getName());
                                }

                                layerIterator.step();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Collecting and waiting for finalizers lets the managed Teigha wrappers run their
                // finalizers before the transaction and all managed memory are stopped.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Teigha.Core.MemoryManager.GetMemoryManager().StopTransaction(mt);
                Teigha.Core.MemoryManager.GetMemoryManager().StopAll();
            }

            return layerNames;
        }

        /// <summary>
        /// Runs one full pass over the file, filling featureStyles and texts, and then merges in
        /// the text polygons.
        /// </summary>
        private void Dump()
        {
            MemoryTransaction mt = Teigha.Core.MemoryManager.GetMemoryManager().StartTransaction();
            TD_Db.odInitialize(new ExSystemServices());
            Teigha.TD.ExHostAppServices hostApp = new ExHostAppServices();
            try
            {
                using (OdDbDatabase pDb = hostApp.readFile(dwgDxfCadPathFilename))
                {
                    if (pDb != null)
                    {
                        // Field values are evaluated before the walk, so text read from fields
                        // holds evaluated values.
                        TD_Db.oddbEvaluateFields(pDb, 1);
                        dumpBlocks(pDb);

                        // Text can only be converted after the walk has collected all of it.
                        // ToDictionary throws if the two sets share a key.
                        var result = featureStyles.Concat(ConverTextToGeometry());
                        featureStyles = result.ToDictionary(x => x.Key, x => x.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Teigha.Core.MemoryManager.GetMemoryManager().StopTransaction(mt);
                Teigha.Core.MemoryManager.GetMemoryManager().StopAll();
            }
        }

        /// <summary>
        /// Dispatches one entity to its dump method, passing along the transform of the enclosing
        /// block. Entity types not in the switch are silently ignored.
        /// </summary>
        private void dumpEntity(OdDbObjectId id, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            var entity = OdDbEntity.cast(id.openObject());
            // Entities on a layer that is off, and entities marked invisible, produce nothing. For
            // a block reference this also hides everything inside it.
            if (entity == null || CheckAssociatedLayerOffOrNot(entity) || entity.visibility() == Teigha.TD.Visibility.kInvisible)
            {
                return;
            }

            // The match is made on the upper-cased Teigha class name, for example ACDBLINE, so the
            // casts below line up with the case labels.
            var typeName = id.openObject().isA().name().ToUpperInvariant();
            switch (typeName)
            {
                case "ACDBPOLYLINE":
                    dumpPolyLine((OdDbPolyline)entity, parentAttributes, true);
                    break;

                case "ACDBCIRCLE":
                    dumpCircle((OdDbCircle)entity, parentAttributes);
                    break;

                case "ACDB3DPOLYLINE":
                    dump3DPolyLine((OdDb3dPolyline)entity, parentAttributes);
                    break;

                case "ACDB2DPOLYLINE":
                    dump2DPolyLine((OdDb2dPolyline)entity, parentAttributes);
                    break;

                case "ACDBLINE":
                    dumpLine((OdDbLine)entity, parentAttributes);
                    break;

                case "ACDBTEXT":
                    dumpText((OdDbText)entity, parentAttributes);
                    break;

                case "ACDBMTEXT":
                    dumpMText((OdDbMText)entity, parentAttributes);
                    break;

                case "ACDBARC":
                    dumpArc((OdDbArc)entity, parentAttributes, true);
                    break;

                case "ACDBBLOCKREFERENCE":
                    dumpBlockRefence((OdDbBlockReference)entity, parentAttributes);
                    break;

                case "ACDBHATCH":
                    dumpHatch((OdDbHatch)entity, parentAttributes);
                    break;

                case "ACDBSPLINE":
                    dumpSpline((OdDbSpline)entity, parentAttributes);
                    break;
            }
        }

        /// <summary>
        /// A hatch becomes a single point at its first seed point, not a filled area. A hatch with
        /// no seed points yields nothing. The point is scaled and offset but not rotated.
        /// </summary>
        private void dumpHatch(OdDbHatch hatch, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            GeoColor color = GetColor(hatch, parentAttributes.Color);
            if (hatch.numSeedPoints() > 0)
            {
                OdGePoint2d point = hatch.getSeedPointAt(0);
                PointShape pointShape = new PointShape(GetActualPosition(point.x, point.y, parentAttributes));
                PointStyle pointStyle = PointStyle.CreateSimplePointStyle(PointSymbolType.Circle, color, defatultPointSize);
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("LayerName", hatch.layer());
                featureStyles.Add(new Feature(pointShape, keyValues), pointStyle);
            }
        }

        private void dumpCircle(OdDbCircle circle, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            // The centre is rotated by building a two-vertex line from the scaled centre to the
            // parent insertion point and rotating that line about the insertion point. The first
            // vertex then becomes the new centre.
            LineShape lineForPoint = new LineShape(new Collection<Vertex>() { GetActualPosition(circle.center().x, circle.center().y, parentAttributes), new Vertex(parentAttributes.Position.x, parentAttributes.Position.y) });
            lineForPoint.Rotate(new PointShape(parentAttributes.Position.x, parentAttributes.Position.y), parentAttributes.Rotation);
            // Only the x scale is applied to the radius, with its sign dropped. A radius of 2
            // inside a block scaled by -3 in x gives 6, whatever the y scale.
            EllipseShape ellipseShape = new EllipseShape(new PointShape(lineForPoint.Vertices[0]), circle.radius() * Math.Abs(parentAttributes.Scale3D.sx));

            float width = GetLineWeight(circle, parentAttributes.LineWeight);
            AreaStyle areaStyle = new AreaStyle(new GeoPen(GetColor(circle, parentAttributes.Color), width));
            Dictionary<string, string> keyValues = new Dictionary<string, string>();
            keyValues.Add("LayerName", circle.layer());
            featureStyles.Add(new Feature(ellipseShape, keyValues), areaStyle);
        }

        /// <summary>
        /// Builds the vertex list segment by segment. The arc between vertex i and vertex i+1 is
        /// replaced by points from ArcToLineSegmentsHelper.
        /// </summary>
        private void dumpPolyLine(OdDbPolyline polyLine, DwgDxfCadBlockReferenceAttributes parentAttributes, bool convertArcToLineSegments)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();
            for (uint i = 0; i < polyLine.numVerts(); i++)
            {
                OdGePoint3d startPoint = new OdGePoint3d();
                polyLine.getPointAt(i, startPoint);
                // Line and point segments add only their start vertex. The next segment, or the
                // closing step, supplies the end.
                if (polyLine.segType(i) == OdDbPolyline.SegType.kLine || polyLine.segType(i) == OdDbPolyline.SegType.kPoint)
                {
                    vertices.Add(GetActualPosition(startPoint.x, startPoint.y, parentAttributes));
                }
                else if (polyLine.segType(i) == OdDbPolyline.SegType.kArc)
                {
                    // The segment that starts at the last vertex has no i+1, so it falls back to
                    // its start vertex only. This also happens when conversion is off.
                    if (convertArcToLineSegments && i + 1 < polyLine.numVerts())
                    {
                        OdGePoint3d endPoint = new OdGePoint3d();
                        polyLine.getPointAt(i + 1, endPoint);
                        Vertex startVertex = GetActualPosition(startPoint.x, startPoint.y, parentAttributes);
                        Vertex endVertex = GetActualPosition(endPoint.x, endPoint.y, parentAttributes);
                        foreach (Vertex vertex in ArcToLineSegmentsHelper.ArcToLineSegments(startVertex, endVertex, polyLine.getBulgeAt(i)))
                        {
                            vertices.Add(vertex);
                        }
                    }
                    else
                    {
                        vertices.Add(GetActualPosition(startPoint.x, startPoint.y, parentAttributes));
                    }
                }
            }
            // A closed polyline is closed by repeating the first vertex. The count check keeps an
            // empty polyline from indexing vertices[0].
            if (polyLine.isClosed() && vertices.Count > 0)
            {
                vertices.Add(new Vertex(vertices[0].X, vertices[0].Y));
            }
            DumpPolylineCore(vertices, polyLine, parentAttributes);
        }

        /// <summary>
        /// Approximates the arc with segments through ArcToLineSegmentsHelper, using its start and
        /// end points, its angles and its transformed centre.
        /// </summary>
        private void dumpArc(OdDbArc arc, DwgDxfCadBlockReferenceAttributes parentAttributes, bool convertArcToLineSegments)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();
            OdGePoint3d startPoint = new OdGePoint3d();
            arc.getStartPoint(startPoint);
            OdGePoint3d endPoint = new OdGePoint3d();
            arc.getEndPoint(endPoint);
            // When the start and end points coincide, for example a full circle, the list stays
            // empty and DumpPolylineCore draws nothing.
            if (startPoint.x != endPoint.x || startPoint.y != endPoint.y)
            {
                if (convertArcToLineSegments)
                {
                    vertices = ArcToLineSegmentsHelper.ArcToLineSegments(GetActualPosition(startPoint.x, startPoint.y, parentAttributes),
                       GetActualPosition(endPoint.x, endPoint.y, parentAttributes), arc.startAngle(), arc.endAngle(), GetActualPosition(arc.center().x, arc.center().y, parentAttributes));
                }
                else
                {
                    vertices.Add(GetActualPosition(startPoint.x, startPoint.y, parentAttributes));
                    vertices.Add(GetActualPosition(endPoint.x, endPoint.y, parentAttributes));
                }
            }
            DumpPolylineCore(vertices, arc, parentAttributes);
        }

        /// <summary>
        /// Collects each vertex's x and y and drops z. Items that are not 3D polyline vertices are
        /// skipped.
        /// </summary>
        private void dump3DPolyLine(OdDb3dPolyline polyline3d, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();
            var it = polyline3d.vertexIterator();
            while (!it.done())
            {
                OdDb3dPolylineVertex vertex = it.entity() as OdDb3dPolylineVertex;
                if (vertex != null)
                {
                    vertices.Add(GetActualPosition(vertex.position().x, vertex.position().y, parentAttributes));
                }
                it.step();
            }
            // A closed polyline gets a copy of its first vertex appended as its last vertex.
            if (polyline3d.isClosed())
            {
                vertices.Add(new Vertex(vertices[0].X, vertices[0].Y));
            }
            DumpPolylineCore(vertices, polyline3d, parentAttributes);
        }

        private void dump2DPolyLine(OdDb2dPolyline polyline2d, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();
            var it = polyline2d.vertexIterator();
            while (!it.done())
            {
                OdDb2dVertex vertex = it.entity() as OdDb2dVertex;
                if (vertex != null)
                {
                    vertices.Add(GetActualPosition(vertex.position().x, vertex.position().y, parentAttributes));
                }
                it.step();
            }
            if (polyline2d.isClosed())
            {
                vertices.Add(new Vertex(vertices[0].X, vertices[0].Y));
            }
            DumpPolylineCore(vertices, polyline2d, parentAttributes);
        }

        /// <summary>
        /// Draws the spline as a straight polyline through its NURBS control points. The curve
        /// itself is not evaluated, and the weights, knots and degree are read but not used.
        /// </summary>
        private void dumpSpline(OdDbSpline spline, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            LineShape lineShape = new LineShape();
            int degree;
            bool rational, closed, periodic;
            OdGePoint3dArray controlPoints = new OdGePoint3dArray();
            OdGeDoubleArray weights = new OdGeDoubleArray();
            OdGeDoubleArray fitPoints = new OdGeDoubleArray();
            double startU, endU;
            spline.getNurbsData(out degree, out rational, out closed, out periodic, controlPoints, fitPoints, weights, out startU, out endU);

            for (var i = 0; i < controlPoints.Count; i++)
            {
                Vertex vertex = GetActualPosition(controlPoints[i].x, controlPoints[i].y, parentAttributes);
                lineShape.Vertices.Add(vertex);
            }
            // A spline with fewer than two control points yields no feature.
            if (lineShape.Vertices.Count > 1)
            {
                lineShape.Rotate(new PointShape(new Vertex(parentAttributes.Position.x, parentAttributes.Position.y)), parentAttributes.Rotation);
                float width = GetLineWeight(spline, parentAttributes.LineWeight);
                LineStyle lineStyle = LineStyle.CreateSimpleLineStyle(GetColor(spline, parentAttributes.Color), width, GetLineDashStyle(spline), false);
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("LayerName", spline.layer());
                featureStyles.Add(new Feature(lineShape, keyValues), lineStyle);
            }
        }

        private void dumpLine(OdDbLine line, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();
            vertices.Add(GetActualPosition(line.startPoint().x, line.startPoint().y, parentAttributes));
            vertices.Add(GetActualPosition(line.endPoint().x, line.endPoint().y, parentAttributes));
            DumpPolylineCore(vertices, line, parentAttributes);
        }

        /// <summary>
        /// Shared end point for every line-like entity. It builds the LineShape, rotates it,
        /// resolves its width, colour and dash style, and stores it under its layer name.
        /// </summary>
        private void DumpPolylineCore(Collection<Vertex> vertexs, OdDbEntity entity, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            LineShape lineShape = new LineShape(vertexs);
            // One vertex or none cannot form a line, so such input adds nothing to featureStyles.
            if (lineShape.Vertices.Count > 1)
            {
                // GetActualPosition only scales and offsets, so the block's rotation is applied
                // here, about the block's insertion point.
                lineShape.Rotate(new PointShape(new Vertex(parentAttributes.Position.x, parentAttributes.Position.y)), parentAttributes.Rotation);
                float width = GetLineWeight(entity, parentAttributes.LineWeight);
                LineStyle lineStyle = LineStyle.CreateSimpleLineStyle(GetColor(entity, parentAttributes.Color), width, GetLineDashStyle(entity), false);
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("LayerName", entity.layer());
                featureStyles.Add(new Feature(lineShape, keyValues), lineStyle);
            }
        }

        /// <summary>
        /// Turns an entity's line weight into a drawing width. ByBlock takes the weight passed in
        /// from the enclosing block, and ByLayer reads the layer's weight.
        /// </summary>
        private float GetLineWeight(OdDbEntity line, Teigha.Core.LineWeight weight)
        {
            Teigha.Core.LineWeight lineWeight = line.lineWeight();
            switch (lineWeight)
            {
                // A default weight, whether set on the entity or inherited from its layer, becomes
                // k25.
                case Teigha.Core.LineWeight.kLnWtByLwDefault:
                    lineWeight = Teigha.Core.LineWeight.k25;
                    break;

                case Teigha.Core.LineWeight.kLnWtByBlock:
                    lineWeight = weight;
                    break;

                case Teigha.Core.LineWeight.kLnWtByLayer:
                    OdDbLayerTableRecord layer = (OdDbLayerTableRecord)line.layerId().safeOpenObject();
                    lineWeight = layer.lineWeight();
                    if (lineWeight == Teigha.Core.LineWeight.kLnWtByLwDefault)
                    {
                        lineWeight = Teigha.Core.LineWeight.k25;
                    }
                    break;
            }
            // The width is the enum's integer value divided by 25, so an integer value of 50 gives
            // 2.0.
            float lineWidth = Convert.ToSingle((int)lineWeight) / Convert.ToSingle(25);
            // Any result of zero or less is replaced by 0.1, so every line stays visible.
            lineWidth = lineWidth <= 0 ? Convert.ToSingle(0.1) : lineWidth;

            return lineWidth;
        }

        /// <summary>
        /// Resolves the drawing colour. A colour passed in from a block always wins, and only the
        /// default GeoColor counts as "none passed in".
        /// </summary>
        private GeoColor GetColor(OdDbEntity entity, GeoColor color)
        {
            // Entities inside a block reference receive the reference's resolved colour, so this
            // branch mainly runs for entities that are not inside a block.
            if (color == new GeoColor())
            {
                // The ByLayer check compares the colour's text form, and in that case the layer's
                // RGB is used instead of the entity's.
                if (entity.color().ToString().ToUpperInvariant().Equals("BYLAYER"))
                {
                    var layerRecord = (OdDbLayerTableRecord)entity.layerId().safeOpenObject();
                    color = new GeoColor(layerRecord.color().red(), layerRecord.color().green(), layerRecord.color().blue());
                }
                else
                {
                    color = new GeoColor(entity.color().red(), entity.color().green(), entity.color().blue());
                }
                // Pure white (255,255,255) is drawn as black. Every other colour is kept as it is.
                if (color.RedComponent == 255 && color.GreenComponent == 255 && color.BlueComponent == 255)
                {
                    color = new GeoColor(0, 0, 0);
                }
            }
            return color;
        }

        /// <summary>
        /// Cleans the text and stores it with its position, font and parent transform. Nothing is
        /// drawn here, because ConverTextToGeometry turns it into polygons later.
        /// </summary>
        private void dumpText(OdDbText text, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            if (text != null)
            {
                string textString = text.textString().Trim();
                // These control codes are replaced without regard to case. For example, "45%%D"
                // becomes "45°", and %%p and %%c become ± and ∅.
                if (textString.IndexOf("%%d", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    textString = Regex.Replace(textString, "%%d", '\u00b0'.ToString(), RegexOptions.IgnoreCase);
                }
                if (textString.IndexOf("%%p", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    textString = Regex.Replace(textString, "%%p", '\u00b1'.ToString(), RegexOptions.IgnoreCase);
                }
                if (textString.IndexOf("%%c", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    textString = Regex.Replace(textString, "%%c", '\u2205'.ToString(), RegexOptions.IgnoreCase);
                }
                // The triple-percent sequence is replaced by a single percent sign.
                if (textString.Contains("%%%"))
                {
                    textString = textString.Replace("%%%", "%");
                }
                // Text that is empty after trimming and replacement yields nothing.
                if (!textString.Equals(string.Empty))
                {
                    OdGePoint3d position = text.position();
                    Vertex actualPosition = GetActualPosition(position.x, position.y, parentAttributes);
                    OdDbTextStyleTableRecord textStyleTableRecord = (OdDbTextStyleTableRecord)text.textStyle().safeOpenObject();
                    string styleName = string.Empty;
                    bool italic, bold;
                    int charset, typeface;
                    textStyleTableRecord.font(ref styleName, out italic, out bold, out charset, out typeface);
                    CadFontStyle cadFontStyle = new CadFontStyle(styleName, italic, bold, charset, typeface);
                    CadText cadText = new CadText(
                        textString,
                        actualPosition.X,
                        actualPosition.Y,
                        text.height(),
                        text.rotation(),
                        GetColor(text, parentAttributes.Color),
                        cadFontStyle);
                    // The parent insertion point and rotation are kept, so the polygons can be
                    // rotated about the block's insertion point once they exist.
                    cadText.ParentX = parentAttributes.Position.x;
                    cadText.ParentY = parentAttributes.Position.y;
                    cadText.ParentRotation = parentAttributes.Rotation;
                    texts.Add(cadText);
                }
            }
        }

        /// <summary>
        /// Multiline text is exploded into its pieces, and each piece is handled as single-line
        /// text. The direct cast throws if a piece is not an OdDbText.
        /// </summary>
        private void dumpMText(OdDbMText text, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            OdRxObjectPtrArray array = new OdRxObjectPtrArray();
            text.explodeGeometry(array);
            for (int i = 0; i < array.Count; i++)
            {
                dumpText((OdDbText)array[i], parentAttributes);
            }
        }

        /// <summary>
        /// Applies scale first, then offset, and never rotation. With point (2,3), scale (2,2) and
        /// position (10,20), the result is (14,26).
        /// </summary>
        private Vertex GetActualPosition(double x, double y, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            return new Vertex(x * parentAttributes.Scale3D.sx + parentAttributes.Position.x, y * parentAttributes.Scale3D.sy + parentAttributes.Position.y);
        }

        /// <summary>
        /// Returns true when the entity's layer is switched off. Only the on/off flag is read.
        /// </summary>
        private bool CheckAssociatedLayerOffOrNot(OdDbEntity entity)
        {
            var layerRecord = (OdDbLayerTableRecord)entity.layerId().safeOpenObject();
            return layerRecord.isOff();
        }

        #region Block Reference

        /// <summary>
        /// Builds the transform for the block's contents and dumps each entity in its definition
        /// with that transform. It then dumps the attribute texts.
        /// </summary>
        private void dumpBlockRefence(OdDbBlockReference blockReference, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            OdGePoint3d position = blockReference.position();
            GeoColor parentColor = GetColor(blockReference, parentAttributes.Color);
            var blockTableRecord = blockReference.blockTableRecord().openObject() as OdDbBlockTableRecord;

            // A reference placed exactly at its block's origin, within 1e-5 on x and y, is treated
            // as having no offset. The children then sit at the parent's insertion point.
            if (Math.Abs(blockTableRecord.origin().x - position.x) < 0.00001 && Math.Abs(blockTableRecord.origin().y - position.y) < 0.00001)
            {
                position = new OdGePoint3d(0, 0, 0);
            }
            // The insertion point is scaled and offset by the parent, then rotated about the
            // parent's insertion point. The result becomes the Position for the children.
            PointShape actualPosition = new PointShape(GetActualPosition(position.x, position.y, parentAttributes));
            actualPosition.Rotate(new PointShape(parentAttributes.Position.x, parentAttributes.Position.y), parentAttributes.Rotation);
            OdGeScale3d scale = blockReference.scaleFactors();
            // Scales multiply per axis through nesting. A block scaled by 2 inside a block scaled
            // by 3 gives 6.
            OdGeScale3d actualScale = new OdGeScale3d(scale.sx * parentAttributes.Scale3D.sx, scale.sy * parentAttributes.Scale3D.sy, scale.sz * parentAttributes.Scale3D.sz);
            var blockIterator = blockTableRecord.newIterator();

            while (!blockIterator.done())
            {
                // Children inherit the reference's resolved colour and line weight. Their rotation
                // is this block's own angle, converted from radians to degrees, plus the parent's
                // rotation.
                dumpEntity(blockIterator.objectId(), new DwgDxfCadBlockReferenceAttributes(new OdGePoint3d(actualPosition.X, actualPosition.Y, 0), actualScale, parentColor, blockReference.lineWeight(), ArcToLineSegmentsHelper.RadianToDegree(blockReference.rotation()) + parentAttributes.Rotation));
                blockIterator.step();
            }

            var attributeIterator = blockReference.attributeIterator();
            while (!attributeIterator.done())
            {
                var attribute = attributeIterator.entity() as OdDbAttribute;
                if (attribute != null)
                {
                    // Attribute text keeps its own coordinates, with no offset, unit scale and no
                    // inherited colour. It is rotated by the block's own angle about the origin
                    // (0,0).
                    dumpText(attribute, new DwgDxfCadBlockReferenceAttributes(new OdGePoint3d(0, 0, 0), new OdGeScale3d(1, 1, 1), new GeoColor(), blockReference.lineWeight(), ArcToLineSegmentsHelper.RadianToDegree(blockReference.rotation())));
                }
                attributeIterator.step();
            }
        }

        #endregion Block Reference

        #region Overview

        /// <summary>
        /// Only forwards to dumpBlocks.
        /// </summary>
        private void dump(OdDbDatabase pDb)
        {
            dumpBlocks(pDb);
        }

        /// <summary>
        /// Walks the reference's extended data chain and turns each entry into text according to
        /// its DXF type. It returns false if any entry reads exactly "HATCH", and true otherwise,
        /// including when there is no extended data.
        /// </summary>
        private bool Display(OdDbBlockReference blockReference)
        {
            bool isNeedToDump = true;
            OdResBuf buf = blockReference.xData();

            if (buf != null)
            {
                for (; buf != null; buf = buf.next())
                {
                    string bufferString;
                    switch (OdDxfCode._getType(buf.restype()))
                    {
                        case OdDxfCode.Type.Name:
                        case OdDxfCode.Type.String:
                        case OdDxfCode.Type.LayerName:
                            bufferString = buf.getString();
                            break;

                        case OdDxfCode.Type.Bool:
                            bufferString = buf.getBool().ToString();
                            break;

                        case OdDxfCode.Type.Integer8:
                            bufferString = buf.getInt8().ToString();
                            break;

                        case OdDxfCode.Type.Integer16:
                            bufferString = buf.getInt16().ToString();
                            break;

                        case OdDxfCode.Type.Integer32:
                            bufferString = buf.getInt32().ToString();
                            break;

                        case OdDxfCode.Type.Double:
                            bufferString = buf.getDouble().ToString();
                            break;

                        case OdDxfCode.Type.Point:
                            bufferString = buf.getPoint3d().ToString();
                            break;

                        case OdDxfCode.Type.BinaryChunk:
                            bufferString = "<Binary Data>";
                            break;

                        case OdDxfCode.Type.Handle:
                        case OdDxfCode.Type.ObjectId:
                        case OdDxfCode.Type.SoftPointerId:
                        case OdDxfCode.Type.HardPointerId:
                        case OdDxfCode.Type.SoftOwnershipId:
                        case OdDxfCode.Type.HardOwnershipId:
                            bufferString = buf.getHandle().ToString();
                            break;

                        default:
                            bufferString = "Unknown";
                            break;
                    }

                    if (bufferString == "HATCH")
                    {
                        isNeedToDump = false;
                    }
                }
            }
            return isNeedToDump;
        }

        /// <summary>
        /// Turns each collected text into a filled multipolygon through
        /// DwgDxfCadTextToGeometryConverter, placed at the text's position with its font, height
        /// and rotation. Unlike the other features, these carry no LayerName value.
        /// </summary>
        private Dictionary<Feature, Style> ConverTextToGeometry()
        {
            Dictionary<Feature, Style> textStyles = new Dictionary<Feature, Style>();
            foreach (var item in texts)
            {
                DwgDxfCadTextToGeometryConverter convert = new DwgDxfCadTextToGeometryConverter(new Point(item.X, item.Y), item.TextString, item.FontStyle, item.Height, item.Rotation);
                MultipolygonShape multipolygonShape = convert.BuildMultiPolygonShape();
                // Text for which the converter produces no polygons is dropped.
                if (multipolygonShape.Polygons.Count > 0)
                {
                    // The block's rotation is applied last, about the stored parent insertion
                    // point, in the same way DumpPolylineCore rotates lines.
                    multipolygonShape.Rotate(new PointShape(new Vertex(item.ParentX, item.ParentY)), Convert.ToSingle(item.ParentRotation));
                    AreaStyle areaStyle = new AreaStyle(new GeoSolidBrush(item.Color));
                    textStyles.Add(new Feature(multipolygonShape), areaStyle);
                }
            }
            return textStyles;
        }

        #endregion Overview
    }
}
