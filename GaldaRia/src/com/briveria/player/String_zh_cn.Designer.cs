namespace com.briveria.player {
    /// <summary>
    ///   用於查詢當地語系化字串等的強類型資源類別。
    /// </summary>
    // 這個類別是自動產生的，是利用 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具來建立。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class String_zh_cn {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal String_zh_cn() {
        }
        
        /// <summary>
        ///   傳回這個類別所使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.briveria.player.String_zh_cn", typeof(String_zh_cn).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對
        ///   所有使用這個強類型資源類別的資源查閱
        ///   執行查閱作業。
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
        ///   查閱類似 &lt;h1&gt;添加标注&lt;/h1&gt; 的當地語系化字串。
        /// </summary>
        internal static string ADD_NOTE {
            get {
                return ResourceManager.GetString("ADD_NOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 取消 的當地語系化字串。
        /// </summary>
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;Catalog&lt;/h1&gt; 的當地語系化字串。
        /// </summary>
        internal static string CATALOG {
            get {
                return ResourceManager.GetString("CATALOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;划选&lt;/h1&gt; 的當地語系化字串。
        /// </summary>
        internal static string CHOOSE_HIGHLIGHT {
            get {
                return ResourceManager.GetString("CHOOSE_HIGHLIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 背景 的當地語系化字串。
        /// </summary>
        internal static string COLORPICKER_BACKCOLOR {
            get {
                return ResourceManager.GetString("COLORPICKER_BACKCOLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 字体 的當地語系化字串。
        /// </summary>
        internal static string COLORPICKER_FONTCOLOR {
            get {
                return ResourceManager.GetString("COLORPICKER_FONTCOLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 颜色 的當地語系化字串。
        /// </summary>
        internal static string COLORPICKER_TITLE {
            get {
                return ResourceManager.GetString("COLORPICKER_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 
        ///&lt;div id=&quot;info&quot;&gt;
        ///&lt;p&gt;「e-BOOK播放器」，除了能将原本纸本绘本所呈现的内容，利用文字、图形、影像、视频和得以处理档案共通 【共有 12 個字元】 的當地語系化字串。
        /// </summary>
        internal static string CONTENT {
            get {
                return ResourceManager.GetString("CONTENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 記事變更內容 的當地語系化字串。
        /// </summary>
        internal static string CONTENT_CHANGE {
            get {
                return ResourceManager.GetString("CONTENT_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 日期 的當地語系化字串。
        /// </summary>
        internal static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 删除 的當地語系化字串。
        /// </summary>
        internal static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 删除划选 的當地語系化字串。
        /// </summary>
        internal static string DELETE_HIGHLIGHT {
            get {
                return ResourceManager.GetString("DELETE_HIGHLIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 删除标注 的當地語系化字串。
        /// </summary>
        internal static string DELETEHIGHLIGHT {
            get {
                return ResourceManager.GetString("DELETEHIGHLIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 删除笔记 的當地語系化字串。
        /// </summary>
        internal static string DELETENOTE {
            get {
                return ResourceManager.GetString("DELETENOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 显示标注 的當地語系化字串。
        /// </summary>
        internal static string DISPLAY_NOTE {
            get {
                return ResourceManager.GetString("DISPLAY_NOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 编辑 的當地語系化字串。
        /// </summary>
        internal static string EDIT {
            get {
                return ResourceManager.GetString("EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 适合单页 的當地語系化字串。
        /// </summary>
        internal static string FIT_SINGLE_PAGE {
            get {
                return ResourceManager.GetString("FIT_SINGLE_PAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 适合窗口 的當地語系化字串。
        /// </summary>
        internal static string FIT_WIDTH {
            get {
                return ResourceManager.GetString("FIT_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 隐藏标注 的當地語系化字串。
        /// </summary>
        internal static string HIDE_NOTE {
            get {
                return ResourceManager.GetString("HIDE_NOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;点选划选或者标注，显示标注， 对标注进行编辑，或者点击已有的标注删除。 快捷键 Ctrl + S 就能将标注保存下来&lt;h1&gt; 的當地語系化字串。
        /// </summary>
        internal static string HINT_1 {
            get {
                return ResourceManager.GetString("HINT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;List&lt;/h1&gt;;;; 的當地語系化字串。
        /// </summary>
        internal static string LIST {
            get {
                return ResourceManager.GetString("LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;歌詞&lt;/h1&gt;;;;; 的當地語系化字串。
        /// </summary>
        internal static string LYRIC {
            get {
                return ResourceManager.GetString("LYRIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 管理 的當地語系化字串。
        /// </summary>
        internal static string MANAGE {
            get {
                return ResourceManager.GetString("MANAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 名称 的當地語系化字串。
        /// </summary>
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;记事本&lt;/h1&gt;;;;;; 的當地語系化字串。
        /// </summary>
        internal static string NOTES {
            get {
                return ResourceManager.GetString("NOTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;记事管理&lt;/h1&gt;;;;;;; 的當地語系化字串。
        /// </summary>
        internal static string NOTES_MANAGER {
            get {
                return ResourceManager.GetString("NOTES_MANAGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 確定 的當地語系化字串。
        /// </summary>
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 原始尺寸 的當地語系化字串。
        /// </summary>
        internal static string ORIGINAL_SIZE {
            get {
                return ResourceManager.GetString("ORIGINAL_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;目次&lt;/h1&gt;;;;;;;; 的當地語系化字串。
        /// </summary>
        internal static string PAGES {
            get {
                return ResourceManager.GetString("PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 记事变更日期失败 的當地語系化字串。
        /// </summary>
        internal static string POPUP_DATE_TIME_FAIL {
            get {
                return ResourceManager.GetString("POPUP_DATE_TIME_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 删除&lt;&lt;{0}&gt;&gt;此档案 的當地語系化字串。
        /// </summary>
        internal static string POPUP_DELETE_FILE {
            get {
                return ResourceManager.GetString("POPUP_DELETE_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 档案格式错误 的當地語系化字串。
        /// </summary>
        internal static string POPUP_FILE_FORMAT_ERROR {
            get {
                return ResourceManager.GetString("POPUP_FILE_FORMAT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 档案不见了 的當地語系化字串。
        /// </summary>
        internal static string POPUP_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("POPUP_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 取消播放目前播放档案并更新  电子书播放器 的當地語系化字串。
        /// </summary>
        internal static string POPUP_FILE_UPDATE {
            get {
                return ResourceManager.GetString("POPUP_FILE_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 无法连接网络 的當地語系化字串。
        /// </summary>
        internal static string POPUP_ILL_NETWORK {
            get {
                return ResourceManager.GetString("POPUP_ILL_NETWORK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 超过限制人数，请舍弃再度读取 的當地語系化字串。
        /// </summary>
        internal static string POPUP_OVER_LIMITATION {
            get {
                return ResourceManager.GetString("POPUP_OVER_LIMITATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 使用权限已过期 的當地語系化字串。
        /// </summary>
        internal static string POPUP_PERMISSION_EXPIRED {
            get {
                return ResourceManager.GetString("POPUP_PERMISSION_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 请确定SD卡已置入 的當地語系化字串。
        /// </summary>
        internal static string POPUP_SDCARD_NOT_FOUND {
            get {
                return ResourceManager.GetString("POPUP_SDCARD_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 选取 的當地語系化字串。
        /// </summary>
        internal static string SELECTED {
            get {
                return ResourceManager.GetString("SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt;縮圖&lt;/h1&gt; 的當地語系化字串。
        /// </summary>
        internal static string THUMB {
            get {
                return ResourceManager.GetString("THUMB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 總時間 的當地語系化字串。
        /// </summary>
        internal static string TOTALTIME {
            get {
                return ResourceManager.GetString("TOTALTIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查閱類似 &lt;h1&gt; 記事變更內容 &lt;/h1&gt; 的當地語系化字串。
        /// </summary>
        internal static string UPDATE {
            get {
                return ResourceManager.GetString("UPDATE", resourceCulture);
            }
        }
    }
}
