namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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

        /// <summary>
        ///   要求されない限り、終了しない
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DLGMSG_01 {
            get {
                return ResourceManager.GetString("IDS_DLGMSG_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   iniファイルが更新できませんでした。
        ///ScanToMobileを再起動してください
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_01 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   iniファイルを読み込めませんでした。
        ///ScanToMobileを再起動してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_02 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ScanSnap Managerと通信できませんでした。
        ///ScanSnap Managerが正常に起動していることを確認してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_03 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   時間を入力してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_05 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数値を入力してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_06 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   0～1000の数字を入力してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_07 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数字が不正です。ここの文字列はエラーダイアログに入りません。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_08 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_08", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポート番号(65535以下)を入力してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_09 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_09", resourceCulture);
            }
        }
        
        /// <summary>
        ///   他のソフトが使用しているポートのため登録できません
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_10 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポート番号に(7754,22054)は設定できません。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_11 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号キーの設定に失敗しました。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_12 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードの入力内容が不正です
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_13 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設定に失敗しました。
        ///ScanToMobileを再起動してください
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_14 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Windows Firewall通知に失敗しました。
        ///TELDANEX RemoteControlService は Firewall通信を許可してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_15 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接続先IPアドレス/ネットマスク値に0.0.0.0は登録できません
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_16 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   前回使用したScanToMobileと比べて以下の情報に変更があります。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_17 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Scanを開始してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_18 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Applyボタンを押下してください
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ERRMSG_19 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ScanToMobileを起動しました。
        ///続いてScanSnapの(uDB)ボタンを押下して
        ///ScanSnapでのスキャンを開始してください。
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_LBLMSG_01 {
            get {
                return ResourceManager.GetString("IDS_LBLMSG_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ScanToMobile.(multi)
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_MSGBOX_TITLE {
            get {
                return ResourceManager.GetString("IDS_MSGBOX_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ScanToOffice.(multi)
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_PRODUCT {
            get {
                return ResourceManager.GetString("IDS_PRODUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ScanSnap Cloud 設定 by RK.
        /// に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_R2MOBILE {
            get {
                return ResourceManager.GetString("IDS_R2MOBILE", resourceCulture);
            }
        }
    
        
        internal static string IDS_BTN_OK {
            get {
                return ResourceManager.GetString("IDS_BTN_OK", resourceCulture);
            }
        }
        
        internal static string IDS_BTN_CANCEL {
            get {
                return ResourceManager.GetString("IDS_BTN_CANCEL", resourceCulture);
            }
        }
        
        internal static string IDS_BTN_HELP {
            get {
                return ResourceManager.GetString("IDS_BTN_HELP", resourceCulture);
            }
        }
        
        internal static string IDS_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("IDS_DETAIL_TITLE", resourceCulture);
            }
        }
        
        internal static string IDS_LBL_PORT {
            get {
                return ResourceManager.GetString("IDS_LBL_PORT", resourceCulture);
            }
        }
        
        internal static string IDS_ERRMSG_20 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_20", resourceCulture);
            }
        }
        
        internal static string IDS_CONFIG_TITLE {
            get {
                return ResourceManager.GetString("IDS_CONFIG_TITLE", resourceCulture);
            }
        }
        
        internal static string IDS_CHK_DELETEFILE {
            get {
                return ResourceManager.GetString("IDS_CHK_DELETEFILE", resourceCulture);
            }
        }
        
        internal static string IDS_ERRMSG_21 {
            get {
                return ResourceManager.GetString("IDS_ERRMSG_21", resourceCulture);
            }
        }
    }
}
