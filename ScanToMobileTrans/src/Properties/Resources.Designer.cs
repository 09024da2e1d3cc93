namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        internal static string MsgNoArgs {
            get {
                return ResourceManager.GetString("MsgNoArgs", resourceCulture);
            }
        }
        
        internal static string MsgInternalError {
            get {
                return ResourceManager.GetString("MsgInternalError", resourceCulture);
            }
        }
        
        internal static string MsgNetworkIsNotAvailable {
            get {
                return ResourceManager.GetString("MsgNetworkIsNotAvailable", resourceCulture);
            }
        }
        
        internal static string MsgSocketAlreadyUse {
            get {
                return ResourceManager.GetString("MsgSocketAlreadyUse", resourceCulture);
            }
        }
        
        internal static string MsgConfirmDeleteFileMultiDir {
            get {
                return ResourceManager.GetString("MsgConfirmDeleteFileMultiDir", resourceCulture);
            }
        }
        
        internal static string MsgConfirmDeleteFileOneDir {
            get {
                return ResourceManager.GetString("MsgConfirmDeleteFileOneDir", resourceCulture);
            }
        }
        
        internal static string MsgFileAccessError {
            get {
                return ResourceManager.GetString("MsgFileAccessError", resourceCulture);
            }
        }
        
        internal static string FILTER_SAVE {
            get {
                return ResourceManager.GetString("FILTER_SAVE", resourceCulture);
            }
        }
        
        internal static string AppStatusLabelSent {
            get {
                return ResourceManager.GetString("AppStatusLabelSent", resourceCulture);
            }
        }
        
        internal static string AppStatusLabelFailSending {
            get {
                return ResourceManager.GetString("AppStatusLabelFailSending", resourceCulture);
            }
        }
        
        internal static string DeviceStatusLabelConnected {
            get {
                return ResourceManager.GetString("DeviceStatusLabelConnected", resourceCulture);
            }
        }
        
        internal static string DeviceStatusLabelSent {
            get {
                return ResourceManager.GetString("DeviceStatusLabelSent", resourceCulture);
            }
        }
        
        internal static string DeviceStatusLabelSending {
            get {
                return ResourceManager.GetString("DeviceStatusLabelSending", resourceCulture);
            }
        }
        
        internal static string DeviceStatusLabelFailSending {
            get {
                return ResourceManager.GetString("DeviceStatusLabelFailSending", resourceCulture);
            }
        }
        
        internal static string lblDeviceFileDevice {
            get {
                return ResourceManager.GetString("lblDeviceFileDevice", resourceCulture);
            }
        }
        
        internal static string lblDeviceFileMain {
            get {
                return ResourceManager.GetString("lblDeviceFileMain", resourceCulture);
            }
        }
        
        internal static string lblDeviceFilesize {
            get {
                return ResourceManager.GetString("lblDeviceFilesize", resourceCulture);
            }
        }
        
        internal static string lblDeviceIPAddress {
            get {
                return ResourceManager.GetString("lblDeviceIPAddress", resourceCulture);
            }
        }
        
        internal static string lblDeviceUnitMB {
            get {
                return ResourceManager.GetString("lblDeviceUnitMB", resourceCulture);
            }
        }
        
        internal static string lblComputerName {
            get {
                return ResourceManager.GetString("lblComputerName", resourceCulture);
            }
        }
        
        internal static string PanelMsgNoDeviceNoFile {
            get {
                return ResourceManager.GetString("PanelMsgNoDeviceNoFile", resourceCulture);
            }
        }
        
        internal static string PanelMsgNoDeviceFileExistWaitConnect {
            get {
                return ResourceManager.GetString("PanelMsgNoDeviceFileExistWaitConnect", resourceCulture);
            }
        }
        
        internal static string PanelMsgNoDeviceFileExistNotWait {
            get {
                return ResourceManager.GetString("PanelMsgNoDeviceFileExistNotWait", resourceCulture);
            }
        }
        
        internal static string BalloonTitleConnect {
            get {
                return ResourceManager.GetString("BalloonTitleConnect", resourceCulture);
            }
        }
        
        internal static string BalloonTextConnect {
            get {
                return ResourceManager.GetString("BalloonTextConnect", resourceCulture);
            }
        }
        
        internal static string BalloonTitleDisConnect {
            get {
                return ResourceManager.GetString("BalloonTitleDisConnect", resourceCulture);
            }
        }
        
        internal static string BalloonTextDisConnect {
            get {
                return ResourceManager.GetString("BalloonTextDisConnect", resourceCulture);
            }
        }
        
        internal static string VersionTitle {
            get {
                return ResourceManager.GetString("VersionTitle", resourceCulture);
            }
        }
        
        internal static string VersionLabel {
            get {
                return ResourceManager.GetString("VersionLabel", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap connectImage {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("connectImage", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap mobile_S {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("mobile_S", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap mobile_M {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("mobile_M", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap mobile_L {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("mobile_L", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Icon ico_cannot_accept {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("ico_cannot_accept", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Icon ico_wait_connect {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("ico_wait_connect", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Icon ico_connect {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("ico_connect", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Icon ico_error {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("ico_error", resourceCulture)));
            }
        }
    }
}
