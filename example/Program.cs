/*
 * Reads the model export JSON file named by the first argument and creates the output folder named
 * by the second. It then writes five Excel workbooks into that folder, one from each
 * ExportExcelReport method, and prints each path after its workbook is written. The unformatted
 * report also gets the Templates folder that sits beside the assembly holding ExportExcelReport.
 */
using System;
using System.IO;
using GarveTo.Handlers;
using Newtonsoft.Json;
using RbmCommon.Models;

namespace GarveTo.Example
{
    /// <summary>
    /// Does the add-in's part: reads a model export JSON file (as SynchronizeDataToJsonFile writes it)
    /// and writes the Excel workbooks that ExportExcelReport makes from it.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: GarveTo.Example.exe <model-export.json> <output-folder>");
                // Exit code 2 means a wrong argument count; 0 is returned only after every export
                // in the list has run without throwing.
                return 2;
            }

            var modelExport = JsonConvert.DeserializeObject<ModelExport>(File.ReadAllText(args[0]));
            // CreateDirectory also accepts a folder that already exists, and taking its FullName
            // makes the printed paths absolute.
            string outputFolder = Directory.CreateDirectory(args[1]).FullName;
            string templatesPath = Path.Combine(Path.GetDirectoryName(typeof(ExportExcelReport).Assembly.Location), "Templates");

            var exports = new (string fileName, Action<string> export)[]
            {
                ("CircularityImpact.xlsx",    path => ExportExcelReport.ExportCircularityImpact(path, modelExport)),
                ("ElementsPerFunction.xlsx",  path => ExportExcelReport.ExportElementsPerFunction(path, modelExport)),
                ("MaterialsPerLevel.xlsx",    path => ExportExcelReport.ExportMaterialsPerLevel(path, modelExport)),
                ("MaterialsPerSpaces.xlsx",   path => ExportExcelReport.ExportMaterialsPerSpaces(path, modelExport)),
                ("MaterialsUnformatted.xlsx", path => ExportExcelReport.ExportElementsPerFunctionUnformatted(templatesPath, path, modelExport)),
            };

            foreach (var (fileName, export) in exports)
            {
                string path = Path.Combine(outputFolder, fileName);
                export(path);
                Console.WriteLine(path);
            }
            return 0;
        }
    }
}
