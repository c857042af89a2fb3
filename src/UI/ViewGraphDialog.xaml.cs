/*
 * Shows a graph in a WPF window through MSAGL's GraphViewer and opens a companion window with
 * details of the node last left-clicked. On load the viewer is bound to the dock panel with
 * asynchronous layout, and the wait cursor stays until layout completes. A click passes the node's
 * UserData to the shared view model, and closing the window cancels any running layout.
 */
using System;
using System.Windows;
using RbmCommon.Models;
using Microsoft.Msagl.Core;
using Microsoft.Msagl.Drawing;
using Microsoft.Msagl.WpfGraphControl;
using GarveTo.UI.ViewModels;

namespace GarveTo.UI
{
    public partial class ViewGraphDialog : Window, IDisposable
    {
        private Graph graph;
        private GraphViewer graphViewer;

        private ViewGraphDataViewModel viewGraphViewModel = new ViewGraphDataViewModel();
        /// <summary>
        /// Shared with the viewer; setting Canceled in OnClosing asks an asynchronous layout that
        /// is still running to stop.
        /// </summary>
        private CancelToken cancelationToken = new CancelToken();

        private ViewGraphElementData ViewGraphElementData;

        public ViewGraphDialog(Graph graph)
        {
            InitializeComponent();
            this.graph = graph;
        }

        /// <summary>
        /// Drops the references and clears any wait cursor the layout events may have left set.
        /// </summary>
        public void Dispose()
        {
            this.graph = null;
            this.graphViewer = null;

            // reset cursor
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ViewGraphElementData = new ViewGraphElementData(this.viewGraphViewModel);
            this.ViewGraphElementData.Owner = this;
            this.ViewGraphElementData.Show();

            this.graphViewer = new GraphViewer();

            this.graphViewer.LayoutEditingEnabled = true;
            this.graphViewer.BindToPanel(this.mainDockPanel);
            this.graphViewer.RunLayoutAsync = true;
            this.graphViewer.LayoutStarted += GraphViewer_LayoutStarted;
            this.graphViewer.LayoutComplete += GraphViewer_LayoutComplete;
            this.graphViewer.MouseUp += GraphViewer_MouseUp;

            graphViewer.CancelToken = this.cancelationToken;

            // Set before Graph is assigned, because that assignment starts the layout;
            // GraphViewer_LayoutComplete clears it.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            this.graphViewer.Graph = this.graph;
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.cancelationToken.Canceled = true;

            if (this.ViewGraphElementData != null && this.ViewGraphElementData.Visibility == Visibility.Visible)
            {
                this.ViewGraphElementData.Close();
            }

            base.OnClosing(e);
        }

        private void GraphViewer_MouseUp(object sender, MsaglMouseEventArgs e)
        {
            // Only a left click selects a node; other buttons leave the details as they are.
            if (graphViewer.LayoutEditor.PressedMouseButtons != Microsoft.Msagl.Drawing.MouseButtons.Left)
            {
                return;
            }

            if (this.graphViewer.ObjectUnderMouseCursor is IViewerNode iViewerNode)
            {
                // The details window hides instead of closing, so the same instance can be shown
                // again.
                if (this.ViewGraphElementData.Visibility == Visibility.Hidden) {
                    this.ViewGraphElementData.Show();
                }

                // Throws InvalidCastException if a node's UserData is not an ElementInfo; the
                // setter's change notification updates the details window.
                viewGraphViewModel.ElementBasicInfo = (ElementInfo) iViewerNode.Node.UserData;
            }
        }

        private void GraphViewer_LayoutStarted(object sender, EventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        private void GraphViewer_LayoutComplete(object sender, EventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
    }
}
