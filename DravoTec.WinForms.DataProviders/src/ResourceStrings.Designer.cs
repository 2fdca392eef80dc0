namespace DravoTec.WinForms.DataProviders {
    using System;
    
    
    /// <summary>
    ///   Looks up the localized strings of this assembly.
    /// </summary>
    internal static class ResourceStrings {
        
        private static global::System.Resources.ResourceSet resourceSet;
        
        private static string GetBaseName(string name) {
            string baseName = typeof(global::DravoTec.WinForms.DataProviders.ResourceStrings).Namespace + "." + name;
            return baseName.Replace("DataProviders", "Data");
        }
        
        private static global::System.Resources.ResourceManager CreateManager(string name, global::System.Type usingResourceSet) {
            return new global::System.Resources.ResourceManager(GetBaseName(name), typeof(global::DravoTec.WinForms.DataProviders.ResourceStrings).Assembly, usingResourceSet);
        }
        
        private static global::System.Resources.ResourceSet LoadResourceSet(string name, global::System.Type usingResourceSet) {
            global::System.Resources.ResourceManager manager = CreateManager(name, usingResourceSet);
            return manager.GetResourceSet(global::System.Globalization.CultureInfo.CurrentUICulture, true, true);
        }
        
        /// <summary>
        ///   Loads the string table once.
        /// </summary>
        private static void EnsureLoaded() {
            if ((resourceSet == null)) {
                resourceSet = LoadResourceSet("StringTable", null);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string by its key.
        /// </summary>
        internal static string GetString(string key) {
            if ((resourceSet == null)) {
                EnsureLoaded();
            }
            return resourceSet.GetString(key);
        }
        
    }
}
