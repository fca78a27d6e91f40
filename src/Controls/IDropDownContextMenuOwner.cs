namespace Enterprise.Ui.Mmc.Common.Controls
{
    /// <summary>
    /// A control that owns a drop-down context menu.
    /// </summary>
    public interface IDropDownContextMenuOwner
    {
        /// <summary>
        /// Gets or sets a value indicating whether the drop-down is open.
        /// </summary>
        bool IsDropDownOpen { get; set; }
    }
}
