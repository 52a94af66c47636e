// Stand-in for the SOLIDWORKS task pane view (TaskpaneView) and preview picture (an IPictureDisp).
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
            return Control;
        }

        public bool DeleteView()
        {
            Control?.Dispose();
            Control = null;
            return true;
        }
    }

    /// <summary>A blank preview picture.</summary>
    internal class PreviewPicture : stdole.IPictureDisp
    {
        public int Handle { get { return 0; } }
    }
}
