using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IGalleryTypeEx : IGalleryType
    {
        void Activate(int A_0, bool A_1, int A_2, IDualData A_3);
        bool CanActivate(int A_0, int A_1);
        bool ConvertData(int A_0);
        bool ScaleResize(int A_0, IGraphicsEx A_1, ref Rectangle A_2, bool A_3);
        void OverrideWizardValidation(ValidationInfo A_0);
    }
}
