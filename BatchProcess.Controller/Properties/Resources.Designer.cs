namespace BatchProcess.SolidWorksIntegration.Controller.Properties {
    
    
    /// <summary>
    ///   A konfiguráló és a lokalizált karakterláncok lekérdezéséhez való erősen típusos erőforrásosztály stb.
    /// </summary>
    // Az osztályt a ResGen vagy a Visual Studio automatikusan generálta.
    // A tagok hozzáadásához vagy eltávolításához szerkessze a .ResX fájlt, majd a /str opcióval futtassa újra az 
    // ResGen alkalmazást. Vagy a VS projekt újraépítésével.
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
        ///   Visszaadja az ebben az osztályban használt gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BatchProcess.SolidWorksIntegration.Controller.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Erősen típusos erőforrásosztály használatával minden erőforráshoz vonatkozó aktuális szál CurrentUICulture tulajdonságát
        ///   -ülji felül.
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
    }
}
