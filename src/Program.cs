/*
 * Builds and runs the configurator window. The parameter map XML is loaded into a DataSet, and the
 * rows of its first table are grouped by subsection ID. Each group becomes a tab hosting one
 * UserControl2. Every panel receives the same UserCtrl_ConnectCom instance.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace IOLModuleConfigurator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(MainForm());
        }

        /// <summary>
        /// The window: a tab per configuration subsection of the parameter map, each holding the
        /// panel for that subsection's rows.
        /// </summary>
        internal static Form MainForm()
        {
            DataSet map = new DataSet();
            // The map is found relative to the application base directory, not the working
            // directory, so ParamMap.xml has to sit next to the executable.
            map.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParamMap.xml"));
            UserCtrl_ConnectCom comControls = new UserCtrl_ConnectCom();

            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            // Tabs follow the order in which each subsection ID first appears in the table,
            // because LINQ GroupBy keeps first-occurrence order.
            foreach (IGrouping<string, DataRow> subsection in map.Tables[0].AsEnumerable().GroupBy(r => r.Field<string>("memSubSecID")))
            {
                // The tab title and the panel name come only from the group's first row; later
                // rows of the same subsection are not consulted for a name.
                string name = subsection.First().Field<string>("memSubSecName");
                TabPage page = new TabPage(name);
                page.AutoScroll = true;
                page.Controls.Add(new UserControl2(subsection.ToArray(), name, comControls));
                tabs.TabPages.Add(page);
            }

            Form form = new Form();
            form.Text = "IO-Link Module Configurator";
            form.ClientSize = new System.Drawing.Size(600, 700);
            form.Controls.Add(tabs);
            return form;
        }
    }
}
