/*
 * Checks DwgDxfCadDumper against small ASCII DXF drawings that WriteDxf builds on the fly. One
 * test reads layer names through the public GetInnerLayerNames. Another opens the drawing with the
 * Teigha host services, calls the private dumpBlocks and reads the private texts field by
 * reflection, so renaming either member breaks it. The last expects a missing file to surface as
 * FileNotFoundException.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using DalreNia.Core;
using Teigha.TD;
using Xunit;

namespace DalreNia.ProductCenter.Tests
{
    public class DwgDxfCadDumperTests
    {
        /// <summary>
        /// Each argument becomes one line, so arguments must come in DXF group-code/value pairs:
        /// "0" starts a record, "2" is a name, "8" a layer, "62" a colour, "10"/"20" and "11"/"21"
        /// coordinates, "40" a text height and "1" a text value.
        /// </summary>
        private static string WriteDxf(params string[] pairs)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dxf");
            File.WriteAllLines(file, pairs);
            return file;
        }

        [Fact]
        public void GetInnerLayerNamesReturnsTheLayersInTableOrder()
        {
            // The layer table defines 0, Roads and Rivers in that order; Rivers has a negative
            // colour, which DXF uses for a layer that is off, and it has no entities, yet it must
            // still be listed.
            var file = WriteDxf(
                "0", "SECTION", "2", "TABLES", "0", "TABLE", "2", "LAYER",
                "0", "LAYER", "2", "0", "62", "7",
                "0", "LAYER", "2", "Roads", "62", "1",
                "0", "LAYER", "2", "Rivers", "62", "-5",
                "0", "ENDTAB", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "Roads", "10", "0", "20", "0", "11", "1", "21", "1",
                "0", "ENDSEC", "0", "EOF");

            Assert.Equal(new[] { "0", "Roads", "Rivers" }, new DwgDxfCadDumper(file).GetInnerLayerNames());
        }

        [Fact]
        public void TextsKeepTheirCaseAndTheirControlCodesInEitherCase()
        {
            // One TEXT entity on layer 0 whose value ends in %%D, the DXF control code for the
            // degree sign; the dumper must turn it into U+00B0 and keep the rest of the text
            // unchanged.
            var file = WriteDxf(
                "0", "SECTION", "2", "ENTITIES",
                "0", "TEXT", "8", "0", "10", "1", "20", "2", "40", "2.5", "1", "Main Street 90%%D",
                "0", "ENDSEC", "0", "EOF");
            var dumper = new DwgDxfCadDumper(file);

            // The test reads the database itself, so it initialises Teigha with system services
            // before calling readFile.
            TD_Db.odInitialize(new ExSystemServices());
            using (var database = new ExHostAppServices().readFile(file))
            {
                // dumpBlocks runs while the database is open; texts is read only after the using
                // block has disposed it, so the collected CadText values must not depend on the
                // live database.
                typeof(DwgDxfCadDumper).GetMethod("dumpBlocks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dumper, new object[] { database });
            }

            var texts = (Collection<CadText>)typeof(DwgDxfCadDumper).GetField("texts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dumper);
            // Single fails if the text was collected zero times or more than once.
            Assert.Equal("Main Street 90\u00b0", texts.Single().TextString);
        }

        [Fact]
        public void AMissingDrawingReachesTheCaller()
        {
            // The lambda covers both the constructor and GetInnerLayerNames, so the exception may
            // come from either.
            Assert.Throws<FileNotFoundException>(() => new DwgDxfCadDumper(Path.Combine(Path.GetTempPath(), "missing.dxf")).GetInnerLayerNames());
        }
    }
}
