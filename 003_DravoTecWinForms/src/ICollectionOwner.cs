// chunk 3
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    public interface ICollectionOwner
    {
        void SetCollection(AttributeCollection owner);
    }
}
