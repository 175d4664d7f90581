namespace com.briveria.MusicDisplayPanel.Properties {
    /// <summary>
    ///   一個強型別的資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動產生的，如果您必須編輯這個檔案，請修改您的 .ResX 檔案，
    // 然後重新執行 ResGen (使用 /str 選項)，或重建 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.briveria.MusicDisplayPanel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫當前執行緒的 CurrentUICulture 屬性，對
        ///   所有資源查閱執行語系化。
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
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap bluebg {
            get {
                object obj = ResourceManager.GetObject("bluebg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ControlBg {
            get {
                object obj = ResourceManager.GetObject("ControlBg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap defultplayicon {
            get {
                object obj = ResourceManager.GetObject("defultplayicon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Mute_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Mute_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Mute_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Mute_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Next_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Next_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Next_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Next_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pause_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pause_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pause_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pause_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Play_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Play_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Play_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Play_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pre_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pre_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pre_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pre_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_STOP_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_STOP_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_STOP_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_STOP_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Unmute_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Unmute_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Unmute_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Unmute_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LoopAll_btn_Normal {
            get {
                object obj = ResourceManager.GetObject("LoopAll_btn_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LoopAll_btn_Pressed {
            get {
                object obj = ResourceManager.GetObject("LoopAll_btn_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LoopNone_btn_Normal {
            get {
                object obj = ResourceManager.GetObject("LoopNone_btn_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LoopNone_btn_Pressed {
            get {
                object obj = ResourceManager.GetObject("LoopNone_btn_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LoopOne_btn_Normal {
            get {
                object obj = ResourceManager.GetObject("LoopOne_btn_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LoopOne_btn_Pressed {
            get {
                object obj = ResourceManager.GetObject("LoopOne_btn_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Lryic_Btn_Normal {
            get {
                object obj = ResourceManager.GetObject("Lryic_Btn_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Lryic_Btn_Pressed {
            get {
                object obj = ResourceManager.GetObject("Lryic_Btn_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Mainbg {
            get {
                object obj = ResourceManager.GetObject("Mainbg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap movie {
            get {
                object obj = ResourceManager.GetObject("movie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap music {
            get {
                object obj = ResourceManager.GetObject("music", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Random_btn_Normal {
            get {
                object obj = ResourceManager.GetObject("Random_btn_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Random_btn_Pressed {
            get {
                object obj = ResourceManager.GetObject("Random_btn_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Vol1 {
            get {
                object obj = ResourceManager.GetObject("Vol1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Vol2 {
            get {
                object obj = ResourceManager.GetObject("Vol2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
