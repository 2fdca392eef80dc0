using System;
using System.Drawing;
using System.IO;

namespace DravoTec.WinForms.Internal
{
    public interface IContainerX : IAmbient, ILinkHost
    {
        Font DefaultFont();
        Color[] GetPaletteColors();
        bool SolveAttach(AttachOperation operation, ref int x, ref int y, ref double xValue, ref double yValue);
        void AddBar(IDockableBar bar, bool update);
        void RemoveBar(IDockableBar bar);
        IFrame Frame { get; }
        ContainerFlags Flags { get; }
        IPersistBase CreateBinaryReader(Stream input);
        IPersistBase CreateBinaryWriter(Stream output);
        ILicense License { get; }
        IGalleryType GetGalleryObj(Gallery type);
        Rectangle PlotArea { get; }
        void NavigateToHyperlink(ILink link, bool newWindow);
        void Invalidate(Rectangle rect);
        System.Drawing.Graphics CreateGraphics();
        object Window { get; }
        CommandCollection Commands { get; }
        LicenseTypes CheckExtension(string extensionName, out string message);
        AttributesBase GetAttributesBase(int seriesIndex, int dataIndex, object source);
        string[] PaletteNames { get; set; }
        void SetDirty();
        bool ValidateSeriesGallery { get; set; }
    }
}
