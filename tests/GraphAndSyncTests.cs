/*
 * Tests the graph colours and the JSON writers. Node colours from ConnectionNodeColor are checked
 * against RBMElementColor's thresholds and shades, and edge colours from ConnectionEdgeColor
 * against the per-subtype RGB table. Output from ExportGraphHandler and SynchronizeDataHandler is
 * read back with Newtonsoft.Json. Round trips are compared by serializing both sides again, so any
 * serialized property that changes fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveTo.Handlers;
using GarveTo.Helpers;
using Microsoft.Msagl.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RbmCommon.Interfaces;
using RbmCommon.Models;
using Xunit;

namespace GarveTo.Tests
{
    public class GraphAndSyncTests
    {
        /// <summary>
        /// Builds the expected colour from the shared shade tuples, so the test follows any change
        /// to RBMElementColor's shades.
        /// </summary>
        static Color ColorOf((byte, byte, byte) shade) => new Color(shade.Item1, shade.Item2, shade.Item3);

        [Fact]
        public void NodeColorTurnsYellowThenRedAtTheThresholds()
        {
            var nodeColor = new ConnectionNodeColor();
            int yellow = RBMElementColor<Color>.YellowFromConnectionCount;
            int red = RBMElementColor<Color>.RedFromConnectionCount;
            var green = ColorOf(RBMElementColor<Color>.GreenShade);

            // With thresholds 3 and 6, counts 0 and 2 are expected green, 3 and 5 yellow, and 6
            // red. This checks both sides of each boundary.
            Assert.Equal(green, nodeColor.GetColorByConnectionCount(0));
            Assert.Equal(green, nodeColor.GetColorByConnectionCount(yellow - 1));
            Assert.Equal(ColorOf(RBMElementColor<Color>.YellowShade), nodeColor.GetColorByConnectionCount(yellow));
            Assert.Equal(ColorOf(RBMElementColor<Color>.YellowShade), nodeColor.GetColorByConnectionCount(red - 1));
            Assert.Equal(ColorOf(RBMElementColor<Color>.RedShade), nodeColor.GetColorByConnectionCount(red));
        }

        [Fact]
        public void EveryConnectionSubTypeHasItsOwnEdgeColor()
        {
            var edgeColor = new ConnectionEdgeColor();
            // Enum.GetValues covers all eight subtypes, so a subtype with no entry in
            // ConnectionColorAsRGBBytes fails the loop.
            var types = (ConnectionSubType[])Enum.GetValues(typeof(ConnectionSubType));

            foreach (var type in types)
            {
                byte[] rgb = ConnectionSubTypesColors.ConnectionColorAsRGBBytes[type];
                Assert.Equal(new Color(rgb[0], rgb[1], rgb[2]), edgeColor.GetColor(type));
            }
            // Equal counts after Distinct mean no two subtypes share an edge colour.
            Assert.Equal(types.Length, types.Select(edgeColor.GetColor).Distinct().Count());
        }

        [Fact]
        public void ExportGraphWritesTheConnectionsToTheDesktop()
        {
            var elements = TestModel.Create().Elements;
            // Element 101 links to 102 and 103 with different subtypes. The second entry leaves
            // DrawElementConnections at its default of false.
            var connections = new List<ExportConnectionData>
            {
                new ExportConnectionData { Function = "Wall", BasicInfo = elements[0], DrawElementConnections = true,
                                           Connections = { { 102, ConnectionSubType.Bolted }, { 103, ConnectionSubType.Mortared } } },
                new ExportConnectionData { Function = "Wall", BasicInfo = elements[1], Connections = { { 101, ConnectionSubType.Bolted } } },
            };
            // ExportGraph takes no path and writes exportedConn.json to the Desktop folder.
            // CreateDirectory makes sure that folder exists on machines that lack it, and does
            // nothing if it is already there.
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            Directory.CreateDirectory(desktop);

            ExportGraphHandler.ExportGraph(connections);

            var readBack = JsonConvert.DeserializeObject<List<ExportConnectionData>>(File.ReadAllText(Path.Combine(desktop, "exportedConn.json")));
            Assert.Equal(JsonConvert.SerializeObject(connections), JsonConvert.SerializeObject(readBack));
            // The int keys of Connections travel as JSON property names. This checks that key 103
            // comes back with its enum value.
            Assert.Equal(ConnectionSubType.Mortared, readBack[0].Connections[103]);
        }

        [Fact]
        public void ModelExportJsonReadsBackWhole()
        {
            var model = TestModel.Create();
            string path = TestModel.TempFile(".json");

            SynchronizeDataHandler.SynchronizeDataToJsonFile(path, model);

            var readBack = JsonConvert.DeserializeObject<ModelExport>(File.ReadAllText(path));
            Assert.Equal(JsonConvert.SerializeObject(model), JsonConvert.SerializeObject(readBack));
            // Elements[1] is element 102, the only one with the hazardous material, so this
            // confirms the nested material survives.
            Assert.Equal("Asbestos cement", readBack.Elements[1].Material.Name);
        }

        [Fact]
        public void DDCJsonHasEachElementsValuesAndLeavesNullsOut()
        {
            var model = TestModel.Create();
            string path = TestModel.TempFile(".json");

            SynchronizeDataHandler.SynchronizeDataToDDCJsonFile(path, model);

            // The DDC file is a top-level array with one object per element, in model order.
            var ddc = JArray.Parse(File.ReadAllText(path));
            Assert.Equal(model.Elements.Count, ddc.Count);
            for (int i = 0; i < ddc.Count; i++)
            {
                var element = model.Elements[i];
                var json = (JObject)ddc[i];
                Assert.Equal(element.ElementId, (int)json["revitId"]);
                Assert.Equal(element.TypeName, (string)json["name"]);
                Assert.Equal(element.TotalRP, (double)json["reusePotential"]);
                Assert.Equal(element.Material.IsHazardousMaterial, (bool)json["isHazard"]);
                Assert.Equal(element.MaterialTonnage, (double)json["materials"][0]["mass"]);
                Assert.Equal(element.Volume, (double)json["materials"][0]["volume"]);
                Assert.Equal(element.Material.Name, (string)json["materials"][0]["materialType"]["name"]);
                // A JObject's indexer gives null for a missing property, so these lines require
                // the properties to be left out. The second line also needs elementType and
                // circularityValue to be present, since indexing a null token would throw.
                Assert.Null(json["ifcId"]);
                Assert.Null(json["elementType"]["circularityValue"]["marketValue"]);
            }
        }

        [Fact]
        public void WriteToJsonFileWritesTheDictionary()
        {
            var data = new Dictionary<int, string> { { 101, "Wall 200" }, { 103, "Slab 250" } };
            string path = TestModel.TempFile(".json");

            SynchronizeDataHandler.WriteToJsonFile(path, data);

            // Assert.Equal compares the two dictionaries by their entries, not by reference.
            Assert.Equal(data, JsonConvert.DeserializeObject<Dictionary<int, string>>(File.ReadAllText(path)));
        }
    }
}
