namespace Jalvoria.Core.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class FormTextResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FormTextResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jalvoria.Core.Resources.FormTextResources", typeof(FormTextResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string UserObservation_Required_Description {
            get {
                return ResourceManager.GetString("UserObservation_Required_Description", resourceCulture);
            }
        }
        
        public static string UserObservation_Required_Title {
            get {
                return ResourceManager.GetString("UserObservation_Required_Title", resourceCulture);
            }
        }
        
        public static string UserProcedure_Required_ProcedureId {
            get {
                return ResourceManager.GetString("UserProcedure_Required_ProcedureId", resourceCulture);
            }
        }
        
        public static string UserSideEffectSeverity_Range_SeverityLevel {
            get {
                return ResourceManager.GetString("UserSideEffectSeverity_Range_SeverityLevel", resourceCulture);
            }
        }
        
        public static string UserSideEffectSeverity_Required_RecordDate {
            get {
                return ResourceManager.GetString("UserSideEffectSeverity_Required_RecordDate", resourceCulture);
            }
        }
        
        public static string UserSideEffectSeverity_Required_SeverityLevel {
            get {
                return ResourceManager.GetString("UserSideEffectSeverity_Required_SeverityLevel", resourceCulture);
            }
        }
        
        public static string UserSideEffectSeverity_Required_UserSideEffectId {
            get {
                return ResourceManager.GetString("UserSideEffectSeverity_Required_UserSideEffectId", resourceCulture);
            }
        }
        
        public static string UserSideEffect_Required_SideEffectId {
            get {
                return ResourceManager.GetString("UserSideEffect_Required_SideEffectId", resourceCulture);
            }
        }
        
        public static string UserSideEffect_Required_UserMedicineId {
            get {
                return ResourceManager.GetString("UserSideEffect_Required_UserMedicineId", resourceCulture);
            }
        }
        
        public static string UserSymptomEvent_Required_EventDate {
            get {
                return ResourceManager.GetString("UserSymptomEvent_Required_EventDate", resourceCulture);
            }
        }
        
        public static string UserSymptomEvent_Required_EventId {
            get {
                return ResourceManager.GetString("UserSymptomEvent_Required_EventId", resourceCulture);
            }
        }
        
        public static string UserSymptomSeverity_Range_SeverityLevel {
            get {
                return ResourceManager.GetString("UserSymptomSeverity_Range_SeverityLevel", resourceCulture);
            }
        }
        
        public static string UserSymptomSeverity_Required_RecordDate {
            get {
                return ResourceManager.GetString("UserSymptomSeverity_Required_RecordDate", resourceCulture);
            }
        }
        
        public static string UserSymptomSeverity_Required_SeverityLevel {
            get {
                return ResourceManager.GetString("UserSymptomSeverity_Required_SeverityLevel", resourceCulture);
            }
        }
        
        public static string UserSymptomSeverity_Required_UserSymptomId {
            get {
                return ResourceManager.GetString("UserSymptomSeverity_Required_UserSymptomId", resourceCulture);
            }
        }
    }
}
