namespace GaldeDex.Properties {
    
    
    /// <summary>
    ///   Interface texts read by MyResources. The resource file holds no entries yet, so every lookup returns null.
    /// </summary>
    public class UITexts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal UITexts() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GaldeDex.Properties.UITexts", typeof(UITexts).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
