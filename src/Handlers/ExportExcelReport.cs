/*
 * Writes Excel reports from a model export. Four methods only pass the save path and data on to
 * GenerateExcelReportHelper. The rest share one sequence: combine a templates folder with a
 * template file name, bind a collection to the template variable "Elements", generate, and save to
 * the target path. If generation reports errors, only the first parsing error is thrown and
 * nothing is saved.
 */
using ClosedXML.Report;
using RbmCommon.Models;
using GarveTo.Helpers;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarveTo.Handlers
    {
    public static class ExportExcelReport
        {
        #region v3
        public static void ExportCircularityImpact(string savePath, ModelExport modelExport)
            {
            GenerateExcelReportHelper.ExportCircularityImpact(savePath, modelExport);
            }

        public static void ExportElementsPerFunction(string savePath, ModelExport modelExport)
            {
            // The helper called here is ExportMaterialsPerElement, not a method with this method's
            // own name.
            GenerateExcelReportHelper.ExportMaterialsPerElement(savePath, modelExport);
            }

        public static void ExportMaterialsPerLevel(string savePath, ModelExport modelExport)
            {
            GenerateExcelReportHelper.ExportMaterialsPerLevel(savePath, modelExport);
            }

        public static void ExportMaterialsPerSpaces(string savePath, ModelExport modelExport)
            {
            GenerateExcelReportHelper.ExportMaterialsPerSpaces(savePath, modelExport);
            }
        #endregion

        public static void ExportConnectionsPerElement(string templatesPath, string savePath, ModelExport modelExport)
            {
            // The template file name is fixed, so templatesPath must be the folder that holds a
            // file with exactly this name.
            string template = Path.Combine(templatesPath, "ConnectionTypesPerElementTemplate.xlsx");

            using (var xlTemplate = new XLTemplate(template))
                {
                // nameof(modelExport.Elements) evaluates to "Elements", so the template's ranges
                // must refer to a variable called Elements. The same name is used as a literal
                // string in ExportReusePotentialIndicators.
                xlTemplate.AddVariable(nameof(modelExport.Elements), modelExport.Elements);
                var generate_result = xlTemplate.Generate();

                // The check runs before SaveAs, so a template with errors leaves no output file.
                // Only the message of the first parsing error is passed on in the thrown
                // exception.
                if (generate_result.HasErrors)
                    throw new System.Exception(generate_result.ParsingErrors.First().Message);
                    //Save template pro excel soubor 
                    xlTemplate.SaveAs(savePath);
                }
            }

        public static void ExportElementsPerFunctionUnformatted(string templatesPath, string savePath, ModelExport modelExport)
            {
            string template = Path.Combine(templatesPath, "MaterialsTemplateunformatted.xlsx");
            using (var xlTemplate = new XLTemplate(template))
                {
                xlTemplate.AddVariable(nameof(modelExport.Elements), modelExport.Elements);
                var generate_result = xlTemplate.Generate();

                if (generate_result.HasErrors)
                    throw new System.Exception(generate_result.ParsingErrors.First().Message);
                //Save template pro excel soubor 
                xlTemplate.SaveAs(savePath);
                }
            }
        public static void ExportExcelFile(string templatesPath, string savePath, string templateName, ModelExport modelExport)
            {
            // templateName is given without its extension, and ".xlsx" is appended. For example,
            // "Report" becomes templatesPath\Report.xlsx.
            string template = Path.Combine(templatesPath, templateName + ".xlsx");
            using (var xlTemplate = new XLTemplate(template))
                {
                xlTemplate.AddVariable(nameof(modelExport.Elements), modelExport.Elements);
                var generate_result = xlTemplate.Generate();

                if (generate_result.HasErrors)
                    throw new System.Exception(generate_result.ParsingErrors.First().Message);
                //Save template pro excel soubor 
                xlTemplate.SaveAs(savePath);
                }
            }

        public static void ExportHazardousElementsPerFunction(string templatesPath, string savePath, ModelExport modelExport)
            {
            string template = Path.Combine(templatesPath, "HazardousMaterialsTemplate.xlsx");
            using (var xlTemplate = new XLTemplate(template))
                {
                xlTemplate.AddVariable(nameof(modelExport.Elements), modelExport.Elements);
                var generate_result = xlTemplate.Generate();

                if (generate_result.HasErrors)
                    throw new System.Exception(generate_result.ParsingErrors.First().Message);
                //Save template pro excel soubor 
                xlTemplate.SaveAs(savePath);
                }
            }

        public static void ExportReusePotentialIndicators(string templatesPath, string savePath, IEnumerable<ReusePotentialElement> elements)
            {
            string template = Path.Combine(templatesPath, "IndicatorsTemplate.xlsx");
            using (var xlTemplate = new XLTemplate(template))
                {
                // The literal "Elements" matches the name the other methods bind, so templates can
                // use the same variable name whether they receive model elements or
                // reuse-potential elements.
                xlTemplate.AddVariable("Elements", elements);
                var generate_result = xlTemplate.Generate();

                if (generate_result.HasErrors)
                    throw new System.Exception(generate_result.ParsingErrors.First().Message);
                
                xlTemplate.SaveAs(savePath);
                }
            }

        /// <summary>
        /// This overload takes no templates folder and leaves the output layout to the helper.
        /// </summary>
        public static void ExportReusePotentialIndicators(string savePath, IEnumerable<ReusePotentialElement> elements)
            {
            GenerateExcelReportHelper.ExportRPIndicatorPerElement(savePath, elements);
            }
        }
    }
