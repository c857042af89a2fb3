/*
 * Tests the template-based exports. Each exporter receives the Templates folder beside GarveTo.dll
 * and fills a template with TestModel data into a temporary .xlsx. The output's only worksheet is
 * then checked with TestModel.AssertSheet. One test builds its own template whose placeholder
 * names a member the elements lack, and expects the export to throw with that name in its message.
 */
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

        [Fact]
        public void ModelTemplatesGetOneRowPerElement()
        {
            var model = TestModel.Create();
            var connections = new[] { "Element function", "Type", "ID", "Number of Connections", "No. disassembly steps" };
            var materials = new[] { "Element function", "Family Name", "Type", "Material name", "Level", "ID", "Volume (m3)", "Area (m2)", "Material Tonnage" };
            var hazardous = new[] { "Element function", "Type", "ID", "Material name", "Hazardous" };
            // Each tuple pairs an export with its expected header and a row builder, so one loop
            // checks all four. The last two share the hazardous columns, which means
            // ExportExcelFile with the "HazardousMaterialsTemplate" name must give the same sheet
            // as ExportHazardousElementsPerFunction.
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
                using (var workbook = new XLWorkbook(path))
                {
                    // Single throws unless the output holds exactly one worksheet.
                    TestModel.AssertSheet(workbook.Worksheets.Single(), header, model.Elements.Select(values).ToArray());
                }
            }
        }

        [Fact]
        public void IndicatorsTemplateGetsEachElementsIndicators()
        {
            var elements = TestModel.ReusePotentialElements(TestModel.Create());
            string path = TestModel.TempFile(".xlsx");

            // This template overload writes fewer columns than the one in ExcelReportTests: no
            // Material name, Spaces or Product, and ID comes before Sequence no.
            ExportExcelReport.ExportReusePotentialIndicators(TemplatesPath, path, elements);

            using (var workbook = new XLWorkbook(path))
            {
                TestModel.AssertSheet(workbook.Worksheets.Single(),
                new[] { "Element function", "Type", "ID", "Sequence no.", "RP(r1)", "RP(r2)", "RP(a1)", "RP(c1)", "RP(c2)", "RP(L1)", "RP(L2)", "RP(D2)", "RP" },
                elements.Select(e => new object[]
                {
                    e.ElementFunction, e.ElementBasicInfo.TypeName, e.ElementId, e.SequenceNumber,
                    0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, e.ReusePotentialIndicator.TotalRPScore,
                }).ToArray());
            }
        }

        [Fact]
        public void TemplateNamingAMemberTheElementsLackThrowsTheEnginesMessage()
        {
            // TempFile("") is called only to get the temp folder, where the test template is
            // saved.
            string folder = Path.GetDirectoryName(TestModel.TempFile(""));
            // A fresh GUID in the name keeps runs from reusing each other's template file.
            string templateName = "garveto-broken-" + Guid.NewGuid().ToString("N");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Elements");
                sheet.Cell(2, 1).Value = "{{item.WeightInGold}}";
                workbook.NamedRanges.Add("Elements", sheet.Range(2, 1, 2, 1));
                workbook.SaveAs(Path.Combine(folder, templateName + ".xlsx"));
            }

            // xUnit's Assert.Throws matches the exact type, so the export must throw Exception
            // itself, not a subclass.
            var error = Assert.Throws<Exception>(() =>
                ExportExcelReport.ExportExcelFile(folder, TestModel.TempFile(".xlsx"), templateName, TestModel.Create()));
            Assert.Contains("WeightInGold", error.Message);
        }
    }
}
