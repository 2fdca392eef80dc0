using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Singeltone class for creting new windows in LorriRa
    /// </summary>
    public class WindowGenerator
    {
        private MainForm mainForm;
        private static WindowGenerator windowGenerator;


        /// <summary>
        /// Constructor
        /// </summary>
        private WindowGenerator()
        {
        }

        /// <summary>
        /// Sets the only instance of the main form
        /// </summary>
        /// <param name="mainform">Main window of the application</param>
        public void SetMainFormInstance(MainForm mainform)
        {
            mainForm = mainform;
        }

        /// <summary>
        /// Gets unic instance of the window generator
        /// </summary>
        public static WindowGenerator GetInstance()
        {
            // A single instance is created lazily on first use, so SetMainFormInstance must be
            // called before any window is created.
            if (windowGenerator == null)
            {
                windowGenerator = new WindowGenerator();
            }

            return windowGenerator;
        }

        /// <summary>
        /// Method for use generate new window of the given type
        /// </summary>
        /// <param name="windowType">Type of the window</param>
        /// <param name="PathFileName">Path and file name of the working window</param>
        public object CreateWindow(WINDOW_TYPE windowType, string PathFileName)
        {
            object window = null;
            string name = ProLib.SForm.Get_Filename_Without_Extension(PathFileName);

            switch (windowType)
            {
                case WINDOW_TYPE.WORKSHEET:
                    // Worksheets and output sheets share the ".xls" extension, so a worksheet and
                    // an output with the same base name get different suffixes.
                    name = this.get_Unigue_Name(name, ".xls");                    
                    break;
                case WINDOW_TYPE.OUTPUT:
                    name = this.get_Unigue_Name(name, ".xls");
                    break;                
                case WINDOW_TYPE.GRAPH:
                    name = this.get_Unigue_Name(name, ".gst");
                    break;
            }

            ListViewItem lvi = new ListViewItem();


            switch (windowType)
            {
                case WINDOW_TYPE.WORKSHEET:
                    window = new Worksheet(mainForm, PathFileName);
                    ((Worksheet)window).MdiParent = mainForm;
                    ((Worksheet)window).SetFileName(name);

                    lvi.ImageIndex = 0;
                    break;

                case WINDOW_TYPE.OUTPUT:
                    window = new Output(mainForm);
                    ((Output)window).MdiParent = mainForm;
                    ((Output)window).SetFileName(name);
                    
                    lvi.ImageIndex = 1;
                    break;                

                case WINDOW_TYPE.GRAPH:
                    window = new Graph(mainForm);
                    ((Graph)window).MdiParent = mainForm;
                    ((Graph)window).SetFileName(name);
                    
                    lvi.ImageIndex = 2;
                    break;

                default:
                    // An unknown type still passes through the naming switch above unchanged, and
                    // only fails here before anything is added to the list.
                    throw new Exception("Unrecognized window type" + windowType.ToString());
            }

            // The list text comes from the window's ToString, and later calls match new names
            // against this text, so uniqueness depends on ToString returning the name set through
            // SetFileName.
            lvi.Text = window.ToString();
            lvi.Tag = window;

            // Adding the item and then selecting the list gives focus to the navigation list, with
            // the new entry marked as selected (marked once added: Mono's list view fails to paint
            // an item added already selected once the list wraps into a second column).
            mainForm.navigationList.Items.Add(lvi);
            lvi.Selected = true;
            mainForm.navigationList.Select();            

            return window;
        }

        /// <summary>
        /// Method for use generate new Gst
        /// </summary>
        /// <param name="PathFileName">Path and file name of the working window</param>
        public object CreateWindow(bool Flag, string PathFileName)
        {
            object window = null;
            string name = ProLib.SForm.Get_Filename_Without_Extension(PathFileName);
            // Always builds a graph; the flag does not change the result.
            name = this.get_Unigue_Name(name, ".gst");

            ListViewItem lvi = new ListViewItem();
          

                    window = new Graph(mainForm);
                    ((Graph)window).MdiParent = mainForm;
                    ((Graph)window).SetFileName(name);
                    
                    lvi.ImageIndex = 2;
                   

            lvi.Text = window.ToString();
            lvi.Tag = window;

            mainForm.navigationList.Items.Add(lvi);
            lvi.Selected = true;
            mainForm.navigationList.Select();

            return window;
        }

        private string get_Unigue_Name(string name, string extension)
        {
            int cnt;
            // The count is read once, which is safe because nothing is added to the list while a
            // name is being chosen.
            int itemsNum = mainForm.navigationList.Items.Count;
            string new_name;
            ListViewItem item;
            bool exists = false;

            new_name = name + extension;

            for (cnt = 0; cnt < itemsNum; cnt++)
            {
                item = mainForm.navigationList.Items[cnt];

                // Names are compared case-insensitively, so "Data.xls" counts as taken when
                // "DATA.XLS" is listed.
                if (new_name.ToUpper() == item.Text.ToUpper())
                {
                    exists = true;
                    break;
                }
            }

            if (!exists)
            {
                return name + extension;
            }

            // Suffixes are tried in order a to z; for name "data", with data.xls and data_a.xls
            // listed, the result is data_b.xls.
            for (char a = 'a'; a <= 'z'; a++)
            {
                new_name = name + "_" + a.ToString() + extension;
                exists = false;

                for (cnt = 0; cnt < itemsNum; cnt++)
                {
                    item = mainForm.navigationList.Items[cnt];

                    if (new_name.ToUpper() == item.Text.ToUpper())
                    {
                        exists = true;
                    }
                }

                if (!exists)
                {
                    return name + "_" + a.ToString() + extension;
                }
            }

            // When every suffix from _a to _z is already listed, the name is returned without a
            // suffix, so it matches an existing entry.
            return name + extension;
        }
    }
}
