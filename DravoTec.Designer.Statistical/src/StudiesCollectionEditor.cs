/*
 * A designer collection editor for statistical studies. It keeps the collection type it was built
 * with, and when asked to create a new item it plays the system Hand sound and returns null.
 */
using System;
using System.Windows.Forms;
using DravoTec.WinForms;
using System.Security.Permissions;
using System.Media;
using DravoTec.WinForms.Statistical;
using System.ComponentModel.Design;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Galleries;

namespace DravoTec.Designer.Statistical
{
    public sealed class StudiesCollectionEditor : CollectionEditor
    {
        private Type m_CollectionItemType;
        public StudiesCollectionEditor(Type type)
            : base(type)
        {
            this.m_CollectionItemType = type;
        }
        protected override object CreateInstance(Type itemType)
        {
            SystemSounds.Hand.Play();
#pragma warning disable 0162
            return null;
#pragma warning restore 0162
        }
    }
}
