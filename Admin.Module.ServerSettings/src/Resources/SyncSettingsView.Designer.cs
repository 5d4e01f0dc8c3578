namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SyncSettingsView {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SyncSettingsView() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources.SyncSettingsView", typeof(SyncSettingsView).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActivateLoadLimitation {
            get {
                return ResourceManager.GetString("ActivateLoadLimitation", resourceCulture);
            }
        }
        
        internal static string cbxClientNotify {
            get {
                return ResourceManager.GetString("cbxClientNotify", resourceCulture);
            }
        }
        
        internal static string cbxEnableADSync {
            get {
                return ResourceManager.GetString("cbxEnableADSync", resourceCulture);
            }
        }
        
        internal static string cbxLogNotify {
            get {
                return ResourceManager.GetString("cbxLogNotify", resourceCulture);
            }
        }
        
        internal static string gbxAD {
            get {
                return ResourceManager.GetString("gbxAD", resourceCulture);
            }
        }
        
        internal static string gbxADSync {
            get {
                return ResourceManager.GetString("gbxADSync", resourceCulture);
            }
        }
        
        internal static string gbxSubnetServer {
            get {
                return ResourceManager.GetString("gbxSubnetServer", resourceCulture);
            }
        }
        
        internal static string lblADSyncInterval {
            get {
                return ResourceManager.GetString("lblADSyncInterval", resourceCulture);
            }
        }
        
        internal static string lblConnections {
            get {
                return ResourceManager.GetString("lblConnections", resourceCulture);
            }
        }
        
        internal static string lblHours {
            get {
                return ResourceManager.GetString("lblHours", resourceCulture);
            }
        }
        
        internal static string lblLastADSync {
            get {
                return ResourceManager.GetString("lblLastADSync", resourceCulture);
            }
        }
        
        internal static string lblMaxQFileUploadSizeMB {
            get {
                return ResourceManager.GetString("lblMaxQFileUploadSizeMB", resourceCulture);
            }
        }
        
        internal static string lblMB {
            get {
                return ResourceManager.GetString("lblMB", resourceCulture);
            }
        }
        
        internal static string lblMinute {
            get {
                return ResourceManager.GetString("lblMinute", resourceCulture);
            }
        }
        
        internal static string lblSyncData {
            get {
                return ResourceManager.GetString("lblSyncData", resourceCulture);
            }
        }
        
        internal static string lblSyncUpdate {
            get {
                return ResourceManager.GetString("lblSyncUpdate", resourceCulture);
            }
        }
        
        internal static string SyncTime {
            get {
                return ResourceManager.GetString("SyncTime", resourceCulture);
            }
        }
        
        internal static string SyncTimeEnabled {
            get {
                return ResourceManager.GetString("SyncTimeEnabled", resourceCulture);
            }
        }
        
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        internal static string TimeOfDay {
            get {
                return ResourceManager.GetString("TimeOfDay", resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        internal static string UnitDays {
            get {
                return ResourceManager.GetString("UnitDays", resourceCulture);
            }
        }
    }
}
