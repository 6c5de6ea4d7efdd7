/*
 * Code-behind for the welcome control, which builds two text elements from localized strings when
 * it loads: one sentence with two embedded hyperlinks, and a separate cancel link. The link click
 * handlers and lnkTerms_Click go through the WelcomeViewModel in DataContext to show a window or
 * request cancellation. They then call LastInputInfoHelper.SendInput(true) to register simulated
 * user activity. Rendering errors are logged and leave the text elements with their XAML content.
 */
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZenleRen.YAP.UI.Views
{
    public partial class WelcomeView : UserControl
    {
        private readonly ResourceManagerBase<string> _stringResourceManager;

        public WelcomeView()
        {
            InitializeComponent();
            this._stringResourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();
            // Deferring rendering to Loaded lets FindResource also search the resources of the
            // elements hosting this control, not just its own and the application's.
            Loaded += WelcomeView_Loaded;
        }

        private void WelcomeView_Loaded(object sender, RoutedEventArgs e)
        {
            this.RenderingTextLink();
            this.RenderCancelLink();
        }

        private void WatchVideoLink_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RenderingTextLink()
        {
            try
            {
                string welcomeScreenLabel = this._stringResourceManager.GetResource("WelcomeScreen_Label_6");

                // The label must hold one <a>...</a> pair followed by one <b>...</b> pair. The
                // text inside <a> becomes the EULA link and the text inside <b> becomes the
                // privacy link. For "Read <a>EULA</a> and <b>Privacy</b>." the five pieces are
                // "Read ", "EULA", " and ", "Privacy" and ".".
                int openHyperLink1 = welcomeScreenLabel.IndexOf("<a>");
                string bodyOneWithNoLinksBefore = welcomeScreenLabel.Substring(0, openHyperLink1);

                int closeHyperLink1 = welcomeScreenLabel.IndexOf("</a>");
                // The offsets 3 and 4 are the lengths of the opening and closing markers. In the
                // example, Substring(8, 12 - 5 - 3) gives "EULA".
                string bodyOneWithLink1 = welcomeScreenLabel.Substring(openHyperLink1 + 3, closeHyperLink1 - openHyperLink1 - 3);

                int openHyperLink2 = welcomeScreenLabel.IndexOf("<b>");
                // A missing marker makes IndexOf return -1, and a <b> placed before </a> gives a
                // negative length; in both cases Substring throws.
                string bodyTwoNoLinksBefore = welcomeScreenLabel.Substring(closeHyperLink1 + 4, openHyperLink2 - closeHyperLink1 - 4);

                int closeHyperLink2 = welcomeScreenLabel.IndexOf("</b>");
                string bodyTwoWithLink2 = welcomeScreenLabel.Substring(openHyperLink2 + 3, closeHyperLink2 - openHyperLink2 - 3);

                string bodyTwoNoLinksAfter = welcomeScreenLabel.Substring(closeHyperLink2 + 4, welcomeScreenLabel.Length - closeHyperLink2 - 4);

                Run run1 = new Run(bodyOneWithNoLinksBefore);
                Run linkOne = new Run(bodyOneWithLink1);

                Run run2 = new Run(bodyTwoNoLinksBefore);
                Run linkTwo = new Run(bodyTwoWithLink2);

                Run run3 = new Run(bodyTwoNoLinksAfter);

                Hyperlink hyperlinkEula = new Hyperlink(linkOne);
                hyperlinkEula.Style = FindResource("Link") as Style;
                hyperlinkEula.Click += lnkEula_Click;

                Hyperlink hyperlinkPrivacy = new Hyperlink(linkTwo);
                hyperlinkPrivacy.Style = FindResource("Link") as Style;
                hyperlinkPrivacy.Click += lnkPrivacyPolicy_Click;                

                // Clearing happens only after every piece has been built, so a parse failure
                // caught below leaves the existing content in place.
                txtEulaLink.Inlines.Clear();
                txtEulaLink.Inlines.Add(run1);
                txtEulaLink.Inlines.Add(hyperlinkEula);
                txtEulaLink.Inlines.Add(run2);
                txtEulaLink.Inlines.Add(hyperlinkPrivacy);
                txtEulaLink.Inlines.Add(run3);                               
            }
            catch (Exception genEx)
            {
                UILogger logger = new UILogger();
                logger.Error("Exception received: " + genEx.Message);
            }
        }

        private void RenderCancelLink()
        {
            try
            {
                string welcomeScreenCancelLabel = this._stringResourceManager.GetResource("WelcomeScreen_Label_Cancel");
                welcomeScreenCancelLabel = welcomeScreenCancelLabel ?? "[No, thanks]"; // if resource is null use the default one.
                Run cancelRun = new Run(welcomeScreenCancelLabel);                

                // render urls
                Hyperlink hyperlinkCancel = new Hyperlink(cancelRun);
                // Without a reachable Link resource, FindResource throws and the cancel link is
                // not rendered; the failure is only logged.
                hyperlinkCancel.Style = FindResource("Link") as Style;
                hyperlinkCancel.Click += lnkCancel_Click;

                txtCancelLink.Inlines.Clear();                
                txtCancelLink.Inlines.Add(hyperlinkCancel);
            }
            catch (Exception genEx)
            {
                UILogger logger = new UILogger();
                logger.Error("Exception received: " + genEx.Message);
            }           
        }

        /// <summary>
        /// Asks the view model to cancel, then simulates input; the two link handlers below follow
        /// the same order for the privacy and EULA windows.
        /// </summary>
        private void lnkCancel_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as WelcomeViewModel;
            viewModel.OnRequestCancel();
            // When focus moves to a hyperlink the window automatically hides.
            // We need to reset the LastInputTime property by simulating the user activity.
            LastInputInfoHelper.SendInput(true);
        }  

        private void lnkPrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as WelcomeViewModel;
            viewModel.ShowPrivacyWindow();
            // When focus moves to a hyperlink the window automatically hides.
            // We need to reset the LastInputTime property by simulating the user activity.
            LastInputInfoHelper.SendInput(true);
        }

        private void lnkEula_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as WelcomeViewModel;
            viewModel.ShowEulaWindow();
            // When focus moves to a hyperlink the window automatically hides.
            // We need to reset the LastInputTime property by simulating the user activity.
            LastInputInfoHelper.SendInput(true);
        }

        /// <summary>
        /// Shows the terms-of-service window through the view model, then simulates input in the
        /// same way as the link handlers above.
        /// </summary>
        private void lnkTerms_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as WelcomeViewModel;
            viewModel.ShowTermsOfServiceWindow();
            // When focus moves to a hyperlink the window automatically hides.
            // We need to reset the LastInputTime property by simulating the user activity.
            LastInputInfoHelper.SendInput(true);
        }

        /// <summary>
        /// A routed-event handler that only simulates user activity, for events that should count
        /// as input without any other action.
        /// </summary>
        private void SendInput(object sender, RoutedEventArgs e)
        {
            LastInputInfoHelper.SendInput(true);
        }
    }
}
