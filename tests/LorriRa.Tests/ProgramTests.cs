using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DravoTec.WinForms;
using FarPoint.Win.Spread;
using LorriRa;
using Xunit;

namespace LorriRa.Tests
{
    /// <summary>
    /// The program started from its own Main (Program.cs), driven while it is idle: each idle turn
    /// gets the main window and the modal window open then (a message box or a file dialog).
    /// </summary>
    public class ProgramTests
    {
        // Each run of Main adds its ThreadException handler, so a refusal shows one box per run.
        static int runs;

        // False when Main has not returned after 30 s (the program did not end).
        static bool RunProgram(Action<MainForm, Form> onIdle)
        {
            runs++;
            Exception failure = null;
            Thread thread = null;
            Control waker = null;
            // Mono raises its one Idle event on every thread that runs a message loop; only this
            // program's turns count.
            EventHandler idle = (s, e) =>
            {
                MainForm main = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                if (main == null || Thread.CurrentThread != thread)
                    return;
                if (waker == null)
                {
                    waker = new Control();
                    waker.CreateControl();
                }
                onIdle(main, Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal));
                // Mono's loop drops the quit message it posts to the closed main window once that
                // window's X window is gone, and then waits on; so it gets one on a window it keeps.
                if (main.IsDisposed)
                    waker.BeginInvoke((MethodInvoker)(() => PostQuit(waker)));
            };
            thread = new Thread(() =>
            {
                Application.Idle += idle;
                try { typeof(MainForm).Assembly.GetType("LorriRa.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null); }
                catch (Exception ex) { failure = ex; }
                finally
                {
                    Application.Idle -= idle;
                    waker?.Dispose();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            bool ended = thread.Join(30000);
            if (failure != null)
                throw failure;
            return ended;
        }

        // Posts WM_QUIT, which ends the loop of the thread that owns window.
        static void PostQuit(Control window)
        {
            MethodInfo post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(Control).Assembly.GetType("System.Windows.Forms.Msg"), typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { window.Handle, Enum.ToObject(post.GetParameters()[1].ParameterType, 0x12), IntPtr.Zero, IntPtr.Zero });
        }

        static void Press(Form box, string button)
        {
            box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        static void Exit(MainForm main)
        {
            ((ToolStripItem)typeof(MainForm).GetField("exitToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).PerformClick();
        }

        // A refused chart that escapes a message handler (as from Graphs > Box Plot) shows the
        // refusal's message, and the program goes on until it is closed.
        [Fact]
        public void RefusedChartInAHandler_ShowsItsMessage_AndTheProgramGoesOn()
        {
            string shown = null;
            int answered = 0;
            bool openAfter = false;
            Form form = null;

            Assert.True(RunProgram((main, box) =>
            {
                if (box != null)
                {
                    // Mono's message box keeps its text in this field.
                    shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    answered++;
                    Press(box, "OK");
                }
                else if (form == null)
                {
                    form = new Form();
                    form.FormClosing += (s, e) => new Chart();
                    form.Show();
                    form.Close();
                }
                else if (answered == runs)
                {
                    openAfter = main.Visible;
                    form.Dispose();   // closing it again would throw again
                    main.Close();
                }
            }));

            Assert.Contains("DravoTec.WinForms.Chart", shown);
            Assert.True(openAfter);
        }

        // File > Exit: Cancel on a window's save question keeps every window open and asks no
        // other; No ends the program.
        [Fact]
        public void Exit_CancelKeepsTheWindows_NoEndsTheProgram()
        {
            Output output = null;
            int asked = 0;
            bool keptOnCancel = false;

            bool ended = RunProgram((main, box) =>
            {
                if (box != null)
                    Press(box, asked++ == 0 ? "Cancel" : "No");
                else if (output == null)
                {
                    output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Job");
                    output.Show();
                    ((Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Job")).Show();
                    Exit(main);
                    keptOnCancel = !output.IsDisposed && !main.IsDisposed;
                    Exit(main);
                }
            });

            Assert.True(keptOnCancel);
            Assert.Equal(3, asked);
            Assert.True(ended);
        }

        // Close > Yes on a job's Output that was never saved asks where to save it.
        [Fact]
        public void CloseYes_OnANewOutput_OpensSaveAs()
        {
            Output output = null;
            string dialog = null;

            Assert.True(RunProgram((main, box) =>
            {
                if (box != null && box.Text != "LorriRa")
                {
                    dialog = box.Text;
                    box.Close();
                }
                else if (box != null)
                    Press(box, "Yes");
                else if (output == null)
                {
                    output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Job");
                    output.Show();
                    output.Close();
                    main.Close();
                }
            }));

            Assert.Equal("Save As", dialog);
        }

        // File > Open of an output file the grid cannot read leaves that file as it was, even
        // after Close > Yes on the window it opened in.
        [Fact]
        public void CloseYes_AfterAFailedOutputLoad_LeavesTheFileAsItWas()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ost");
            File.WriteAllText(path, "X,Y\n2.1,4.5\n");
            Output output = null;
            bool loaded = true;

            try
            {
                Assert.True(RunProgram((main, box) =>
                {
                    if (box != null && box.Text != "LorriRa")
                        box.Close();
                    else if (box != null)
                        Press(box, "Yes");
                    else if (output == null)
                    {
                        output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, path);
                        output.Show();
                        loaded = output.OutputLoadFile(path);
                        output.Close();
                        main.Close();
                    }
                }));
                Assert.Equal("X,Y\n2.1,4.5\n", File.ReadAllText(path));
                Assert.False(loaded);
            }
            finally { File.Delete(path); }
        }

        // Close > Yes on a changed new worksheet, saved under the Excel type the Save As dialog
        // offers first, writes a workbook the program's Excel import reads back.
        [Fact]
        public void CloseYes_OnAChangedWorksheet_SavedAsXlsx_WritesAnExcelWorkbook()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            Worksheet ws = null;
            object name = null, value = null;

            try
            {
                Assert.True(RunProgram((main, box) =>
                {
                    if (box != null && box.Text == "Save As")
                    {
                        // Mono's file dialog form keeps its dialog in "owner"; type the name, press Save.
                        object dlg = box.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg)).Text = path;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg)).PerformClick();
                    }
                    else if (box != null)
                        Press(box, "Yes");
                    else if (ws == null)
                    {
                        ws = (Worksheet)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.WORKSHEET, "worksheet.wst");
                        ws.Show();
                        SheetView sheet = ws.Controls.OfType<FpSpread>().Single().Sheets[0];
                        sheet.SetColumnLabel(sheet.ColumnHeaderRowCount - 1, 0, "X");
                        sheet.SetValue(0, 0, 2.5);
                        ws.Is_Modified();
                        ws.Close();
                        FpSpread read = new FpSpread();
                        if (File.Exists(path) && read.OpenExcel(path))
                        {
                            name = read.Sheets[0].Cells[0, 0].Value;
                            value = read.Sheets[0].Cells[1, 0].Value;
                        }
                        main.Close();
                    }
                }));
            }
            finally { File.Delete(path); }

            Assert.Equal("X", Convert.ToString(name));
            Assert.Equal(2.5, Convert.ToDouble(value));
        }
    }
}
