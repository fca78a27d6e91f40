namespace Enterprise.Ui.Mmc.Common.Styles {
    using System.Windows;
    
    
    /// <summary>
    /// GenericStyles
    /// </summary>
    public partial class GenericStyles : ResourceDictionary {
    }
}
