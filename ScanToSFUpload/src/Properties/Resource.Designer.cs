namespace ScanToSFUpload.Properties {
    /// <summary>
    ///   指定された型の、ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder のクラスを ResGen
    // または Visual Studio のようなツールを使用して作成しました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ScanToSFUpload.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての参照に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   Salesforce.comに接続しています。しばらくお待ちください。 のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00001 {
            get {
                return ResourceManager.GetString("MSG00001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Salesforce.comに接続できませんでした。URLとユーザ名、パスワードを確認してください。
        ///※ネットワーク環境以外の原因で本メッセージが表示される場合、ネットワークの利用者は管理者に相談してください。 のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00002 {
            get {
                return ResourceManager.GetString("MSG00002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロキシユーザまたはパスワードが正しくありません。設定を見直してください。のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00003 {
            get {
                return ResourceManager.GetString("MSG00003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロキシが見つかりませんでした。（{0}）のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00004 {
            get {
                return ResourceManager.GetString("MSG00004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索する文字列を入力してください。のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00005 {
            get {
                return ResourceManager.GetString("MSG00005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索文字列は最大{0}文字以内で入力してください。
        ///エラーコード:{1}
        ///※サポートへの連絡のご依頼の際は、このエラーコードを伝えて頂きますようお願い致します。のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00006 {
            get {
                return ResourceManager.GetString("MSG00006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一致する企業アカウントが見つかりませんでした。
        ///キーワードを変えて再度検索してください。のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00007 {
            get {
                return ResourceManager.GetString("MSG00007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一致する取引先が見つかりませんでした。見つからない理由は以下の可能性があります。
        ///・サーバーにその取引先が存在しない
        ///・ログイン中のユーザーがその取引先の読み取りやアクセスの権限がない
        ///キーワードを確認して参照権限等必要な設定を行うか、取引先を作成してから再度検索してください。のようにローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG00008 {
            get {
                return ResourceManager.GetString("MSG00008", resourceCulture);
            }
        }
    }
}
