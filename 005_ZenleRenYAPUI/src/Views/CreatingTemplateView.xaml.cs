/*
 * Code-behind for a user control that switches its view model into feedback mode. The switch
 * happens automatically when the control loads with the view model already in the Started status,
 * or when the start button is clicked. The constructor also replaces the content of a text element
 * with one localized privacy-policy hyperlink, whose click asks the view model to show the privacy
 * window. The button and link click handlers then call LastInputInfoHelper.SendInput(true) to
 * register simulated user activity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.Common.Resources;
using System.Windows.Documents;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for CreatingTemplateView.xaml
    /// </summary>
    public partial class CreatingTemplateView : UserControl
    {
        /// <summary>
        /// Static, so every instance of this control shares one logger.
        /// </summary>
        private static UILogger logger = new UILogger();
        private readonly ResourceManagerBase<string> _stringResourceManager;

        public CreatingTemplateView()
        {
            InitializeComponent();
            this._stringResourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();

            // Runs right after InitializeComponent, because HlkPrivaceHyperlink and the Link style
            // lookup need the loaded XAML.
            this.RenderingTextLink();
        }

        private void Load()
        {
            try
            {
                logger.Debug("ENROLL:: StartPreview on LOAD...");

                var viewModel = DataContext as CreatingTemplateViewModel;
                // Only the Started status triggers CreateTemplate here; any other status waits for
                // the start button. An exception raised in this block is swallowed without being
                // logged.
                if (viewModel.Status == CreatingTemplateViewModel.EnrollingStatus.Started)
                {
                    CreateTemplate();
                }
            }
            catch (Exception)
            {
            }
        }

        private void cmdStart_Click(object sender, RoutedEventArgs e)
        {
            // The button is clicked only after the control has loaded, so this path runs when Load
            // did not find the Started status, or when the button is shown again later.
            CreateTemplate();
            LastInputInfoHelper.SendInput(true);
        }

        public void CreateTemplate()
        {
            try
            {
                var viewModel = DataContext as CreatingTemplateViewModel;

                // Shows the feedback area, hides the titles and the start button, and blanks both
                // message lines. The method changes only visibility and text, and it logs any
                // failure under the cmdStart_Click name whichever path called it.
                viewModel.IsFeedbackVisible = Visibility.Visible;
                viewModel.IsTitlesVisible = Visibility.Collapsed;

                this.cmdStart.Visibility = System.Windows.Visibility.Collapsed;
                viewModel.FirstLineMessage = string.Empty;
                viewModel.SecondLineMessage = string.Empty;
            }
            catch (Exception ex)
            {
                logger.Error("cmdStart_Click Error. Details: " + ex.Message);
            }
        }

        private void CreatingTemplateView_OnLoaded(object sender, RoutedEventArgs e)
        {
            Load();
        }       

        private void RenderingTextLink()
        {
            try
            {
                string privacyLinkLabel = this._stringResourceManager.GetResource("WelcomeScreen_Label_PrivacyPolicy");
                Run privacyLinkRun = new Run(privacyLinkLabel);
                Hyperlink hyperPrivacyPolicy = new Hyperlink(privacyLinkRun);
                // FindResource throws if no resource named Link can be reached. The catch below
                // logs it, and the text element keeps its XAML content because Clear has not run
                // yet.
                hyperPrivacyPolicy.Style = FindResource("Link") as Style;
                hyperPrivacyPolicy.Click += lnkPrivacyPolicy_Click;

                HlkPrivaceHyperlink.Inlines.Clear();  
                HlkPrivaceHyperlink.Inlines.Add(hyperPrivacyPolicy);
            }
            catch (Exception genEx)
            {
                // This local logger shadows the static one for this log call only.
                UILogger logger = new UILogger();
                logger.Error("Exception received: " + genEx.Message);
            }
        }

        private void lnkPrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CreatingTemplateViewModel;
            viewModel.ShowPrivacyWindow();
            // When focus moves to a hyperlink the window automatically hides.
            // We need to reset the LastInputTime property by simulating the user activity.
            LastInputInfoHelper.SendInput(true);
        }
    }
}
