/*
 * Writes model data to JSON files. The two methods marked Conditional("DEBUG") run only from call
 * sites compiled with DEBUG defined. One of them dumps the whole ModelExport with default
 * settings. The other maps each element onto the nested DDC classes below (element, type,
 * materials, circularity values) and writes indented JSON with null members left out. The DDC
 * classes are plain property holders, and their lower-case property names appear as JSON keys
 * exactly as written.
 */
using Newtonsoft.Json;
using System;
using RbmCommon.Models;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace GarveTo.Handlers
    {
    public static class SynchronizeDataHandler
        {
        /// <summary>
        /// The compiler drops calls to this method, including the evaluation of their arguments, in
        /// builds without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public static void SynchronizeDataToJsonFile(string path, ModelExport modelExport)
            {

            // The settings object is empty, so default serialization applies and null members are
            // written out as null.
            string json = JsonConvert.SerializeObject(modelExport, new JsonSerializerSettings
                {
                });

            File.WriteAllText(path, json);
            }

        /// <summary>
        /// This method is not conditional and runs in every build. Integer keys are written as JSON
        /// property names, for example {"5":"text"}.
        /// </summary>
        public static void WriteToJsonFile(string path, Dictionary<int, string> data)
            {

            string json = JsonConvert.SerializeObject(data, new JsonSerializerSettings
                {
                });

            File.WriteAllText(path, json);
            }


        [Conditional("DEBUG")]
        public static void SynchronizeDataToDDCJsonFile(string path, ModelExport modelExport)
            {

            // The capacity is preset to the element count, since exactly one DDC entry is added
            // per element.
            List<ElementDDC> dataDDC = new List<ElementDDC>(modelExport.Elements.Count);
            foreach (var item in modelExport.Elements)
                {
                dataDDC.Add(new ElementDDC
                    {
                    revitId = item.ElementId,
                    ifcId = null,
                    name = item.TypeName,
                    description = null,
                    reusePotential = item.TotalRP,
                    isHazard = item.HasHazardousMaterial,
                    elementType = new ElementType
                        {
                        ifcId = null,
                        ifcType = null,
                        name = item.FamilyName,
                        description = null,
                        category = item.Category,
                        circularityValue = new Circularityvalue
                            {
                            marketValue = null,
                            savingsCo2 = item.ReusedCarbon,
                            socialBalance = null,
                            },
                        },

                        materials = new Material[]{
                             new Material{
                                // Each element gets a single Material entry built from its one
                                // Material, so item.Material must be non-null here.
                                mass = item.MaterialTonnage,
                                volume = item.Volume,
                                materialType = new Materialtype{
                                    category = item.Material.Name,
                                    circularityValue = new Circularityvalue
                                        {
                                        marketValue = null,
                                        savingsCo2 = item.Material.CO2,
                                        socialBalance = null,
                                        },
                                    description = null,
                                    isHazard = item.Material.IsHazardousMaterial,
                                    name = item.Material.Name,
                                    },
                                },
                            },
                    });
                }


            // NullValueHandling.Ignore drops the nulls assigned above (ifcId, description,
            // marketValue, socialBalance) and any members never set, such as pointOfInterest,
            // classifications and images. Those keys are absent from the output, while numeric and
            // bool members are always written.
            string json = JsonConvert.SerializeObject(dataDDC, Formatting.Indented, new JsonSerializerSettings
                {
                NullValueHandling = NullValueHandling.Ignore
                });

            File.WriteAllText(path, json);
            }

        }

    public class ElementDDC
        {
        public int revitId { get; set; }
        public string ifcId { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public double reusePotential { get; set; }
        public bool isHazard { get; set; }
        public ElementType elementType { get; set; }
        /// <summary>
        /// The mapping in SynchronizeDataToDDCJsonFile never sets this property, so it is left out
        /// of that output.
        /// </summary>
        public PointOfInterest pointOfInterest { get; set; }
        public Material[] materials { get; set; }
        }

    public class ElementType
        {
        public string ifcId { get; set; }
        public string ifcType { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string category { get; set; }
        public Classification[] classifications { get; set; }
        public Circularityvalue circularityValue { get; set; }
        public object[] images { get; set; }
        }

    public class Classification
        {
        public string uid { get; set; }
        public string projectId { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        }

    public class PointOfInterest
        {
        public string uid { get; set; }
        public string projectId { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string weblink { get; set; }
        public string elementId { get; set; }
        public string locationId { get; set; }
        public object[] images { get; set; }
        }

    /// <summary>
    /// volume and mass are non-nullable, so they are written even when they are zero.
    /// </summary>
    public class Material
        {
        public double volume { get; set; }
        public double mass { get; set; }
        public Materialtype materialType { get; set; }
        }

    public class Materialtype
        {
        public string name { get; set; }
        public string description { get; set; }
        public string category { get; set; }
        public bool isHazard { get; set; }
        public Circularityvalue circularityValue { get; set; }
        }

    /// <summary>
    /// The values are nullable so that unknown values can be left out of the JSON when nulls are
    /// ignored.
    /// </summary>
    public class Circularityvalue
        {
        public double? marketValue { get; set; }
        public double? savingsCo2 { get; set; }
        public double? socialBalance { get; set; }
        }

    public class Physicalproperty
        {
        public string uid { get; set; }
        public string projectId { get; set; }
        public string name { get; set; }
        public string unit { get; set; }
        public string value { get; set; }
        }
    }
