/*
 * Provides a description attribute whose text is used as a key into the XML documentation file
 * that sits next to the executing assembly. That file is parsed once into a static cache shared by
 * every instance. Each instance swaps in its looked-up text on its first Description read. When no
 * entry matches, or the file is missing or malformed, the original text is returned unchanged.
 */
namespace SysaVo.WebForms.Internal {

    [System.AttributeUsage(System.AttributeTargets.All), System.Runtime.InteropServices.ComVisible(false)]
    internal sealed class XmlDescriptionAttribute : System.ComponentModel.DescriptionAttribute {
        public XmlDescriptionAttribute() {}
        public XmlDescriptionAttribute(string description) : base(description) {}

        public override string Description {
            get {
                // The flag limits the lookup to one run per instance; after that the base value
                // already holds the result.
                if (!this.descriptionFixed) {
                    this.descriptionFixed = true;
                    this.DescriptionValue = this.GetMemberDescription(base.Description);
                }
                return base.Description;
            }
        }

        private string GetMemberDescription(string replaceme) {
            if (_cachedDescriptions == null) {
                _cachedDescriptions = new System.Collections.Specialized.StringDictionary();
                // An XmlException leaves the cache with whatever entries were added before it, and
                // the cache is never rebuilt.
                try {this.SetAssemblyDescriptions();} catch (System.Xml.XmlException) {}
            }
            // StringDictionary keys are case-insensitive, so the lookup ignores case.
            string value = _cachedDescriptions[replaceme];
            if (value != null) return value;

            return replaceme;
        }

        private void SetAssemblyDescriptions() {
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string xmlFileName = System.IO.Path.GetFileNameWithoutExtension(location) + ".xml";
            string xmlFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(location), xmlFileName);
            if (!System.IO.File.Exists(xmlFilePath)) return;

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlFilePath);
            System.Xml.XmlNode panel = doc.DocumentElement;
            string nodeName;
            foreach (System.Xml.XmlNode parentNode in panel.ChildNodes) {
                if (parentNode.Name == "members") {

                    foreach (System.Xml.XmlNode docNode in parentNode.ChildNodes) {
                        System.Xml.XmlAttribute docAttribute = docNode.Attributes["name"];
                        if (docAttribute == null) continue;
                        nodeName = docAttribute.Value;
                        if (nodeName == null) continue;
                        // Drops everything up to the second dot, so "P:Ns.Type.Prop" becomes
                        // "Prop". With only one dot, as in "T:Ns.Type", the second search gives -1
                        // and the whole name is kept.
                        int index = nodeName.IndexOf('.');
                        index = nodeName.IndexOf('.', index + 1);
                        nodeName = nodeName.Substring(index + 1);
                        // A duplicate key throws ArgumentException, which is swallowed, so the
                        // first entry for a name wins.
                        try {_cachedDescriptions.Add(nodeName, docNode.ChildNodes[0].InnerText);} catch (System.ArgumentException) {}
                    }
                    // Only the first "members" element is read.
                    break;
                }
            }
        }

        private static System.Collections.Specialized.StringDictionary _cachedDescriptions;
        private bool descriptionFixed;
    }

}
