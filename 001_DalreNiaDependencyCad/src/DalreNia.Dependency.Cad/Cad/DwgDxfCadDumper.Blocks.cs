/*
 * Walks every entity in the drawing's model space and hands each one to dumpEntity with a starting
 * set of block-reference attributes. GetLineDashStyle maps an entity's linetype name onto one of
 * the dash styles by matching substrings.
 */
using Teigha.Core;
using Teigha.TD;

namespace DalreNia.Core
{
    internal partial class DwgDxfCadDumper
    {
        private void dumpBlocks(OdDbDatabase pDb)
        {
            var modelSpace = (OdDbBlockTableRecord)pDb.getModelSpaceId().safeOpenObject();
            // Model-space entities sit under no block reference, so they start from an origin
            // insertion point, unit scale, a default color and ByLayer line weight.
            var rootAttributes = new DwgDxfCadBlockReferenceAttributes(new OdGePoint3d(0, 0, 0), new OdGeScale3d(1, 1, 1), new GeoColor(), Teigha.Core.LineWeight.kLnWtByLayer, 0);
            var entityIterator = modelSpace.newIterator();
            while (!entityIterator.done())
            {
                dumpEntity(entityIterator.objectId(), rootAttributes);
                entityIterator.step();
            }
        }

        private LineDashStyle GetLineDashStyle(OdDbEntity entity)
        {
            // Names are compared in upper case, and BYLAYER is first replaced by the name of the
            // layer's linetype.
            var linetype = entity.linetype().ToUpperInvariant();
            if (linetype == "BYLAYER")
            {
                var layer = (OdDbLayerTableRecord)entity.layerId().safeOpenObject();
                linetype = ((OdDbSymbolTableRecord)layer.linetypeObjectId().safeOpenObject()).getName().ToUpperInvariant();
            }

            // The tests run from the longest pattern down, because DASHDOTDOT also contains
            // DASHDOT and DASH. For example, "DASHDOT2" fails this test, matches the next one and
            // gives DashDot, while "CONTINUOUS" matches nothing and gives Solid.
            if (linetype.Contains("DASHDOTDOT") || linetype.Contains("DIVIDE"))
            {
                return LineDashStyle.DashDotDot;
            }

            if (linetype.Contains("DASHDOT") || linetype.Contains("CENTER"))
            {
                return LineDashStyle.DashDot;
            }

            if (linetype.Contains("DASH") || linetype.Contains("HIDDEN"))
            {
                return LineDashStyle.Dash;
            }

            return linetype.Contains("DOT") ? LineDashStyle.Dot : LineDashStyle.Solid;
        }
    }
}
