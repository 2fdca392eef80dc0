// Stand-in for the chart wizard assembly, which is not in the repo.
using System.Drawing;
using DravoTec.WinForms;

namespace DravoTec.Wizard
{
    /// <summary>
    /// Where the wizard starts; handed to every page.
    /// </summary>
    public class PageInfo
    {
    }

    /// <summary>
    /// What a page reads from the wizard: the chart being edited and the icon of its gallery.
    /// </summary>
    public interface IWizardContainer
    {
        Chart Chart { get; }
        Image CurrentGalleryIcon { get; }
    }

    /// <summary>
    /// A wizard page: Init once, LoadState each time it is shown, Next gives the following page
    /// (null for the last one).
    /// </summary>
    public interface IWizardPage
    {
        void Init(IWizardContainer container, PageInfo startPage);
        bool LoadState(object previousPagesData, PageInfo startPage);
        IWizardPage Next(ref object currentPageData, PageInfo pageInfo);
        bool ValidateNext();
    }
}
