/*
 * Splash window that App shows at startup while configuration data is read, closing it before the
 * main window appears.
 */
namespace GUISOFT
{
    using System.Windows;
    using System.Windows.Controls;
    using GUISOFT.Windows;
    using Cyladex.SmartLogic;

    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        #region Constructors
        public SplashWindow()
        {
            InitializeComponent();
            
        }
        #endregion
    }
}
