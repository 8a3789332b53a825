namespace Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ConsoleResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConsoleResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.ConsoleResources", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string DUALLIST_AVAILABLE {
            get {
                return ResourceManager.GetString("DUALLIST_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string DUALLIST_CHOSEN {
            get {
                return ResourceManager.GetString("DUALLIST_CHOSEN", resourceCulture);
            }
        }
        
        internal static string DUALLIST_MOVE_ALL_LEFT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_ALL_LEFT", resourceCulture);
            }
        }
        
        internal static string DUALLIST_MOVE_ALL_RIGHT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_ALL_RIGHT", resourceCulture);
            }
        }
        
        internal static string DUALLIST_MOVE_DOWN {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_DOWN", resourceCulture);
            }
        }
        
        internal static string DUALLIST_MOVE_LEFT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_LEFT", resourceCulture);
            }
        }
        
        internal static string DUALLIST_MOVE_RIGHT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_RIGHT", resourceCulture);
            }
        }
        
        internal static string DUALLIST_MOVE_UP {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_UP", resourceCulture);
            }
        }
        
        internal static string NoItemsInGrid {
            get {
                return ResourceManager.GetString("NoItemsInGrid", resourceCulture);
            }
        }
        
        internal static string NoItemsSelected {
            get {
                return ResourceManager.GetString("NoItemsSelected", resourceCulture);
            }
        }
    }
}
