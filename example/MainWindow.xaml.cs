namespace Enterprise.Ui.Mmc.Common.Example
{
    /// <summary>
    /// The example's window, showing each control.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
