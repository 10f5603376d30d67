#pragma warning disable 1591

namespace Bulkloader.My {
    
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    internal sealed partial class MyProject {
        
        private static readonly global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Bulkloader.My.MyComputer> m_ComputerObjectProvider = new global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Bulkloader.My.MyComputer>();
        
        private static readonly global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Bulkloader.My.MyApplication> m_AppObjectProvider = new global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Bulkloader.My.MyApplication>();
        
        private static readonly global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
        
        private static readonly global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Bulkloader.My.MyProject.MyWebServices> m_MyWebServicesObjectProvider = new global::Bulkloader.My.MyProject.ThreadSafeObjectProvider<global::Bulkloader.My.MyProject.MyWebServices>();

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        internal static global::Bulkloader.My.MyComputer Computer {
            [global::System.Diagnostics.DebuggerHidden()]
	get {
                return m_ComputerObjectProvider.GetInstance;
            }
        }
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        internal static global::Bulkloader.My.MyApplication Application {
            [global::System.Diagnostics.DebuggerHidden()]
	get {
                return m_AppObjectProvider.GetInstance;
            }
        }
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
        internal static global::Microsoft.VisualBasic.ApplicationServices.User User {
            [global::System.Diagnostics.DebuggerHidden()]
	get {
                return m_UserObjectProvider.GetInstance;
            }
        }
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
        internal static global::Bulkloader.My.MyProject.MyWebServices WebServices {
            [global::System.Diagnostics.DebuggerHidden()]
	get {
                return m_MyWebServicesObjectProvider.GetInstance;
            }
        }
    }
}

#pragma warning restore 1591
