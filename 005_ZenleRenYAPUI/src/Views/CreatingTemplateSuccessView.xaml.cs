/*
 * Code-behind for a WPF user control that shows a styled privacy-policy hyperlink and keeps focus
 * on an email field. The constructor builds the link from a localized string after
 * InitializeComponent. The Loaded handler fetches the main window from the view model's flow
 * manager. The link, text-box and generic input handlers each call LastInputInfoHelper.SendInput,
 * and clicking the link asks the view model to open the privacy window.
 */
using ZenleRen.YAP.UI.Views;
using ZenleRen.YAP.UI.ViewModels;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.Common.Resources;

namespace ZenleRen.YAP.UI.Views
{
    public partial class CreatingTemplateSuccessView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set only in Load, from the view model; it stays null if Load fails.
        /// </summary>
        MainWindowView mainWindow;
        private readonly ResourceManagerBase<string> _stringResourceManager;


        public CreatingTemplateSuccessView()
        {
            InitializeComponent();
            // Must be assigned before RenderingTextLink, which reads the privacy label through it.
            _stringResourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();
            RenderingTextLink();
        }

        private void Load()
        {
            try
            {
                
                // The `as` cast yields null when DataContext is another type, and the next line
                // then throws. That exception, like any other here, is discarded, so mainWindow
                // stays unset and focus is not moved.
                CreatingTemplateSuccessViewModel viewmodel = this.DataContext as CreatingTemplateSuccessViewModel;
                mainWindow = viewmodel.FlowManager.WindowModel.MainWindow;
                emailAddressField.Focus();
            }
            catch (Exception)
            { }
        }

        public void Unload()
        {
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Load();
        }

        private void MetroWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            Unload();
        }

        private void RenderingTextLink()
        {
            try
            {
                //Privacy Link
                string resource = _stringResourceManager.GetResource("WelcomeScreen_Label_PrivacyPolicy");
                var run = new Run(resource);
                var hyperlink = new Hyperlink(run);
                // FindResource throws when no "Link" resource is in scope; the catch below logs
                // it, and the placeholder keeps its original inlines.
                hyperlink.Style = this.FindResource("Link") as Style;
                hyperlink.Click += new System.Windows.RoutedEventHandler(this.lnkPrivacyPolicy_Click);

                // Clearing first leaves exactly one hyperlink in the placeholder, even if this
                // method runs again.
                HlkPrivaceHyperlink.Inlines.Clear();
                HlkPrivaceHyperlink.Inlines.Add(hyperlink);
            }
            catch (Exception ex)
            {
                UILogger logger = new UILogger();
                logger.Error("Exception received: " + ex.Message);
            }
        }

        private void lnkPrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            CreatingTemplateSuccessViewModel viewmodel = this.DataContext as CreatingTemplateSuccessViewModel;
            viewmodel.ShowPrivacyWindow();
            LastInputInfoHelper.SendInput(true);
        }

        private void SendInput(object sender, RoutedEventArgs e)
        {
            LastInputInfoHelper.SendInput(true);
        }

        private void EmailAddressField_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Passes 20000 as a second argument, unlike the other handlers here, and refocuses the
            // field after every edit.
            LastInputInfoHelper.SendInput(true, 20000);
            emailAddressField.Focus();
        }
    }
}
