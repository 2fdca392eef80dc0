using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IGalleryTypeEx : IGalleryType
    {
        void Activate(int index, bool activate, int series, IDualData data);
        bool CanActivate(int currentGallery, int series);
        bool ConvertData(int index);
        bool ScaleResize(int index, IGraphicsEx g, ref Rectangle bounds, bool printing);
        void OverrideWizardValidation(ValidationInfo validationInfo);
    }
}
