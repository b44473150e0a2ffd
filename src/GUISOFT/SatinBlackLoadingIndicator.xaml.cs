/*
 * Provides a loading indicator. Setting its bindable Running property to true shows it and starts
 * its rotation animation, and setting it to false hides it and stops the animation; each change
 * also raises PropertyChanged for Running.
 */
namespace GUISOFT
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.ComponentModel;

    public partial class SatinBlackLoadingIndicator : UserControl,INotifyPropertyChanged
    {
        public static readonly DependencyProperty RunningProperty =
            DependencyProperty.Register("Running",
            typeof(bool), typeof(SatinBlackLoadingIndicator),
            new PropertyMetadata(new PropertyChangedCallback(OnRunningChanged)));

        private Storyboard mStoryBoard;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Running
        {
            get { return (bool)this.GetValue(RunningProperty); }
            set { this.SetValue(RunningProperty, value); }
        }

        public SatinBlackLoadingIndicator()
        {
            InitializeComponent();
            // The control is its own binding context, so its XAML binds to its own properties.
            this.DataContext = this;
            // FindResource throws if the RotateImage storyboard is missing from the control's
            // resources.
            mStoryBoard = (Storyboard)this.FindResource("RotateImage");
            // Starts hidden; the indicator becomes visible only when Running is set to true.
            this.Visibility = Visibility.Hidden;
        }

        private void StartAnimation()
        {
            this.Visibility = Visibility.Visible;
            mStoryBoard.Begin();
        }

        private void StopAnimation()
        {
            this.Visibility = Visibility.Hidden;
            mStoryBoard.Stop();
        }

        /// <summary>
        /// Runs whenever the effective value of Running changes, whether set from code or a
        /// binding, before the PropertyChanged notification goes out.
        /// </summary>
        private static void OnRunningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SatinBlackLoadingIndicator obj = d as SatinBlackLoadingIndicator;
            bool newValue = (bool)e.NewValue;
            if (newValue)
                obj.StartAnimation();
            else
                obj.StopAnimation();

            obj.FireNotifyPropertyChanged("Running");
        }

        private void FireNotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
