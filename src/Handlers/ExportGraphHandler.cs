/*
 * Shows element connections as a layered graph in a modal dialog. ShowGraph first writes the input
 * list to a JSON file on the desktop. It then puts each element's node inside a subgraph for its
 * Function. Next it adds one edge per connected pair and removes the reverse entry from the other
 * element's Connections. Because of that removal, the caller's ExportConnectionData objects are
 * left changed after the call.
 */
using Microsoft.Msagl.Drawing;
using Microsoft.Msagl.Layout.Layered;
using Newtonsoft.Json;
using RbmCommon.Models;
using GarveTo.Helpers;
using GarveTo.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarveTo.Handlers
    {
    public class ExportGraphHandler
        {
        public static void ExportGraph(List<ExportConnectionData> exportConnectionData)
            {
            string json = JsonConvert.SerializeObject(exportConnectionData);
            // The file name is fixed, so each call overwrites the previous file on the desktop.
            File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "exportedConn.json"), json);
            }

        public static void ShowGraph(List<ExportConnectionData> exportConnectionData, bool groupGraphElements, IntPtr parentWindowHandle)
            {
            ConnectionNodeColor nodeColor = new ConnectionNodeColor();
            ConnectionEdgeColor edgeColor = new ConnectionEdgeColor();

            // The dump runs before the pruning loop below, so the file still lists connections in
            // both directions.
            ExportGraph(exportConnectionData);
            Graph graph = new Graph();
            graph.LayoutAlgorithmSettings = new SugiyamaLayoutSettings();

            Dictionary<string, Subgraph> functionSubGraph = new Dictionary<string, Subgraph>();

            foreach (var data in exportConnectionData)
                {
                // Subgraphs are created on first sight of each Function value. Elements that share
                // a Function end up in one cluster.
                if (!functionSubGraph.ContainsKey(data.Function))
                    {
                    Subgraph function = new Subgraph(data.Function);
                    function.IsVisible = true;
                    functionSubGraph.Add(data.Function, function);
                    graph.RootSubgraph.AddSubgraph(functionSubGraph[data.Function]);
                    }

                Node node = CreateConnectionNode(graph, data, nodeColor);
                if (functionSubGraph.ContainsKey(data.Function))
                    {
                    functionSubGraph[data.Function].AddNode(node);
                    }
                }

            // ToDictionary throws ArgumentException if two entries share the same ElementId.
            Dictionary<int,ExportConnectionData> dictExportConnectionData = exportConnectionData.ToDictionary(x => x.BasicInfo.ElementId, y => y);

            //draw edge between two nodes
            foreach (var data in dictExportConnectionData)
                {
                // Skipping here only stops this element from drawing edges itself. An edge to it
                // can still be drawn from a connected element that is not skipped.
                if (!data.Value.DrawElementConnections)
                    continue;

                foreach (var conn in data.Value.Connections)
                    {
                    CreateConnectionEdge(graph, data.Value.BasicInfo.ElementId, conn.Key, edgeColor, conn.Value);
                    // Example: A lists B, and B lists A. Processing A draws A–B and deletes A from
                    // B's Connections, so B later draws no second edge. Which side draws the edge
                    // depends on dictionary iteration order.
                    if (dictExportConnectionData.ContainsKey(conn.Key))
                        {
                        dictExportConnectionData[conn.Key]
                            .Connections.Remove(data.Value.BasicInfo.ElementId);
                        //remove connection to the element that has been already created,
                        // because we cannot connect two nodes twice
                        }
                    }
                }

            using (ViewGraphDialog viewGraphWindow = new ViewGraphDialog(graph))
                {
                QuavoriaCommon.Helpers.WindowInteropHandler.SetParetOfWpfWindow(viewGraphWindow, parentWindowHandle);
                viewGraphWindow.ShowDialog();
                }
            }

        private static void CreateConnectionEdge(Graph graph, int nodeA, int nodeB, ConnectionEdgeColor edgeColor, ConnectionSubType connectionType)
            {
            // Endpoints are the element ids as strings, matching the ids that CreateConnectionNode
            // gives to nodes.
            var edge = graph.AddEdge(string.Format("{0}", nodeA), string.Format("{0}", nodeB));

            edge.LabelText = string.Format("{0}", connectionType);

            edge.Attr.Color = edgeColor.GetColor(connectionType);
            // Arrowheads are placed at both ends, so the drawing shows no direction for an edge.
            edge.Attr.ArrowheadAtSource = ArrowStyle.Normal;
            edge.Attr.ArrowheadAtTarget = ArrowStyle.Normal;
            }

        private static Node CreateConnectionNode(Graph graph, ExportConnectionData exportNode, ConnectionNodeColor connectionNodeColor)
            {
            Node node = new Node(exportNode.BasicInfo.ElementId.ToString());
            
            // Intermediary elements are drawn as diamonds labelled with their type name. All other
            // elements are records labelled like "Wall  (3)\n123", showing function, connection
            // count and element id.
            if (exportNode.BasicInfo.IsIntermediary)
                {
                node.Attr.Shape = Microsoft.Msagl.Drawing.Shape.Diamond;
                node.LabelText = exportNode.BasicInfo.TypeName;
                }
            else
                {
                node.Attr.Shape = Microsoft.Msagl.Drawing.Shape.Mrecord;
                node.LabelText = $"{exportNode.Function}  ({exportNode.Connections.Count})\n{exportNode.BasicInfo.ElementId}";
                }

            node.UserData = exportNode.BasicInfo;
            // Nodes are built before any pruning, so both the count in the label and the fill
            // color reflect the full Connections of each element.
            node.Attr.FillColor = connectionNodeColor.GetColorByConnectionCount(exportNode.Connections.Count);

            graph.AddNode(node);

            return node;
            }
        }
    }
