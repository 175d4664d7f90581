namespace com.briveria.player {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class String_ja_jp {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal String_ja_jp() {
        }
        
        /// <summary>
        ///   このクラスによって使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.briveria.player.String_ja_jp", typeof(String_ja_jp).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   この厳密に型指定されたリソース クラスを使用して、すべての資源の現在のスレッドの CurrentUICulture プロパティを上書きます。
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
        
        internal static string ADD_NOTE {
            get {
                return ResourceManager.GetString("ADD_NOTE", resourceCulture);
            }
        }
        
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        internal static string CATALOG {
            get {
                return ResourceManager.GetString("CATALOG", resourceCulture);
            }
        }
        
        internal static string CHOOSE_HIGHLIGHT {
            get {
                return ResourceManager.GetString("CHOOSE_HIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string COLORPICKER_BACKCOLOR {
            get {
                return ResourceManager.GetString("COLORPICKER_BACKCOLOR", resourceCulture);
            }
        }
        
        internal static string COLORPICKER_FONTCOLOR {
            get {
                return ResourceManager.GetString("COLORPICKER_FONTCOLOR", resourceCulture);
            }
        }
        
        internal static string COLORPICKER_TITLE {
            get {
                return ResourceManager.GetString("COLORPICKER_TITLE", resourceCulture);
            }
        }
        
        internal static string CONTENT {
            get {
                return ResourceManager.GetString("CONTENT", resourceCulture);
            }
        }
        
        internal static string CONTENT_CHANGE {
            get {
                return ResourceManager.GetString("CONTENT_CHANGE", resourceCulture);
            }
        }
        
        internal static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        internal static string THUMB {
            get {
                return ResourceManager.GetString("THUMB", resourceCulture);
            }
        }
        
        internal static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        internal static string DELETE_HIGHLIGHT {
            get {
                return ResourceManager.GetString("DELETE_HIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string DELETEHIGHLIGHT {
            get {
                return ResourceManager.GetString("DELETEHIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string DELETENOTE {
            get {
                return ResourceManager.GetString("DELETENOTE", resourceCulture);
            }
        }
        
        internal static string DISPLAY_NOTE {
            get {
                return ResourceManager.GetString("DISPLAY_NOTE", resourceCulture);
            }
        }
        
        internal static string EDIT {
            get {
                return ResourceManager.GetString("EDIT", resourceCulture);
            }
        }
        
        internal static string FIT_SINGLE_PAGE {
            get {
                return ResourceManager.GetString("FIT_SINGLE_PAGE", resourceCulture);
            }
        }
        
        internal static string FIT_WIDTH {
            get {
                return ResourceManager.GetString("FIT_WIDTH", resourceCulture);
            }
        }
        
        internal static string HIDE_NOTE {
            get {
                return ResourceManager.GetString("HIDE_NOTE", resourceCulture);
            }
        }
        
        internal static string HINT_1 {
            get {
                return ResourceManager.GetString("HINT_1", resourceCulture);
            }
        }
        
        internal static string LIST {
            get {
                return ResourceManager.GetString("LIST", resourceCulture);
            }
        }
        
        internal static string LYRIC {
            get {
                return ResourceManager.GetString("LYRIC", resourceCulture);
            }
        }
        
        internal static string MANAGE {
            get {
                return ResourceManager.GetString("MANAGE", resourceCulture);
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        internal static string NOTES {
            get {
                return ResourceManager.GetString("NOTES", resourceCulture);
            }
        }
        
        internal static string NOTES_MANAGER {
            get {
                return ResourceManager.GetString("NOTES_MANAGER", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string ORIGINAL_SIZE {
            get {
                return ResourceManager.GetString("ORIGINAL_SIZE", resourceCulture);
            }
        }
        
        internal static string PAGES {
            get {
                return ResourceManager.GetString("PAGES", resourceCulture);
            }
        }
        
        internal static string POPUP_DATE_TIME_FAIL {
            get {
                return ResourceManager.GetString("POPUP_DATE_TIME_FAIL", resourceCulture);
            }
        }
        
        internal static string POPUP_DELETE_FILE {
            get {
                return ResourceManager.GetString("POPUP_DELETE_FILE", resourceCulture);
            }
        }
        
        internal static string POPUP_FILE_FORMAT_ERROR {
            get {
                return ResourceManager.GetString("POPUP_FILE_FORMAT_ERROR", resourceCulture);
            }
        }
        
        internal static string POPUP_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("POPUP_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string POPUP_FILE_UPDATE {
            get {
                return ResourceManager.GetString("POPUP_FILE_UPDATE", resourceCulture);
            }
        }
        
        internal static string POPUP_ILL_NETWORK {
            get {
                return ResourceManager.GetString("POPUP_ILL_NETWORK", resourceCulture);
            }
        }
        
        internal static string POPUP_OVER_LIMITATION {
            get {
                return ResourceManager.GetString("POPUP_OVER_LIMITATION", resourceCulture);
            }
        }
        
        internal static string POPUP_PERMISSION_EXPIRED {
            get {
                return ResourceManager.GetString("POPUP_PERMISSION_EXPIRED", resourceCulture);
            }
        }
        
        internal static string POPUP_SDCARD_NOT_FOUND {
            get {
                return ResourceManager.GetString("POPUP_SDCARD_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string SELECTED {
            get {
                return ResourceManager.GetString("SELECTED", resourceCulture);
            }
        }
        
        internal static string TOTALTIME {
            get {
                return ResourceManager.GetString("TOTALTIME", resourceCulture);
            }
        }
        
        internal static string UPDATE {
            get {
                return ResourceManager.GetString("UPDATE", resourceCulture);
            }
        }
    }
}
