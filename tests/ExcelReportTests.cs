using System;
using System.Linq;
using ClosedXML.Excel;
using GarveTo.Handlers;
using RbmCommon.Models;
using Xunit;

namespace GarveTo.Tests
{
    public class ExcelReportTests
    {
        static readonly string[] PrettyHeader =
        {
            "Element function", "Family Name", "Type", "Material name", "Level", "ID", "Spaces", "Product",
            "Sequence Number", "No. disassembly steps", "Number of  Connections", "Total RP", "Recovering LC Option",
            "Volume (m3)", "Area (m2)", "Embodied carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)",
            "Reused Material(m3)", "Material Tonnage", "Reused Material Tonnage",
        };

        static XLWorkbook Export(Action<string, ModelExport> export, ModelExport model)
        {
            string path = TestModel.TempFile(".xlsx");
            export(path, model);
            return new XLWorkbook(path);
        }

        /// <summary>
        /// The Elements sheet: the pretty header, then one row per element with its values.
        /// </summary>
        static void AssertElementsSheet(XLWorkbook workbook, ModelExport model)
        {
            var sheet = workbook.Worksheet("Elements");
            Assert.Equal(PrettyHeader, Enumerable.Range(1, PrettyHeader.Length).Select(c => sheet.Cell(1, c).GetString()));
            Assert.Equal(model.Elements.Count + 1, sheet.LastRowUsed().RowNumber());

            for (int i = 0; i < model.Elements.Count; i++)
            {
                var element = model.Elements[i];
                var row = sheet.Row(i + 2);
                Assert.Equal(element.ElementFunction, row.Cell(1).GetString());
                Assert.Equal(element.FamilyName, row.Cell(2).GetString());
                Assert.Equal(element.TypeName, row.Cell(3).GetString());
                Assert.Equal(element.Material.Name, row.Cell(4).GetString());
                Assert.Equal(element.LevelName, row.Cell(5).GetString());
                Assert.Equal(element.ElementId, row.Cell(6).GetValue<int>());
                Assert.Equal(element.Space == "" ? "Unknown" : element.Space, row.Cell(7).GetString());
                Assert.Equal(element.Product == "" ? "Unknown" : element.Product, row.Cell(8).GetString());
                Assert.Equal(element.TotalRP, row.Cell(12).GetDouble(), 9);
                Assert.Equal(element.Volume, row.Cell(14).GetDouble(), 9);
                Assert.Equal(element.MaterialTonnage, row.Cell(19).GetDouble(), 9);
            }
        }

        static void AssertPivotTables(XLWorkbook workbook, string sheetName, params string[] pivotTableNames)
        {
            Assert.Equal(pivotTableNames, workbook.Worksheet(sheetName).PivotTables.Select(pt => pt.Name));
        }

        [Fact]
        public void CircularityImpactHasTonnageAndCO2PivotTables()
        {
            var model = TestModel.Create();
            using (var workbook = Export(ExportExcelReport.ExportCircularityImpact, model))
            {
                AssertElementsSheet(workbook, model);
                AssertPivotTables(workbook, "Tonnage reuse options", "Tonnage per material", "Tonnage per function");
                AssertPivotTables(workbook, "CO2 reuse options", "CO2 per material", "CO2 per function");
            }
        }

        [Fact]
        public void ElementsPerFunctionHasOverviewPivotTables()
        {
            var model = TestModel.Create();
            using (var workbook = Export(ExportExcelReport.ExportElementsPerFunction, model))
            {
                AssertElementsSheet(workbook, model);
                AssertPivotTables(workbook, "Total per function", "Elements per function");
                AssertPivotTables(workbook, "Family overview", "Family Overview");
                AssertPivotTables(workbook, "Material overview", "Material Overview");
                AssertPivotTables(workbook, "General overview", "Overview");
                AssertPivotTables(workbook, "Material per spaces", "Spaces Overview");
            }
        }

        [Fact]
        public void MaterialsPerLevelHasLevelPivotTable()
        {
            var model = TestModel.Create();
            using (var workbook = Export(ExportExcelReport.ExportMaterialsPerLevel, model))
            {
                AssertElementsSheet(workbook, model);
                AssertPivotTables(workbook, "Materials per level", "Materials per level");
            }
        }

        [Fact]
        public void MaterialsPerSpacesHasSpacesPivotTable()
        {
            var model = TestModel.Create();
            using (var workbook = Export(ExportExcelReport.ExportMaterialsPerSpaces, model))
            {
                AssertElementsSheet(workbook, model);
                AssertPivotTables(workbook, "Materials per spaces", "Spaces Overview");
            }
        }

        [Fact]
        public void ReusePotentialIndicatorsListEachElementWithItsIndicators()
        {
            var elements = TestModel.ReusePotentialElements(TestModel.Create());
            string path = TestModel.TempFile(".xlsx");

            ExportExcelReport.ExportReusePotentialIndicators(path, elements);

            using (var workbook = new XLWorkbook(path))
            {
                var sheet = workbook.Worksheet("Elements");
                Assert.Equal(
                    new[] { "Element function", "Type", "Material name", "Sequence no.", "ID/Count", "Spaces", "Product",
                            "RP(r1)", "RP(r2)", "RP(a1)", "RP(c1)", "RP(c2)", "RP(L1)", "RP(L2)", "RP(D2)", "RP" },
                    Enumerable.Range(1, 16).Select(c => sheet.Cell(1, c).GetString()));
                Assert.Equal(elements.Count + 1, sheet.LastRowUsed().RowNumber());
                for (int i = 0; i < elements.Count; i++)
                {
                    var row = sheet.Row(i + 2);
                    Assert.Equal(elements[i].ElementBasicInfo.TypeName, row.Cell(2).GetString());
                    Assert.Equal(elements[i].ElementBasicInfo.Material.Name, row.Cell(3).GetString());
                    Assert.Equal(i + 1, row.Cell(4).GetValue<int>());
                    Assert.Equal(elements[i].ElementId, row.Cell(5).GetValue<int>());
                    Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, elements[i].ElementBasicInfo.TotalRP },
                                 Enumerable.Range(8, 9).Select(c => row.Cell(c).GetDouble()));
                }
                AssertPivotTables(workbook, "RP Overview", "RP Indicators");
            }
        }
    }
}
