/*
 * Implements the COM add-in that SOLIDWORKS connects to. On connect it stores the application,
 * reads the major and minor version from its revision string, creates a task pane view, adds the
 * BatchProcess control to it and hands that control both the add-in and the view. On disconnect it
 * tears them down in reverse order and clears the references. Exceptions reported through
 * OnException reach the task pane only while it is connected.
 */
using System;
using System.Runtime.InteropServices;
using BatchProcess.Core;
using BatchProcess.Core.Support;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swpublished;

namespace BatchProcess.SolidWorksIntegration
{
    /// <summary>
    /// The BatchProcess add-in that SOLIDWORKS loads: it creates the task pane view, adds the
    /// BatchProcess task pane to it and connects the two
    /// </summary>
    [ComVisible(true)]
    [Guid(Constants.SWBATCHPROCESSAPP_CLASS_ID)]
    [ProgId(Constants.SWBATCHPROCESSAPP_PROG_ID)]
    public class SwAddin : ISwAddin, IBatchProcessAddin
    {
        TaskpaneView mTaskpaneView;
        IBatchProcessTaskpane mTaskpane;

        public string Name { get { return Constants.SWBATCHPROCESSTASKPANE_TITLE; } }

        public string Version { get { return typeof(SwAddin).Assembly.GetName().Version.ToString(); } }

        public int SolidWorksVersionMajor { get; private set; }

        public int SolidWorksVersionMinor { get; private set; }

        public SldWorks SolidWorksInstance { get; private set; }

        public bool ConnectToSW(object ThisSW, int Cookie)
        {
            SolidWorksInstance = (SldWorks)ThisSW;

            // The revision reads "major.minor.service"
            var revision = SolidWorksInstance.RevisionNumber().Split('.');
            // The first two dot-separated parts become the version: for example "7.2.0" gives
            // major 7 and minor 2, and a revision with no dot gives minor 0.
            SolidWorksVersionMajor = int.Parse(revision[0]);
            SolidWorksVersionMinor = revision.Length > 1 ? int.Parse(revision[1]) : 0;

            mTaskpaneView = SolidWorksInstance.CreateTaskpaneView2(string.Empty, Constants.SWBATCHPROCESSTASKPANE_TITLE);
            // AddControl creates the control from its ProgID inside the view; the cast requires
            // that control to implement IBatchProcessTaskpane.
            mTaskpane = (IBatchProcessTaskpane)mTaskpaneView.AddControl(Constants.SWBATCHPROCESSTASKPANE_PROG_ID, string.Empty);
            mTaskpane.Connect(this, mTaskpaneView);
            return true;
        }

        public bool DisconnectFromSW()
        {
            // The pane disconnects before its view is deleted, and the null checks let this run
            // after a connect that stopped part way.
            if (mTaskpane != null)
                mTaskpane.Disconnect();
            if (mTaskpaneView != null)
                mTaskpaneView.DeleteView();

            mTaskpane = null;
            mTaskpaneView = null;
            SolidWorksInstance = null;
            return true;
        }

        public void OnException(string source, Exception ex)
        {
            if (mTaskpane != null)
                mTaskpane.OnException(source, ex);
        }
    }
}
