/*
 * Tests the Excel reports that ExportExcelReport writes without a template. Each model test builds
 * a model from TestModel, has an exporter write it to a fresh temporary .xlsx and reopens it with
 * ClosedXML. It then checks the Elements sheet row by row and the names of the pivot tables on
 * each report sheet. The reuse potential test calls its exporter directly, because that exporter
 * takes a list of ReusePotentialElement rather than a model. One test grows the Total RP values to
 * push the function pivot tables down, and checks that they stay clear of the material pivot
 * tables.
 */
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
        /// <summary>
        /// Header expected on the Elements sheet of every model report. AssertSheet compares the
        /// text exactly, so the double space in "Number of  Connections" must match what the
        /// exporter writes.
        /// </summary>
        static readonly string[] PrettyHeader =
        {
            "Element function", "Family Name", "Type", "Material name", "Level", "ID", "Spaces", "Product",
            "Sequence Number", "No. disassembly steps", "Number of  Connections", "Total RP", "Recovering LC Option",
            "Volume (m3)", "Area (m2)", "Embodied carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)",
            "Reused Material(m3)", "Material Tonnage", "Reused Material Tonnage",
        };

        /// <summary>
        /// Returns an open workbook that the caller must dispose with using. The .xlsx stays in the
        /// temp folder after the test.
        /// </summary>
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
            // The values follow PrettyHeader's column order. An empty Space or Product is expected
            // as "Unknown", which TestModel's element 103 exercises. Doubles are compared to 9
            // decimal places, while ints and the string DisassemblySteps are compared as text.
            TestModel.AssertSheet(workbook.Worksheet("Elements"), PrettyHeader, model.Elements.Select(e => new object[]
            {
                e.ElementFunction, e.FamilyName, e.TypeName, e.Material.Name, e.LevelName, e.ElementId,
                e.Space == "" ? "Unknown" : e.Space, e.Product == "" ? "Unknown" : e.Product,
                e.AssemblySequenceNumber, e.DisassemblySteps, e.NumberOfConnections, e.TotalRP, e.RecoveringLCOption,
                e.Volume, e.Area, e.EmbodiedCarbon, e.ReusedCarbon, e.ReusedMaterial, e.MaterialTonnage, e.ReusedMaterialTonnage,
            }).ToArray());
        }

        static void AssertPivotTables(XLWorkbook workbook, string sheetName, params string[] pivotTableNames)
        {
            // Assert.Equal compares sequences in order, so the sheet must hold exactly these pivot
            // tables, in this order, with no others.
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

        /// <summary>
        /// The material pivot tables list each Total RP value on two rows, below their report filter and header
        /// (rows 1 to 4), with two grand total rows: the function pivot tables start below them.
        /// </summary>
        [Fact]
        public void CircularityImpactPlacesFunctionPivotTablesBelowMaterialPivotTables()
        {
            // Seven copies of TestModel's three elements give 21 elements, and each Create call
            // returns new objects. TotalRP = i / 21.0 then gives 21 distinct values, from 0 up to
            // 20/21.
            var model = new ModelExport();
            for (int i = 0; i < 7; i++)
                model.Elements.AddRange(TestModel.Create().Elements);
            for (int i = 0; i < model.Elements.Count; i++)
                model.Elements[i].TotalRP = i / 21.0;

            using (var workbook = Export(ExportExcelReport.ExportCircularityImpact, model))
            {
                // The material pivot table takes 4 rows of filter and header, plus 2 rows for each
                // of the 21 values (42), plus 2 grand total rows: 4 + 42 + 2 = 48. So the function
                // pivot table must start on row 49 or lower.
                int lastMaterialPivotRow = 4 + 2 * 21 + 2;
                Assert.True(workbook.Worksheet("Tonnage reuse options").PivotTable("Tonnage per function").TargetCell.Address.RowNumber > lastMaterialPivotRow);
                Assert.True(workbook.Worksheet("CO2 reuse options").PivotTable("CO2 per function").TargetCell.Address.RowNumber > lastMaterialPivotRow);
            }
        }

        [Fact]
        public void ElementsPerFunctionHasOverviewPivotTables()
        {
            var model = TestModel.Create();
            // Sheet names and pivot table names differ in case, for example the "Family overview"
            // sheet holds "Family Overview". Both are compared exactly.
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
            // Indicators R1 to R8 are fixed at 0.1 to 0.8, and TotalRPScore copies each element's
            // TotalRP. This explains the literal expected values below.
            var elements = TestModel.ReusePotentialElements(TestModel.Create());
            string path = TestModel.TempFile(".xlsx");

            // This overload takes no template folder. Its Spaces and Product columns are expected
            // raw, so element 103 gives empty text, not "Unknown" as on the model reports.
            ExportExcelReport.ExportReusePotentialIndicators(path, elements);

            using (var workbook = new XLWorkbook(path))
            {
                TestModel.AssertSheet(workbook.Worksheet("Elements"),
                    new[] { "Element function", "Type", "Material name", "Sequence no.", "ID/Count", "Spaces", "Product",
                            "RP(r1)", "RP(r2)", "RP(a1)", "RP(c1)", "RP(c2)", "RP(L1)", "RP(L2)", "RP(D2)", "RP" },
                    elements.Select(e => new object[]
                    {
                        e.ElementFunction, e.ElementBasicInfo.TypeName, e.ElementBasicInfo.Material.Name, e.SequenceNumber, e.ElementId,
                        e.ElementBasicInfo.Space, e.ElementBasicInfo.Product, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, e.ReusePotentialIndicator.TotalRPScore,
                    }).ToArray());
                AssertPivotTables(workbook, "RP Overview", "RP Indicators");
            }
        }
    }
}
