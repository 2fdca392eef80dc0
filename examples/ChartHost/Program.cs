using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Annotation;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;

namespace ChartHost
{
    /// <summary>
    /// The chart parts as a form designer and a program meet them, without a licence key: a
    /// Chart is refused by its licence check, and that refusal is printed.
    /// </summary>
    static class Program
    {
        public class Sample
        {
            public string Site { get; set; }
            public double Value { get; set; }
        }

        [STAThread]
        static void Main()
        {
            // A designer host with a form, components added as a form designer adds them.
            using (DesignSurface surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(Chart));
                }
                catch (TargetInvocationException e) when (e.InnerException is LicenseException)
                {
                    Console.WriteLine("Designer host, Chart: LicenseException: " + e.InnerException.Message);
                }
                IDesigner designer = host.GetDesigner(host.CreateComponent(typeof(Statistics)));
                Console.WriteLine("Designer host, Statistics: " + designer.GetType().FullName + ", " + designer.Verbs.Count + " verb(s)");
                foreach (DesignerVerb verb in designer.Verbs)
                    Console.WriteLine("  " + verb.Text);
            }

            // A data provider (008) from a few rows, read as the chart reads one.
            IDataProvider provider = new ListProvider(new[] {
                new Sample { Site = "MW-1", Value = 2.5 },
                new Sample { Site = "MW-2", Value = 4.0 },
                new Sample { Site = "MW-3", Value = 1.75 } });
            PropertyDescriptorCollection fields = provider.GetItemProperties();
            Console.WriteLine("ListProvider, " + provider.Count + " rows, flags " + provider.Flags);
            while (provider.MoveNext())
            {
                Console.Write(" ");
                foreach (PropertyDescriptor field in fields)
                    Console.Write(" " + field.Name + "=" + field.GetValue(provider.Current));
                Console.WriteLine();
            }

            // The chart the provider and the annotations (005) attach to.
            try
            {
                new Chart();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("new Chart(): " + e.GetType().Name + ": " + e.Message);
            }
            Annotations annotations = new Annotations();
            // Without a chart there is no default font, so the text gets its own.
            AnnotationText text = new AnnotationText("MW-2 above the BTV");
            text.Font = SystemFonts.DefaultFont;
            annotations.List.Add(text);
            AnnotationArrow arrow = new AnnotationArrow();
            arrow.ObjectBounds = new Rectangle(40, 30, 60, 40);
            annotations.List.Add(arrow);
            Console.WriteLine("Annotations, " + annotations.List.Count + " objects:");
            foreach (AnnotationObject o in annotations.List)
                Console.WriteLine("  " + o.GetType().Name + " " + o.ObjectBounds);
        }
    }
}
