/*
 * Appends timestamped log lines to one shared RichTextBox and colours each new line by severity:
 * green for information, red for errors, orange for warnings. The constructor stores the box in a
 * static field, so it must run before any static Log call. Each Log method focuses the box,
 * appends "LOG: time  >[Level] message" ending in a newline, then recolours the line it just
 * wrote.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LorriRa
{
    public class LogMessage
    {
        /// <summary>
        /// Static and shared by all instances, so the most recently constructed LogMessage decides
        /// which box receives every log line.
        /// </summary>
        public static RichTextBox richTextBox;
        //************************
        public LogMessage(RichTextBox richTextBox1)
        {
            richTextBox = richTextBox1;
        }
        //************************
        public static void LogInformation(string message)
        {
            DateTime date = new DateTime();

            date = DateTime.Now;
            // Gives the hour without a leading zero plus the culture's AM/PM designator, for
            // example 2:05:09 PM.
            string time = date.ToString("h:mm:ss tt");
            richTextBox.Focus();
            richTextBox.AppendText("LOG: " + time + "  >[Information] " + message + "\n");
            MakeColorSyntaxForCurrentLine(Color.Green);
        }
        //***********************
        public static void LogError(string message)
        {
            DateTime date = new DateTime();

            date = DateTime.Now;
            string time = date.ToString("h:mm:ss tt");
            richTextBox.Focus();
            richTextBox.AppendText("LOG: " + time + "  >[Error] " + message + "\n");
            MakeColorSyntaxForCurrentLine(Color.Red);
        }
        //*********************************
        public static void LogWarning(string message)
        {
            DateTime date = new DateTime();

            date = DateTime.Now;
            string time = date.ToString("h:mm:ss tt");
            richTextBox.Focus();
            richTextBox.AppendText("LOG: " + time + "  >[Warning] " + message + "\n");
            MakeColorSyntaxForCurrentLine(Color.Orange);
        }
        //*********************************
        private static void MakeColorSyntaxForCurrentLine(Color color)
        {
            // AppendText leaves the caret at the end of the text, just past the new "\n", so start
            // marks where the next line would begin.
            int start = richTextBox.SelectionStart;
            int count = richTextBox.SelectionLength;

            int i = start;

            // Stepping back over the trailing newline lets the backward scan find the start of the
            // line just appended. Example: text "LOG: a\n" with start 7 moves i to 6, and the loop
            // below walks it back to 0.
            if (richTextBox.Text.Length != 0 && richTextBox.Text[i - 1] == '\n')
            {
                i--;
            }
            while ((i) > 0 && richTextBox.Text[i - 1] != '\n')
            {
                i--;
            }

            int j = start;
            // Scans forward to the next newline or the end of the text. Right after an append,
            // start is already at the end, so j equals start.
            while (j < richTextBox.Text.Length && richTextBox.Text[j] != '\n')
            {
                j++;
            }

            // Selects from the line start to j, in the example Select(0, 7), so the colour covers
            // the whole new line.
            richTextBox.Select(i, j -i);
            richTextBox.SelectionColor = color;
            // Puts back the selection saved on entry, so the next append continues from the same
            // place.
            if (start >= 0)
                richTextBox.Select(start, count);
        }
    }
}
