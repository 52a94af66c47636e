// Stand-in for the SOLIDWORKS program (a CAD host, not rebuilt): a plain window that does SOLIDWORKS's part for the
// add-in and no more. It registers itself the way an install does (the controller looks the install up in HKCR),
// creates the application stand-in, loads the add-in BatchProcess.SolidWorksIntegration.dll from its own folder the way
// SOLIDWORKS loads an add-in, shows the task pane, opens the documents named on its command line and runs the message
// loop. Closing the window exits the application, which disconnects the add-in.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.StandIn;

namespace SolidWorks.Host
{
    static class Program
    {
        const string CLSID = "{D6AB8F7A-5A43-4B0B-9C8E-3E6C2B8D2F11}";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Register();

            var app = new SldWorks();
            var form = new Form { Text = "SOLIDWORKS (stand-in)", Width = 1100, Height = 800 };
            var documents = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            form.Controls.Add(documents);

            app.ActiveModelDocChangeNotify += () =>
            {
                documents.Items.Clear();
                var enumDocuments = app.EnumDocuments2();
                ModelDoc2 doc;
                int fetched = 0;
                for (enumDocuments.Next(1, out doc, ref fetched); fetched == 1; enumDocuments.Next(1, out doc, ref fetched))
                    documents.Items.Add((doc == app.IActiveDoc2 ? "* " : "  ") + doc.GetPathName());
                form.Text = "SOLIDWORKS (stand-in)" + (app.IActiveDoc2 == null ? "" : " - " + app.IActiveDoc2.GetPathName());
                return 0;
            };

            form.Shown += (sender, e) =>
            {
                var addin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BatchProcess.SolidWorksIntegration.dll");
                if (app.LoadAddIn(addin) != 0)
                    MessageBox.Show(form, "The add-in could not be loaded: " + addin, form.Text);

                foreach (var view in app.TaskpaneViews)
                    if (view.Control != null)
                    {
                        view.Control.Dock = DockStyle.Right;
                        view.Control.Width = 460;
                        form.Controls.Add(view.Control);
                    }

                foreach (var path in args)
                {
                    int errors = 0, warnings = 0;
                    var file = Path.GetFullPath(path);
                    app.OpenDoc6(file, (int)StandInDocument.TypeFromPath(file), 0, "", ref errors, ref warnings);
                }
            };

            form.FormClosed += (sender, e) => app.ExitApp();
            Application.Run(form);
        }

        /// <summary>
        /// Writes the keys an install writes, so that the install path can be found
        /// </summary>
        static void Register()
        {
            using (var key = Registry.ClassesRoot.CreateSubKey(@"SldWorks.Application\CLSID"))
                key.SetValue(null, CLSID);
            using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + CLSID + @"\LocalServer32"))
                key.SetValue(null, typeof(Program).Assembly.Location);
        }
    }
}
