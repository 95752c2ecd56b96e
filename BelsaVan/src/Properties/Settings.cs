/*
 * Extends the generated settings class with toggles for the boolean view options, a reset to
 * application-scoped defaults and a save hook. The constructor subscribes the hook, so every save,
 * including those by LicenseManager, rewrites each user-scoped value first.
 */
namespace BelsaVan.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
            // Mono writes each user-scoped setting not assigned in this process as an empty value.
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                if (property.Attributes[typeof(global::System.Configuration.UserScopedSettingAttribute)] != null) {
                    // Assigning a value to itself marks it as set in this process, so the save
                    // writes the current value.
                    this[property.Name] = this[property.Name];
                }
            }
        }
        
        public void ToggleColumnSeparation() {
            ColumnSeparation = !ColumnSeparation;
        }
        
        public void ToggleHighlightWhenNavigating() {
            HighlightWhenNavigating = !HighlightWhenNavigating;
        }
        
        public void ToggleHighlightNewText() {
            HighlightNewText = !HighlightNewText;
        }
        
        public void ToggleBeepWhenRecognitionComplete() {
            BeepWhenRecognitionComplete = !BeepWhenRecognitionComplete;
        }
        
        /// <summary>
        /// Changes only in-memory values until Save is called. Serial, activation, window and
        /// stacking settings are left untouched.
        /// </summary>
        public void SetDefaults() {
            BeepWhenRecognitionComplete = DefaultBeepWhenRecognitionComplete;
            ColumnSeparation = DefaultColumnSeparation;
            HighlightNewText = DefaultHighlightNewText;
            HighlightWhenNavigating = DefaultHighlightWhenNavigating;
            ScannerManufacturer = DefaultScannerManufacturer;
            ScannerModel = DefaultScannerModel;
        }
    }
}
