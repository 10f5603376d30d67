#pragma warning disable 1591

namespace Bulkloader.My {
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    
    
    internal sealed partial class MyProject
    {
        /// <summary>
        ///Provides assess to instance of all the webservices
        ///</summary>
        ///<remarks>Not supported in ASP.NET</remarks>
        [global::Microsoft.VisualBasic.MyGroupCollection("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class MyWebServices
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerHidden()]
            public override bool Equals(object o)
            {
                return base.Equals(RuntimeHelpers.GetObjectValue(o));
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerHidden()]
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerHidden()]
            internal new System.Type GetType()
            {
                return typeof(MyProject.MyWebServices);
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerHidden()]
            public override string ToString()
            {
                return base.ToString();
            }
            
            //| Added automatically by MyGroupCollection
            [DebuggerHidden()]
            private static T Create__Instance__<T>(T instance) where T : new()
            {
                if ((instance == null))
                {
                    return new T();
                }
                return instance;
            }
            
            //| Added automatically by MyGroupCollection
            [DebuggerHidden()]
            private void Dispose__Instance__<T>(ref T instance)
            {
                instance = default(T);
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerHidden()]
            public MyWebServices()
            {
            }
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Runtime.InteropServices.ComVisible(false)]
        internal sealed class ThreadSafeObjectProvider<T> where T : new()
        {
            [global::System.ThreadStatic()]
            private static T m_ThreadStaticValue;

            internal T GetInstance
	{
                [global::System.Diagnostics.DebuggerHidden()]
	  get {
	    if ((m_ThreadStaticValue == null))
	    {
	      m_ThreadStaticValue = new T();
	    }
	    return m_ThreadStaticValue;
	  }
	}
        
            [DebuggerHidden()]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ThreadSafeObjectProvider()
            {
            }
        }
    }
}

#pragma warning restore 1591
