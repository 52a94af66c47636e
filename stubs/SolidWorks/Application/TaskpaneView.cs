// Stand-in for the SOLIDWORKS task pane view (TaskpaneView) and for the preview pictures (an IPictureDisp) of the
// application and the Document Manager.
namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class TaskpaneView
    {
        internal TaskpaneView(string toolTip)
        {
            ToolTip = toolTip;
        }

        public string ToolTip { get; private set; }

        /// <summary>The control AddControl created, for the host window to show; null after DeleteView.</summary>
        public Control Control { get; private set; }

        /// <summary>Creates the control whose class carries the ProgId (or has that full name) from the loaded assemblies.</summary>
        public object AddControl(string ProgId, string LicenseKey)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetExportedTypes(); } catch (Exception) { return new Type[0]; } })
                .FirstOrDefault(t => typeof(Control).IsAssignableFrom(t) && (string.Equals((Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute)) as ProgIdAttribute)?.Value, ProgId, StringComparison.OrdinalIgnoreCase) || t.FullName == ProgId));
            Control = type == null ? null : (Control)Activator.CreateInstance(type);
            // SOLIDWORKS hosts the control in its pane window at once, so it has a window handle
            Control?.CreateControl();
            return Control;
        }

        public bool DeleteView()
        {
            Control?.Dispose();
            Control = null;
            return true;
        }
    }
}

namespace SolidWorks.Interop.StandIn
{
    /// <summary>A blank preview picture (no picture handle), as the application and the Document Manager give it.</summary>
    internal class PreviewPicture : stdole.IPictureDisp
    {
        public int Handle { get { return 0; } }
    }
}
