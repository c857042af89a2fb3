/*
 * Shared fixtures for the GarveTo tests. Create builds a fresh three-element ModelExport whose
 * numeric fields derive from each element's id and volume. ReusePotentialElements wraps those
 * elements with fixed indicator scores. AssertSheet checks a worksheet against expected rows, and
 * TempFile gives a unique temp path. Each call to Create builds new objects, so a test may change
 * them without affecting other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using RbmCommon.Models;
using Xunit;

namespace GarveTo.Tests
{
    /// <summary>
    /// A small model export: two functions, two levels, two materials (one hazardous);
    /// the last element has an empty Space and Product.
    /// </summary>
    static class TestModel
    {
        public static ModelExport Create()
        {
            // Elements 101 and 103 share this one concrete instance.
            var concrete = new ElementMaterial { Name = "Concrete", CO2 = 0.15 };
            var asbestos = new ElementMaterial { Name = "Asbestos cement", CO2 = 0.9, IsHazardousMaterial = true };
            return new ModelExport
            {
                Elements =
                {
                    Element(101, "Wall", "Basic Wall", "Wall 200", "Level 1", "Office", "Partition", concrete, 0.4, 2.5),
                    Element(102, "Wall", "Basic Wall", "Wall 300", "Level 2", "Hall", "Facade", asbestos, 0.7, 3.75),
                    Element(103, "Floor", "Slab", "Slab 250", "Level 1", "", "", concrete, 0.2, 12.0),
                },
            };
        }

        static ElementInfo Element(int id, string function, string family, string type, string level,
                                   string space, string product, ElementMaterial material, double totalRP, double volume)
        {
            // For example, id 102 gives sequence number 2, DisassemblySteps "3" and 4 connections.
            // Volume 3.75 gives area 18.75 and tonnage 9.0, and TotalRP 0.7 is above 0.5, so the
            // option is "Reuse".
            return new ElementInfo
            {
                ElementId = id,
                ElementFunction = function,
                Category = function + "s",
                FamilyName = family,
                TypeName = type,
                LevelName = level,
                Space = space,
                Product = product,
                AssemblySequenceNumber = id - 100,
                DisassemblySteps = (id - 99).ToString(),
                NumberOfConnections = id - 98,
                TotalRP = totalRP,
                RecoveringLCOption = totalRP > 0.5 ? "Reuse" : "Recycle",
                Volume = volume,
                Area = volume * 5,
                EmbodiedCarbon = volume * 300,
                ReusedCarbon = volume * 100,
                ReusedMaterial = volume / 2,
                MaterialTonnage = volume * 2.4,
                ReusedMaterialTonnage = volume * 1.2,
                Material = material,
            };
        }

        public static List<ReusePotentialElement> ReusePotentialElements(ModelExport model)
        {
            // SequenceNumber counts from 1 in the model's element order.
            return model.Elements.Select((e, i) => new ReusePotentialElement
            {
                ElementFunction = e.ElementFunction,
                ElementBasicInfo = e,
                SequenceNumber = i + 1,
                ReusePotentialIndicator = new ReusePotentialIndicator
                {
                    R1 = 0.1, R2 = 0.2, R3 = 0.3, R4 = 0.4, R5 = 0.5, R6 = 0.6, R7 = 0.7, R8 = 0.8, TotalRPScore = e.TotalRP,
                },
            }).ToList();
        }

        /// <summary>
        /// Row 1 holds the header, then one row per item with its values.
        /// </summary>
        public static void AssertSheet(IXLWorksheet sheet, string[] header, object[][] rows)
        {
            // Only the first header.Length columns of row 1 are checked, so extra columns to the
            // right go unnoticed.
            Assert.Equal(header, Enumerable.Range(1, header.Length).Select(c => sheet.Cell(1, c).GetString()));
            // The last used row must be exactly one past the data rows, so a missing or extra row
            // fails.
            Assert.Equal(rows.Length + 1, sheet.LastRowUsed().RowNumber());
            for (int r = 0; r < rows.Length; r++)
            {
                for (int c = 0; c < rows[r].Length; c++)
                {
                    var cell = sheet.Cell(r + 2, c + 1);
                    // The expected value's type picks the comparison. Doubles are compared to 9
                    // decimal places and bools as booleans. Anything else, ints included, is
                    // compared by ToString against the cell's text.
                    switch (rows[r][c])
                    {
                        case double number: Assert.Equal(number, cell.GetDouble(), 9); break;
                        case bool flag: Assert.Equal(flag, cell.GetBoolean()); break;
                        default: Assert.Equal(rows[r][c].ToString(), cell.GetString()); break;
                    }
                }
            }
        }

        public static string TempFile(string extension)
        {
            // The "N" format gives 32 hex digits without hyphens. Only the path is made, and the
            // exporter creates the file.
            return Path.Combine(Path.GetTempPath(), "garveto-" + Guid.NewGuid().ToString("N") + extension);
        }
    }
}
