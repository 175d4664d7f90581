namespace com.briveria.FlashDisplayPanel.Properties {
    /// <summary>
    ///   用於查詢當地語系化字串之類別，這是強型別類別。
    /// </summary>
    // 這個類別是自動利用組建類似 StronglyTypedResourceBuilder
    // 的工具來產生，其有一類似 VResX 的公用程式。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後
    // 重新執行 VResX。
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.briveria.FlashDisplayPanel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用這個強型別資源類別，針對所有資源查閱覆寫
        ///   目前執行緒的 CurrentUICulture 屬性。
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
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap ControlBg {
            get {
                object obj = ResourceManager.GetObject("ControlBg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Mute_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Mute_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Mute_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Mute_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Next_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Next_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Next_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Next_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pause_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pause_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pause_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pause_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Play_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Play_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Play_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Play_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pre_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pre_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Pre_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Pre_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_STOP_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_STOP_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_STOP_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_STOP_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Unmute_Normal {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Unmute_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FSCP_Btn_Unmute_Pressed {
            get {
                object obj = ResourceManager.GetObject("FSCP_Btn_Unmute_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap Fullscreen_Normal {
            get {
                object obj = ResourceManager.GetObject("Fullscreen_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap Fullscreen_Pressed {
            get {
                object obj = ResourceManager.GetObject("Fullscreen_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap FullScreenBackground {
            get {
                object obj = ResourceManager.GetObject("FullScreenBackground", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap NormalScreen_Normal {
            get {
                object obj = ResourceManager.GetObject("NormalScreen_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap NormalScreen_Pressed {
            get {
                object obj = ResourceManager.GetObject("NormalScreen_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap Vol1 {
            get {
                object obj = ResourceManager.GetObject("Vol1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap Vol2 {
            get {
                object obj = ResourceManager.GetObject("Vol2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (位元流格式) 的 System.Drawing.Bitmap 類型資源。
        /// </summary>
        internal static System.Drawing.Bitmap VolBg {
            get {
                object obj = ResourceManager.GetObject("VolBg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
