/*
 * Builds Excel workbooks with ClosedXML from a model's elements. Each public export writes one row
 * per element into a table named Elements on the first sheet and renames its header cells. It then
 * adds sheets whose pivot tables all use that table's range as their source. The private Generate
 * methods each place one pivot table on a given sheet and choose its row fields, value fields and
 * summaries by header text, so the headers must already hold their final titles before any
 * Generate method runs. The four exports that take a ModelExport share PrepareData and
 * UpdateColumnNames, while the reuse potential export builds its own sixteen-column table and
 * headers. Every export activates one tab and saves to the given path inside a using block that
 * disposes the workbook.
 */
using ClosedXML.Excel;
using RbmCommon.Models;
using GarveTo.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveTo.Helpers
{
    /// <summary>
    /// Holds no state: each export call creates, fills and saves its own workbook, so calls do not
    /// affect one another.
    /// </summary>
    static class GenerateExcelReportHelper
    {
        /// <summary>
        /// Places the tonnage-per-material pivot at A1. It has one row group per Total RP value in
        /// ascending order and one column per material name. The two tonnage fields carry no
        /// explicit summary, so ClosedXML sums them, and they show three decimals. Each Total RP
        /// value takes two rows, one per value field, and RowBelowReuseOptionsPivotTable relies on
        /// that count when it places the per-function table under this one.
        /// </summary>
        private static IXLPivotTable GenerateTonnagePerMaterialReuseOptionsPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Tonnage per material", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            // Total RP is the outer row field, sorted ascending, with its label cells aligned
            // left.
            pt.RowLabels.Add("Total RP").SetCustomName("Total RP").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            // {{Values}} is ClosedXML's placeholder for the data fields as a group; placed among
            // the row fields, it stacks the two tonnage sums beneath each Total RP item instead of
            // putting them side by side.
            pt.RowLabels.Add("{{Values}}");

            // Spreads the materials across columns; with column grand totals on, a total column
            // follows the last material.
            pt.ColumnLabels.Add("Material name", "Material name");

            // The format "0.000" shows three decimals only on display, for example 12.3456 appears
            // as 12.346 while the cell keeps the full value.
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            // Subtotals for each group are placed at the bottom of that group rather than on its
            // header row.
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.MergeAndCenterWithLabels = true;
            // This assignment comes after the false set just after creation, so the table is saved
            // with the classic layout.
            pt.ClassicPivotTableLayout = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            // Lets the reader narrow the table to one element function. Per the summary on
            // RowBelowReuseOptionsPivotTable, the filter and a blank row sit above the table and
            // are part of the rows the per-function table must clear, so adding a second filter
            // here would need that count changed too.
            pt.ReportFilters.Add("Element function");

            return pt;
        }

        /// <summary>
        /// Same fields and totals as the per-material tonnage table, but split into columns by
        /// element function and with no report filter. It shares the sheet and source range with
        /// the per-material table, so it starts at a computed row in column A to avoid overlapping
        /// it.
        /// </summary>
        private static IXLPivotTable GenerateTonnagePerFunctionReuseOptionsPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            // The start row comes from the data, not from the first table; for example 20 distinct
            // Total RP values give 2 × 20 + 8 = 48, so this table starts at A48.
            var pt = sheet.PivotTables.Add("Tonnage per function", sheet.Cell(RowBelowReuseOptionsPivotTable(tableRange), 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            pt.RowLabels.Add("Total RP").SetCustomName("Total RP").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("{{Values}}");

            pt.ColumnLabels.Add("Element function", "Element function");

            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.MergeAndCenterWithLabels = true;
            pt.ClassicPivotTableLayout = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;

            return pt;
        }

        /// <summary>
        /// Carbon counterpart of the tonnage-per-material table: Total RP rows, one column per
        /// material, and summed embodied and avoided carbon. It has the same Element function
        /// report filter and the same two-rows-per-value shape. Unlike the other reuse tables, its
        /// Total RP label is not set to left alignment.
        /// </summary>
        private static IXLPivotTable GenerateCO2PerMaterialReuseOptionsPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("CO2 per material", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            var rp_row = pt.RowLabels.Add("Total RP").SetCustomName("Total RP").SetSort(XLPivotSortType.Ascending);
            pt.RowLabels.Add("{{Values}}");
            pt.ColumnLabels.Add("Material name", "Material name");

            // Both carbon fields are summed by default, so each cell totals the carbon values of
            // every element in that Total RP and material group.
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";

            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.MergeAndCenterWithLabels = true;
            pt.ClassicPivotTableLayout = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            // Added last, as in the tonnage table; the filter and blank row above the table are
            // part of the height the per-function table below must clear.
            pt.ReportFilters.Add("Element function");

            return pt;
        }

        /// <summary>
        /// Carbon counterpart of the tonnage-per-function table: Total RP rows, one column per
        /// element function, summed embodied and avoided carbon, and no report filter. It is placed
        /// below the per-material table on the same sheet.
        /// </summary>
        private static IXLPivotTable GenerateCO2PerFunctionReuseOptionsPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("CO2 per function", sheet.Cell(RowBelowReuseOptionsPivotTable(tableRange), 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            pt.RowLabels.Add("Total RP").SetCustomName("Total RP").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("{{Values}}");

            // Here the column field labels are also aligned left, in addition to the Total RP row
            // labels.
            pt.ColumnLabels.Add("Element function", "Element function").StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;

            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";

            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.MergeAndCenterWithLabels = true;
            pt.ClassicPivotTableLayout = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;

            return pt;
        }
        /// <summary>
        /// The row below a reuse options pivot table at row 1: its report filter and a blank row, two header rows,
        /// two rows for each distinct Total RP value, two grand total rows, then a blank row; row 30 at the least.
        /// </summary>
        private static int RowBelowReuseOptionsPivotTable(IXLRange tableRange)
        {
            // Finds the range column whose first cell equals ExcelData.TotalRPColumnName, skips
            // that header cell, and counts distinct cell values; for example 0.5, 0.5, 0.7 and 0.9
            // count as 3.
            int totalRPValues = tableRange.FindColumn(c => c.FirstCell().GetString() == ExcelData.TotalRPColumnName).Cells().Skip(1).Select(c => c.Value).Distinct().Count();
            // Two rows per value plus eight fixed rows: 3 values give 14, so the floor of 30 wins,
            // and 12 values give 32.
            return Math.Max(30, 2 * totalRPValues + 8);
        }
        /// <summary>
        /// Writes the element table, then a "Tonnage reuse options" sheet and a "CO2 reuse options"
        /// sheet, each holding a per-material pivot at the top and a per-function pivot below it.
        /// </summary>
        public static void ExportCircularityImpact(string path, ModelExport modelExport)
        {
            using (var wb = new XLWorkbook())
            {
                IXLWorksheet elementSheet = wb.Worksheets.Add("Elements");

                // Deferred LINQ query: modelExport.Elements is read only when InsertTable
                // enumerates it on the next step.
                IEnumerable<ExcelData> dicts = PrepareData(modelExport);

                // Writes a header row and then one data row per element from row 2, as a table
                // named Elements; its range becomes the source for every pivot in this workbook.
                var table = elementSheet.Cell(1, 1).InsertTable(dicts, "Elements");
                // Sheet-wide alignment, so every cell, including the table, is left aligned and
                // vertically centred.
                elementSheet.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

                elementSheet.Row(1).Style.Alignment.WrapText = false;
                // The header font size is set before UpdateColumnNames, so the column autofit done
                // there measures headers at 12 points.
                elementSheet.Row(1).Style.Font.FontSize = 12;
                elementSheet.Row(1).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                // Keeps the header row visible while scrolling through the element rows.
                elementSheet.SheetView.FreezeRows(1);

                // Must run before any pivot is built. Pivot fields are looked up by header text
                // such as "Total RP" and "Material Tonnage", and RowBelowReuseOptionsPivotTable
                // finds its column by header text too. Those names are the titles written here.
                UpdateColumnNames(elementSheet);
                // The range covers the header row and all data rows, and each pivot reads its
                // field names from that header row.
                IXLRange columnHeaderRange = table.AsRange();

                // Tonnage reused options
                IXLWorksheet materialTonnageReuseOptionsWs = wb.Worksheets.Add("Tonnage reuse options");
                // A base width of 15 is set first and columns A to C are then overridden, so these
                // lines must keep this order for the wider values to stick.
                materialTonnageReuseOptionsWs.Columns().Width = 15;
                materialTonnageReuseOptionsWs.Column(1).Width = 17;
                materialTonnageReuseOptionsWs.Column(2).Width = 20;
                materialTonnageReuseOptionsWs.Column(3).Width = 20;
                materialTonnageReuseOptionsWs.Row(4).Style.Alignment.WrapText = false;
                materialTonnageReuseOptionsWs.Row(24).Style.Alignment.WrapText = false;
                // Both tonnage tables go on the same sheet and read the same range; the
                // per-function one is placed from the data's Total RP count, so the order of these
                // two calls does not change where either table lands.
                var materialReusePT = GenerateTonnagePerMaterialReuseOptionsPivotTable(ref materialTonnageReuseOptionsWs, columnHeaderRange);
                // Turns off the preserve-formatting-on-update option for this pivot, as is done
                // for most pivots in this file.
                materialReusePT.PreserveCellFormatting = false;
                var functionReusePT = GenerateTonnagePerFunctionReuseOptionsPivotTable(ref materialTonnageReuseOptionsWs, columnHeaderRange);
                functionReusePT.PreserveCellFormatting = false;

                // CO2 reused options
                IXLWorksheet co2MaterialReusePT = wb.Worksheets.Add("CO2 reuse options");
                // Same pair of tables for carbon values; here the column widths are set after the
                // pivots, with the same values as on the tonnage sheet.
                var co2MaterialPT = GenerateCO2PerMaterialReuseOptionsPivotTable(ref co2MaterialReusePT, columnHeaderRange);
                co2MaterialPT.PreserveCellFormatting = false;
                var co2FunctionPT = GenerateCO2PerFunctionReuseOptionsPivotTable(ref co2MaterialReusePT, columnHeaderRange);
                co2FunctionPT.PreserveCellFormatting = false;
                co2MaterialReusePT.Columns().Width = 15;
                co2MaterialReusePT.Column(1).Width = 17;
                co2MaterialReusePT.Column(2).Width = 20;
                co2MaterialReusePT.Column(3).Width = 20;
                co2MaterialReusePT.Row(4).Style.Alignment.WrapText = false;
                co2MaterialReusePT.Row(24).Style.Alignment.WrapText = false;

                // Makes the Elements tab the one shown when the file is opened, even though other
                // sheets were added after it.
                elementSheet.SetTabActive();
                // Saves inside the using block, before the workbook is disposed.
                wb.SaveAs(path);
            }
        }
        /// <summary>
        /// Writes the element table and five pivot sheets over it: totals per function, family
        /// overview, material overview, general overview and materials per spaces. All five pivots
        /// share the same range, so they see the same element rows.
        /// </summary>
        public static void ExportMaterialsPerElement(string path, ModelExport modelExport)
        {
            using (var wb = new XLWorkbook())
            {
                IXLWorksheet elementSheet = wb.Worksheets.Add("Elements");

                var dicts = PrepareData(modelExport);

                var table = elementSheet.Cell(1, 1).InsertTable(dicts, "Elements");
                elementSheet.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

                elementSheet.Row(1).Style.Alignment.WrapText = false;
                elementSheet.Row(1).Style.Font.FontSize = 12;
                elementSheet.Row(1).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.SheetView.FreezeRows(1);

                UpdateColumnNames(elementSheet);
                IXLRange columnHeaderRange = table.AsRange();

                // Elements per function worksheet
                IXLWorksheet elementsPerFunctionSheet = wb.Worksheets.Add("Total per function");
                // Compact pivot with one row per element function and nine value columns.
                var ept = GenerateMaterialsPerElementFunctionPivotTable(ref elementsPerFunctionSheet, columnHeaderRange);
                ept.PreserveCellFormatting = false;
                // Column A holds the function labels; the next nine widths line up with the nine
                // value fields in the order they are added.
                elementsPerFunctionSheet.Column(1).Width = 30;
                elementsPerFunctionSheet.Column(2).Width = 12;
                elementsPerFunctionSheet.Column(3).Width = 12;
                elementsPerFunctionSheet.Column(4).Width = 15;
                elementsPerFunctionSheet.Column(5).Width = 15;
                elementsPerFunctionSheet.Column(6).Width = 30;
                elementsPerFunctionSheet.Column(7).Width = 30;
                elementsPerFunctionSheet.Column(8).Width = 22;
                elementsPerFunctionSheet.Column(9).Width = 14;
                elementsPerFunctionSheet.Column(10).Width = 22;


                // Family Overview per function
                IXLWorksheet famOverviewSheet = wb.Worksheets.Add("Family overview");
                // No PreserveCellFormatting line follows here because
                // GenerateFamilyOverviewPivotTable already sets it.
                var famOverview = GenerateFamilyOverviewPivotTable(ref famOverviewSheet, columnHeaderRange);
                // Column A is wider here because the outline layout lists family names under each
                // function.
                famOverviewSheet.Column(1).Width = 50;
                famOverviewSheet.Column(2).Width = 12;
                famOverviewSheet.Column(3).Width = 12;
                famOverviewSheet.Column(4).Width = 15;
                famOverviewSheet.Column(5).Width = 15;
                famOverviewSheet.Column(6).Width = 30;
                famOverviewSheet.Column(7).Width = 30;
                famOverviewSheet.Column(8).Width = 22;
                famOverviewSheet.Column(9).Width = 14;
                famOverviewSheet.Column(10).Width = 22;

                // Material Overview
                IXLWorksheet materialOverviewSheet = wb.Worksheets.Add("Material overview");
                // GenerateMaterialOverviewPivotTable also sets PreserveCellFormatting itself.
                var materialOverview = GenerateMaterialOverviewPivotTable(ref materialOverviewSheet, columnHeaderRange);
                materialOverviewSheet.Column(1).Width = 50;
                materialOverviewSheet.Column(2).Width = 12;
                materialOverviewSheet.Column(3).Width = 12;
                materialOverviewSheet.Column(4).Width = 15;
                materialOverviewSheet.Column(5).Width = 15;
                materialOverviewSheet.Column(6).Width = 30;
                materialOverviewSheet.Column(7).Width = 30;
                materialOverviewSheet.Column(8).Width = 22;
                materialOverviewSheet.Column(9).Width = 14;
                materialOverviewSheet.Column(10).Width = 22;

                // General overview
                IXLWorksheet overviewSheet = wb.Worksheets.Add("General overview");
                // The general overview nests five row fields from element function down to
                // recovering option, in tabular layout.
                var pt = GenerateOverviewPivotTable(ref overviewSheet, columnHeaderRange);
                pt.PreserveCellFormatting = false;
                // A base width of 16 is set first, then columns A to J are overridden one by one.
                overviewSheet.Columns().Width = 16;
                overviewSheet.Column(1).Width = 50;
                overviewSheet.Column(2).Width = 12;
                overviewSheet.Column(3).Width = 12;
                overviewSheet.Column(4).Width = 15;
                overviewSheet.Column(5).Width = 15;
                overviewSheet.Column(6).Width = 30;
                overviewSheet.Column(7).Width = 30;
                overviewSheet.Column(8).Width = 22;
                overviewSheet.Column(9).Width = 14;
                overviewSheet.Column(10).Width = 22;

                // Materials per spaces
                IXLWorksheet spacesSheet = wb.Worksheets.Add("Material per spaces");
                // The same generator is used by ExportMaterialsPerSpaces; here it is one of five
                // sheets rather than the only pivot sheet.
                var spacesPT = GenerateMaterialsPerSpacesPivotTable(ref spacesSheet, columnHeaderRange);
                spacesSheet.Column(1).Width = 50;
                spacesSheet.Column(2).Width = 12;
                spacesSheet.Column(3).Width = 12;
                spacesSheet.Column(4).Width = 15;
                spacesSheet.Column(5).Width = 15;
                spacesSheet.Column(6).Width = 30;
                spacesSheet.Column(7).Width = 30;
                spacesSheet.Column(8).Width = 22;
                spacesSheet.Column(9).Width = 14;
                spacesSheet.Column(10).Width = 22;

                elementSheet.SetTabActive();
                wb.SaveAs(path);
            }
        }
        /// <summary>
        /// Builds one table at A1 with only {{Values}} as a row field, so the nine value fields are
        /// listed down one column with a single total each and no grouping. An Element function
        /// report filter narrows those totals to one function.
        /// </summary>
        private static IXLPivotTable GenerateMaterialsPerElementGrandTotalPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Grand Total", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            pt.RowLabels.Add("{{Values}}");

            // Count counts the non-empty ID cells, which gives the number of elements; the caption
            // "Element count" replaces the field name.
            pt.Values.Add("ID", "Element count").SetSummaryFormula(XLPivotSummary.Count);
            // Averaged rather than summed, so the result stays a per-element score; for example
            // scores 0.4 and 0.8 show 0.600.
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.MergeAndCenterWithLabels = true;
            pt.ClassicPivotTableLayout = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.ReportFilters.Add("Element function");
            return pt;
        }

        /// <summary>
        /// Places a tabular pivot at A1 whose rows nest element function, family, type, material
        /// and recovering option, with the nine value fields as columns. Counts and averages apply
        /// as in the other overviews, and the remaining fields are summed.
        /// </summary>
        private static IXLPivotTable GenerateOverviewPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Overview", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            // Function groups start collapsed and families start expanded; types, materials and
            // options below them start collapsed, so the sheet opens at function and family level.
            pt.RowLabels.Add("Element function").SetCustomName("Element function").SetSort(XLPivotSortType.Ascending).SetCollapsed(true).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Family Name").SetCustomName("Family Name").SetSort(XLPivotSortType.Ascending).SetCollapsed(false).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Type").SetCustomName("Type").SetSort(XLPivotSortType.Ascending).SetCollapsed(true).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left; ;
            pt.RowLabels.Add("Material name").SetCustomName("Material name").SetSort(XLPivotSortType.Ascending).SetCollapsed(true).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left; ;
            pt.RowLabels.Add("Recovering LC Option").SetCustomName("Recovering LC Option").SetSort(XLPivotSortType.Ascending).SetCollapsed(true).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left; ;

            // Here {{Values}} is a column field, so each value field gets its own column instead
            // of being stacked in rows as in the reuse option tables.
            pt.ColumnLabels.Add("{{Values}}");

            // Counts non-empty ID cells, that is elements, per group.
            pt.Values.Add("ID", "Count").SetSummaryFormula(XLPivotSummary.Count);
            // Averages the Total RP of the elements in each group instead of adding them.
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            // Fields with no summary formula use ClosedXML's default sum; for example volumes of
            // 1.2, 0.8 and 2.0 show 4.000 for their group.
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            // Tabular layout gives each of the five row fields its own column.
            pt.Layout = XLPivotLayout.Tabular;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.MergeAndCenterWithLabels = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            // Hides the row that would label the value fields.
            pt.SetShowValuesRow(false);
            // Runs after MergeAndCenterWithLabels was set to true above; the later call wins, so
            // labels are saved unmerged, and changing the earlier line alone does nothing.
            pt.SetMergeAndCenterWithLabels(false);
            return pt;
        }

        /// <summary>
        /// Compact pivot at A1 with element functions as rows and the nine value fields as columns;
        /// counts and averages are used as in the overview, and the other fields are summed.
        /// </summary>
        private static IXLPivotTable GenerateMaterialsPerElementFunctionPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Elements per function", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;
            pt.RowLabels.Add("Element function").SetCustomName("Element function").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;

            pt.ColumnLabels.Add("{{Values}}");

            pt.Values.Add("ID", "Count").SetSummaryFormula(XLPivotSummary.Count);
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            // Explicitly compact, unlike the outline and tabular pivots used for the family,
            // material, spaces and general overview sheets.
            pt.Layout = XLPivotLayout.Compact;
            pt.ClassicPivotTableLayout = false;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.MergeAndCenterWithLabels = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            // Overrides the true assigned a few lines above, so labels are saved unmerged.
            pt.SetMergeAndCenterWithLabels(false);
            pt.ShowValuesRow = false;
            return pt;
        }

        /// <summary>
        /// Outline pivot at A1 grouping elements by function and then by family, with the nine
        /// value fields as columns; it turns off preserve-formatting itself, so callers need not.
        /// </summary>
        private static IXLPivotTable GenerateFamilyOverviewPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Family Overview", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;
            pt.RowLabels.Add("Element function").SetCustomName("Element function").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Family Name").SetCustomName("Family Name").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.ColumnLabels.Add("{{Values}}");

            pt.Values.Add("ID", "Count").SetSummaryFormula(XLPivotSummary.Count);
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            // Outline layout gives each row field its own column and puts each group's label on
            // its own row above its items.
            pt.Layout = XLPivotLayout.Outline;
            pt.ClassicPivotTableLayout = false;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            pt.SetShowValuesRow(false);
            // Final call, so it overrides nothing set later; merging stays off in the saved table.
            pt.SetMergeAndCenterWithLabels(false);
            pt.PreserveCellFormatting = false;

            return pt;
        }

        /// <summary>
        /// Outline pivot at A1 grouping by material name and then recovering option, with an
        /// Element function report filter and the nine value fields as columns.
        /// </summary>
        private static IXLPivotTable GenerateMaterialOverviewPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Material Overview", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;
            pt.ReportFilters.Add("Element function");
            // Rows sort materials ascending, then options ascending within each material.
            pt.RowLabels.Add("Material name").SetCustomName("Material name").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Recovering LC Option").SetCustomName("Recovering LC Option").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.ColumnLabels.Add("{{Values}}");

            pt.Values.Add("ID", "Count").SetSummaryFormula(XLPivotSummary.Count);
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            pt.Layout = XLPivotLayout.Outline;
            pt.ClassicPivotTableLayout = false;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            pt.SetShowValuesRow(false);
            pt.SetMergeAndCenterWithLabels(false);
            // Set inside the generator, so the Material overview sheet gets it without a line in
            // the caller.
            pt.PreserveCellFormatting = false;
            return pt;
        }

        /// <summary>
        /// Outline pivot at A1 grouping by space and then product, with two report filters. It is
        /// used by both ExportMaterialsPerElement and ExportMaterialsPerSpaces.
        /// </summary>
        private static IXLPivotTable GenerateMaterialsPerSpacesPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Spaces Overview", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;
            // Two report filters, function and level, stacked above the table, so the reader can
            // narrow it to one function on one level.
            pt.ReportFilters.Add("Element function");
            pt.ReportFilters.Add("Level");
            // The row field is the header titled "Spaces", so the element table's header must
            // carry that exact title.
            pt.RowLabels.Add("Spaces").SetCustomName("Spaces").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Product").SetCustomName("Product").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.ColumnLabels.Add("{{Values}}");

            pt.Values.Add("ID", "Count").SetSummaryFormula(XLPivotSummary.Count);
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            pt.Layout = XLPivotLayout.Outline;
            pt.ClassicPivotTableLayout = false;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            pt.SetShowValuesRow(false);
            pt.SetMergeAndCenterWithLabels(false);
            pt.PreserveCellFormatting = false;

            return pt;
        }
        /// <summary>
        /// Writes the element table and a single pivot sheet that breaks totals down by level and
        /// then by element function.
        /// </summary>
        public static void ExportMaterialsPerLevel(string path, ModelExport modelExport)
        {
            using (var wb = new XLWorkbook())
            {
                IXLWorksheet elementSheet = wb.Worksheets.Add("Elements");

                var dicts = PrepareData(modelExport);

                var table = elementSheet.Cell(1, 1).InsertTable(dicts, "Elements");
                elementSheet.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

                elementSheet.Row(1).Style.Alignment.WrapText = false;
                elementSheet.Row(1).Style.Font.FontSize = 12;
                elementSheet.Row(1).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.SheetView.FreezeRows(1);

                UpdateColumnNames(elementSheet);
                IXLRange columnHeaderRange = table.AsRange();

                // Elements per level worksheet
                IXLWorksheet elementsPerLevelSheet = wb.Worksheets.Add("Materials per level");
                // This is the only pivot in the workbook; Elements is still made the active tab
                // below.
                var ept = GenerateMaterialsPerLevelPivotTable(ref elementsPerLevelSheet, columnHeaderRange);
                ept.PreserveCellFormatting = false;
                // Column A holds the compact level and function labels; the other nine widths
                // follow the value columns.
                elementsPerLevelSheet.Column(1).Width = 30;
                elementsPerLevelSheet.Column(2).Width = 12;
                elementsPerLevelSheet.Column(3).Width = 12;
                elementsPerLevelSheet.Column(4).Width = 15;
                elementsPerLevelSheet.Column(5).Width = 15;
                elementsPerLevelSheet.Column(6).Width = 30;
                elementsPerLevelSheet.Column(7).Width = 30;
                elementsPerLevelSheet.Column(8).Width = 22;
                elementsPerLevelSheet.Column(9).Width = 14;
                elementsPerLevelSheet.Column(10).Width = 22;

                elementSheet.SetTabActive();
                wb.SaveAs(path);
            }
        }

        /// <summary>
        /// Compact pivot at A1 with levels as outer rows and element functions nested under each,
        /// plus the nine value fields as columns.
        /// </summary>
        private static IXLPivotTable GenerateMaterialsPerLevelPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("Materials per level", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;

            // Both row fields sort ascending, so levels and functions appear in text order rather
            // than in data order.
            pt.RowLabels.Add("Level").SetCustomName("Level").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Element function").SetCustomName("Element function").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;

            pt.ColumnLabels.Add("{{Values}}");

            pt.Values.Add("ID", "Count").SetSummaryFormula(XLPivotSummary.Count);
            pt.Values.Add("Total RP", "Total RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("Volume (m3)", "Volume (m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Area (m2)", "Area (m2)").NumberFormat.Format = "0.000";
            pt.Values.Add("Embodied carbon (kgCO2e/kg)", "Embodied carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Avoided carbon (kgCO2e/kg)", "Avoided carbon (kgCO2e/kg)").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material(m3)", "Reused Material(m3)").NumberFormat.Format = "0.000";
            pt.Values.Add("Material Tonnage", "Material Tonnage").NumberFormat.Format = "0.000";
            pt.Values.Add("Reused Material Tonnage", "Reused Material Tonnage").NumberFormat.Format = "0.000";

            pt.Layout = XLPivotLayout.Compact;
            pt.ClassicPivotTableLayout = false;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.MergeAndCenterWithLabels = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            pt.SetMergeAndCenterWithLabels(false);
            pt.ShowValuesRow = false;
            return pt;
        }
        /// <summary>
        /// Writes the element table and one "Materials per spaces" pivot sheet; this export takes
        /// its path as savePath, unlike the other exports.
        /// </summary>
        public static void ExportMaterialsPerSpaces(string savePath, ModelExport modelExport)
        {
            using (var wb = new XLWorkbook())
            {
                IXLWorksheet elementSheet = wb.Worksheets.Add("Elements");
                var dicts = PrepareData(modelExport);
                var table = elementSheet.Cell(1, 1).InsertTable(dicts, "Elements");
                elementSheet.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

                elementSheet.Row(1).Style.Alignment.WrapText = false;
                elementSheet.Row(1).Style.Font.FontSize = 12;
                elementSheet.Row(1).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.SheetView.FreezeRows(1);

                UpdateColumnNames(elementSheet);
                IXLRange columnHeaderRange = table.AsRange();

                // Materials per spaces
                IXLWorksheet materialPerSpacesSheet = wb.Worksheets.Add("Materials per spaces");
                var elementsPT = GenerateMaterialsPerSpacesPivotTable(ref materialPerSpacesSheet, columnHeaderRange);
                // The generator already turns this off, so this line repeats that setting.
                elementsPT.PreserveCellFormatting = false;
                materialPerSpacesSheet.Column(1).Width = 30;
                materialPerSpacesSheet.Column(2).Width = 12;
                materialPerSpacesSheet.Column(3).Width = 12;
                materialPerSpacesSheet.Column(4).Width = 15;
                materialPerSpacesSheet.Column(5).Width = 15;
                materialPerSpacesSheet.Column(6).Width = 30;
                materialPerSpacesSheet.Column(7).Width = 30;
                materialPerSpacesSheet.Column(8).Width = 22;
                materialPerSpacesSheet.Column(9).Width = 14;
                materialPerSpacesSheet.Column(10).Width = 22;

                elementSheet.SetTabActive();
                wb.SaveAs(savePath);
            }
        }

        /// <summary>
        /// Compact pivot at A1 grouping by element function, collapsed, and then by type. It counts
        /// the elements and averages each reuse potential indicator and the total RP. Its field
        /// names are the headers written by ExportRPIndicatorPerElement, not the ExcelData titles.
        /// </summary>
        private static IXLPivotTable GeneratRpIndicatorsPerElementPivotTable(ref IXLWorksheet sheet, IXLRange tableRange)
        {
            var pt = sheet.PivotTables.Add("RP Indicators", sheet.Cell(1, 1), tableRange);
            pt.ClassicPivotTableLayout = false;
            pt.RowLabels.Add("Element function").SetCustomName("Element function").SetSort(XLPivotSortType.Ascending).SetCollapsed(true).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
            pt.RowLabels.Add("Type").SetCustomName("Type").SetSort(XLPivotSortType.Ascending).StyleFormats.Label.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left; ;
            pt.ColumnLabels.Add("{{Values}}");

            // "ID/Count" is the header given to the element ID column, so counting it gives the
            // number of elements per group.
            pt.Values.Add("ID/Count", "Count").SetSummaryFormula(XLPivotSummary.Count);
            // Each indicator is averaged per group; for example values 0.4 and 0.6 show 0.500.
            pt.Values.Add("RP(r1)", "RP(r1)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(r2)", "RP(r2)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(a1)", "RP(a1)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(c1)", "RP(c1)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(c2)", "RP(c2)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(L1)", "RP(L1)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(L2)", "RP(L2)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            pt.Values.Add("RP(D2)", "RP(D2)").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";
            // The total RP score is averaged too, so a group's figure stays on the per-element
            // scale.
            pt.Values.Add("RP", "RP").SetSummaryFormula(XLPivotSummary.Average).NumberFormat.Format = "0.000";

            pt.Layout = XLPivotLayout.Compact;
            pt.ClassicPivotTableLayout = false;
            pt.AutofitColumns = true;
            pt.ShowGrandTotalsColumns = true;
            pt.ShowGrandTotalsRows = true;
            pt.ShowGrandTotalsColumns = true;
            pt.MergeAndCenterWithLabels = true;
            pt.Theme = XLPivotTableTheme.PivotStyleMedium13;
            pt.SetSubtotals(XLPivotSubtotals.AtBottom);
            pt.SetShowColumnStripes(true);
            pt.SetShowRowStripes(true);
            pt.SetShowGrandTotalsRows(true);
            pt.SetShowGrandTotalsColumns(true);
            pt.SetMergeAndCenterWithLabels(false);
            pt.ShowValuesRow = false;
            return pt;
        }
        /// <summary>
        /// Builds its own sixteen-column table straight from the elements instead of using
        /// PrepareData and ExcelData. It writes its own headers and adds one "RP Overview" pivot
        /// sheet, which is made the active tab.
        /// </summary>
        public static void ExportRPIndicatorPerElement(string path, IEnumerable<ReusePotentialElement> elements)
        {
            using (var wb = new XLWorkbook())
            {
                IXLWorksheet elementSheet = wb.Worksheets.Add("Elements");

                // Property order here fixes the column order of the table, and the headers below
                // are written by position. Reordering a property means reordering the header names
                // to match. The eight indicator values R1 to R8 map in order to r1, r2, a1, c1,
                // c2, L1, L2 and D2.
                var dicts = elements.Select(x => new
                {
                    x.ElementFunction,
                    x.ElementBasicInfo.TypeName,
                    MaterialName = x.ElementBasicInfo.Material.Name,
                    ElementCountNo = x.SequenceNumber,
                    ElementId = x.ElementId,
                    Space = x.ElementBasicInfo.Space,
                    Product = x.ElementBasicInfo.Product,
                    RP_r1 = x.ReusePotentialIndicator.R1,
                    RP_r2 = x.ReusePotentialIndicator.R2,
                    RP_a1 = x.ReusePotentialIndicator.R3,
                    RP_c1 = x.ReusePotentialIndicator.R4,
                    RP_c2 = x.ReusePotentialIndicator.R5,
                    RP_L1 = x.ReusePotentialIndicator.R6,
                    RP_L2 = x.ReusePotentialIndicator.R7,
                    RP_D2 = x.ReusePotentialIndicator.R8,
                    RP = x.ReusePotentialIndicator.TotalRPScore
                });

                // InsertTable first writes the anonymous type's property names as headers; the
                // calls below replace them.
                var table = elementSheet.Cell(1, 1).InsertTable(dicts, "Elements");

                elementSheet.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

                elementSheet.Row(1).Style.Alignment.WrapText = false;
                elementSheet.Row(1).Style.Font.FontSize = 12;
                elementSheet.Row(1).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                elementSheet.SheetView.FreezeRows(1);

                // These header texts are the field names the RP pivot looks up, for example
                // "ID/Count", "RP(r1)" and "RP". They must match exactly, and they are written
                // before the range is passed to the pivot.
                SetColumnNameAndWidth(elementSheet, 1, 1, "Element function");
                SetColumnNameAndWidth(elementSheet, 1, 2, "Type");
                SetColumnNameAndWidth(elementSheet, 1, 3, "Material name");
                SetColumnNameAndWidth(elementSheet, 1, 4, "Sequence no.");
                SetColumnNameAndWidth(elementSheet, 1, 5, "ID/Count");
                SetColumnNameAndWidth(elementSheet, 1, 6, "Spaces");
                SetColumnNameAndWidth(elementSheet, 1, 7, "Product");
                SetColumnNameAndWidth(elementSheet, 1, 8, "RP(r1)");
                SetColumnNameAndWidth(elementSheet, 1, 9, "RP(r2)");
                SetColumnNameAndWidth(elementSheet, 1, 10, "RP(a1)");
                SetColumnNameAndWidth(elementSheet, 1, 11, "RP(c1)");
                SetColumnNameAndWidth(elementSheet, 1, 12, "RP(c2)");
                SetColumnNameAndWidth(elementSheet, 1, 13, "RP(L1)");
                SetColumnNameAndWidth(elementSheet, 1, 14, "RP(L2)");
                SetColumnNameAndWidth(elementSheet, 1, 15, "RP(D2)");
                SetColumnNameAndWidth(elementSheet, 1, 16, "RP");


                // Taken after the headers are renamed, so the pivot sees the new names.
                IXLRange columnHeaderRange = table.AsRange();

                // Elements RP Indicators per function
                IXLWorksheet elementsRpIndicatorsPerTypeSheet = wb.Worksheets.Add("RP Overview");
                var elementTypeRpPT = GeneratRpIndicatorsPerElementPivotTable(ref elementsRpIndicatorsPerTypeSheet, columnHeaderRange);
                elementTypeRpPT.PreserveCellFormatting = false;
                // Column A is wider because compact layout puts both the function and type labels
                // in it; the rest are narrow numeric columns.
                elementsRpIndicatorsPerTypeSheet.Column(1).Width = 60;
                elementsRpIndicatorsPerTypeSheet.Column(2).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(3).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(4).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(5).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(6).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(7).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(8).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(9).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(10).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(11).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(12).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(13).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(14).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(15).Width = 10;
                elementsRpIndicatorsPerTypeSheet.Column(16).Width = 10;

                // Unlike the other exports, this one opens on the pivot sheet rather than on
                // Elements.
                elementsRpIndicatorsPerTypeSheet.SetTabActive();
                wb.SaveAs(path);
            }
        }
        /// <summary>
        /// Set column name and also adjust it to contents
        /// </summary>
        private static void SetColumnNameAndWidth(IXLWorksheet worksheet, int row, int column, string columName)
        {
            // Overwrites the header cell in place; the table already exists, so this only changes
            // its header text.
            worksheet.Cell(row, column).Value = columName;
            // Autofits over the whole column, including data rows already written, so the width
            // fits the longest of the header and the values; callers insert the table before
            // calling this.
            worksheet.Cell(row, column).WorksheetColumn().AdjustToContents();
        }

        /// <summary>
        /// Updates the column names inside the worksheet based on the ExcelData column titles.
        /// Also adjust columns to its content width.
        /// </summary>
        /// <param name="worksheet">The current worksheet.</param>
        private static void UpdateColumnNames(IXLWorksheet worksheet)
        {
            // Title index i goes to column i + 1 because worksheet columns start at 1, so the
            // first title lands in column A; exactly PrettyColumnsTitles.Count header cells are
            // written.
            for (int i = 0; i < ExcelData.PrettyColumnsTitles.Count; i++)
                SetColumnNameAndWidth(worksheet, 1, i + 1, ExcelData.PrettyColumnsTitles[i]);
        }
        private static IEnumerable<ExcelData> PrepareData(ModelExport modelExport)
        {
            // Maps each element, in Elements order, to one ExcelData row by passing twenty of its
            // values. The query is deferred, so nothing is read until InsertTable enumerates it,
            // though a null Elements makes Select throw at once.
            var dicts = modelExport.Elements
                .Select(x => new ExcelData(
                x.ElementFunction,
                x.TypeName,
                x.MaterialName,
                x.LevelName,
                x.ElementId,
                x.AssemblySequenceNumber,
                x.DisassemblySteps,
                x.NumberOfConnections,
                x.TotalRPReport,
                x.RecoveringLCOption,
                x.Volume,
                x.Area,
                x.EmbodiedCarbon,
                x.ReusedCarbon,
                x.ReusedMaterial,
                x.MaterialTonnage,
                x.ReusedMaterialTonnage,
                x.FamilyName,
                x.Space,
                x.Product));
            // Returns the unevaluated query; each export enumerates it once, when it inserts the
            // table.
            return dicts;
        }
    }
}
