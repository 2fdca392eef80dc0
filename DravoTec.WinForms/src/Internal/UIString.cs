using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum UIString
    {
        Name,
        Axis,
        Identifier,
        HitPointLabel,
        ElementId,
        TextTip,
        Caption,
        Id,
        Label,
        Title,
        SyncState,
        SectionGuid,
        UniqueId
    }
}
