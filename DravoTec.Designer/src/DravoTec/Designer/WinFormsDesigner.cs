/*
 * Windows Forms chart designer that hands verbs, action lists, the Gallery property and wizard
 * display to a ChartDesigner it creates and links back to itself. The helper is given the
 * component only in Initialize. PreFilterProperties hides RandomData when its style reads as
 * disabled and adds a GalleryAttributes property built from Gallery. GalleryObjSerializer wraps
 * the default object serializer and rewrites the generated assignments so that Gallery targets
 * become GalleryAttributes, cast to the value's runtime type.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SysaVo.Designer;
using DravoTec.WinForms.Internal;



namespace DravoTec.Designer
{
    public class WinFormsDesigner : ControlDesigner
    {
        private ChartDesigner m_chartDesigner;

        public WinFormsDesigner()
        {
            // The back-reference is set here, so the link exists both ways before Initialize
            // passes in the component.
            m_chartDesigner = new ChartDesigner();
            m_chartDesigner.Designer = this;
        }
        public override DesignerVerbCollection Verbs
        {
            get { return m_chartDesigner.Verbs; }
        }
        public override DesignerActionListCollection ActionLists
        {
            get { return m_chartDesigner.GetActionLists(base.ActionLists); }
        }
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            ((IComponentChangeService)GetService(typeof(IComponentChangeService))).ComponentChanged +=
                new ComponentChangedEventHandler(OnComponentChanged);

            m_chartDesigner.Component = component;
        }
        void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
        }
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            // A failure anywhere on the nested RandomData.Style path is swallowed, so the property
            // list is still built. For example, a style string containing "Disabled" removes
            // RandomData from the grid.
            try
            {
                string g = Utils.GetProperty(Component, "RandomData.Style").ToString();
                if (g.Contains("Disabled"))
                    properties.Remove("RandomData"); 
            }
            catch
            {
            }

            // Copy and CopyAttributes are passed together (value 6), so GalleryAttributes is
            // derived from the Gallery descriptor.
            UtilsDesign.PropertyHelper("GalleryAttributes", this, properties,
                "Gallery", PropertyFlags.CopyAttributes | PropertyFlags.Copy);
        }
        public bool DataSourceFromWizard { get; set; }

        [EldevexDescription("Chart.Gallery")]
        [Category("Attributes")]
        public object Gallery
        {
            get { return m_chartDesigner.Gallery; }
            set { m_chartDesigner.Gallery = value; }
        }
        /// <summary>
        /// The serializer finds ShouldSerializeGallery by its name through reflection, so the name
        /// must stay as written. The attribute keeps it excluded from renaming.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        bool ShouldSerializeGallery()
        {
            return m_chartDesigner.ShouldSerializeGallery();
        }
        public void RefreshActionList()
        {
            m_chartDesigner.RefreshActionList();
        }

        /// <summary>
        /// The chart's wizard at the given page; ExternalEditor opens it for the property it edits.
        /// </summary>
        internal bool ShowWizard(string startPage)
        {
            return m_chartDesigner.ShowWizard(startPage);
        }

        public PropertyDescriptorCollection GetDataSourceFields(object dataSource)
        {

            // A null source yields null. Otherwise ListBindingHelper returns the item properties,
            // such as the columns of a DataTable.
            if (dataSource == null)
                return null;
            else
                return ListBindingHelper.GetListItemProperties(dataSource);
        }
    }




    /// <summary>
    /// Both directions delegate to the manager's serializer for object. Only Serialize then edits
    /// the result.
    /// </summary>
    public class GalleryObjSerializer : CodeDomSerializer
    {
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(typeof(Object),
                typeof(CodeDomSerializer));
            return serializer.Deserialize(manager, codeObject);
        }
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(typeof(object),
                typeof(CodeDomSerializer));
            Object codeObject = serializer.Serialize(manager, value);

            if (codeObject is CodeStatementCollection)
            {
                CodeStatementCollection statements = (CodeStatementCollection)codeObject;

                // Only assignments whose left side is a property reference are changed. For
                // example, x.Gallery.Color = c becomes ((T)(x.GalleryAttributes)).Color = c, where
                // T is the full name of value's runtime type.
                foreach (CodeStatement statement in statements)
                    if (statement is CodeAssignStatement)
                    {
                        CodeAssignStatement assignStatement = (CodeAssignStatement)statement;
                        if (assignStatement.Left is CodePropertyReferenceExpression)
                        {
                            CodePropertyReferenceExpression left = (CodePropertyReferenceExpression)assignStatement.Left;
                            if (left.TargetObject is CodePropertyReferenceExpression)
                            {
                                CodePropertyReferenceExpression tg = (CodePropertyReferenceExpression)left.TargetObject;
                                if (tg.PropertyName == "Gallery")
                                {
                                    tg.PropertyName = "GalleryAttributes";
                                }
                            }

                            // The cast is added to every property-assignment target, whether or
                            // not it was renamed.
                            left.TargetObject = new CodeCastExpression(value.GetType().FullName, left.TargetObject);
                        }
                    }
            }

            return codeObject;
        }
    }
}
