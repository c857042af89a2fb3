using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using GarveTo.Handlers;
using RbmCommon.Models;
using Xunit;

namespace GarveTo.Tests
{
    public class TemplateExportTests
    {
        /// <summary>
        /// The Templates folder that the build copies beside GarveTo.dll.
        /// </summary>
        static readonly string TemplatesPath = Path.Combine(Path.GetDirectoryName(typeof(ExportExcelReport).Assembly.Location), "Templates");

        /// <summary>
        /// Row 1 holds the header, then one row per item with its values.
        /// </summary>
        static void AssertSheet(string path, string[] header, object[][] rows)
        {
            using (var workbook = new XLWorkbook(path))
            {
                var sheet = workbook.Worksheets.Single();
                Assert.Equal(header, Enumerable.Range(1, header.Length).Select(c => sheet.Cell(1, c).GetString()));
                Assert.Equal(rows.Length + 1, sheet.LastRowUsed().RowNumber());
                for (int r = 0; r < rows.Length; r++)
                {
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        var cell = sheet.Cell(r + 2, c + 1);
                        switch (rows[r][c])
                        {
                            case double number: Assert.Equal(number, cell.GetDouble(), 9); break;
                            case bool flag: Assert.Equal(flag, cell.GetBoolean()); break;
                            default: Assert.Equal(rows[r][c].ToString(), cell.GetString()); break;
                        }
                    }
                }
            }
        }

        [Fact]
        public void ModelTemplatesGetOneRowPerElement()
        {
            var model = TestModel.Create();
            var connections = new[] { "Element function", "Type", "ID", "Number of Connections", "No. disassembly steps" };
            var materials = new[] { "Element function", "Family Name", "Type", "Material name", "Level", "ID", "Volume (m3)", "Area (m2)", "Material Tonnage" };
            var hazardous = new[] { "Element function", "Type", "ID", "Material name", "Hazardous" };
            var exports = new (Action<string> export, string[] header, Func<ElementInfo, object[]> values)[]
            {
                (path => ExportExcelReport.ExportConnectionsPerElement(TemplatesPath, path, model), connections,
                 e => new object[] { e.ElementFunction, e.TypeName, e.ElementId, e.NumberOfConnections, e.DisassemblySteps }),
                (path => ExportExcelReport.ExportElementsPerFunctionUnformatted(TemplatesPath, path, model), materials,
                 e => new object[] { e.ElementFunction, e.FamilyName, e.TypeName, e.Material.Name, e.LevelName, e.ElementId, e.Volume, e.Area, e.MaterialTonnage }),
                (path => ExportExcelReport.ExportHazardousElementsPerFunction(TemplatesPath, path, model), hazardous,
                 e => new object[] { e.ElementFunction, e.TypeName, e.ElementId, e.Material.Name, e.Material.IsHazardousMaterial }),
                (path => ExportExcelReport.ExportExcelFile(TemplatesPath, path, "HazardousMaterialsTemplate", model), hazardous,
                 e => new object[] { e.ElementFunction, e.TypeName, e.ElementId, e.Material.Name, e.Material.IsHazardousMaterial }),
            };

            foreach (var (export, header, values) in exports)
            {
                string path = TestModel.TempFile(".xlsx");
                export(path);
                AssertSheet(path, header, model.Elements.Select(values).ToArray());
            }
        }

        [Fact]
        public void IndicatorsTemplateGetsEachElementsIndicators()
        {
            var elements = TestModel.ReusePotentialElements(TestModel.Create());
            string path = TestModel.TempFile(".xlsx");

            ExportExcelReport.ExportReusePotentialIndicators(TemplatesPath, path, elements);

            AssertSheet(path,
                new[] { "Element function", "Type", "ID", "Sequence no.", "RP(r1)", "RP(r2)", "RP(a1)", "RP(c1)", "RP(c2)", "RP(L1)", "RP(L2)", "RP(D2)", "RP" },
                elements.Select(e => new object[]
                {
                    e.ElementFunction, e.ElementBasicInfo.TypeName, e.ElementId, e.SequenceNumber,
                    0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, e.ReusePotentialIndicator.TotalRPScore,
                }).ToArray());
        }

        [Fact]
        public void TemplateNamingAMemberTheElementsLackThrowsTheEnginesMessage()
        {
            string folder = Path.GetDirectoryName(TestModel.TempFile(""));
            string templateName = "garveto-broken-" + Guid.NewGuid().ToString("N");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Elements");
                sheet.Cell(2, 1).Value = "{{item.WeightInGold}}";
                workbook.NamedRanges.Add("Elements", sheet.Range(2, 1, 2, 1));
                workbook.SaveAs(Path.Combine(folder, templateName + ".xlsx"));
            }

            var error = Assert.Throws<Exception>(() =>
                ExportExcelReport.ExportExcelFile(folder, TestModel.TempFile(".xlsx"), templateName, TestModel.Create()));
            Assert.Contains("WeightInGold", error.Message);
        }
    }
}
