namespace DravoTec.Designer.ExtensionService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GetExtensionInfoCompletedEventHandler(object sender, GetExtensionInfoCompletedEventArgs e);
}
