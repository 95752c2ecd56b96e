namespace BelsaVan.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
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
