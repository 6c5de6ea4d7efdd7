/*
 * Code-behind for a user control where a Windows account is chosen and its password entered. Load
 * snapshots the view model's user list, resets the error and button state, and picks the first
 * user when none is selected. It then chooses between a single-user panel and a drop-down; with no
 * users, it hides the entry controls. Changing the selection refreshes the name label and tile
 * picture, loading the picture lazily and falling back to a default image, while password edits
 * clear any error. A privacy-policy hyperlink is built at construction and opens the privacy
 * window through the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.Common.Resources;
using System.Threading;
using ZenleRen.YAP.UI.Support;
using System.Drawing;

namespace ZenleRen.YAP.UI.Views
{
    public partial class PasswordNeededView : UserControl
    {
        /// <summary>
        /// Static, so one logger is shared by all instances of this control.
        /// </summary>
        static UILogger logger = new UILogger();
        /// <summary>
        /// Snapshot of the view model's users taken in Load; later changes to UsersList are not
        /// reflected here until Load runs again.
        /// </summary>
        private System.Collections.Generic.List<WindowsUser> userList;
        private readonly ResourceManagerBase<string> _stringResourceManager;
        private readonly ResourceManagerBase<System.Drawing.Image> _imageResourceManager;

        public PasswordNeededView()
        {
            InitializeComponent();
            _stringResourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();
            _imageResourceManager = ResourceManagerFactory.Instance.GetImageResourceManager();
            // Runs after InitializeComponent because it fills the HlkPrivaceHyperlink placeholder
            // defined in XAML.
            RenderingTextLink();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Load();
        }

        /// <summary>
        /// Public, and also invoked from UserControl_Loaded. Each call re-reads the user list and
        /// resets the login state, so calling it again refreshes the view.
        /// </summary>
        public void Load()
        {
            LastInputInfoHelper.SendInput(true);
            // Blocks the UI thread for 200 ms before reading the view model.
            Thread.Sleep(200);
            // DataContext must be a PasswordNeededViewModel; otherwise the next line throws, since
            // this method has no catch.
            PasswordNeededViewModel viewmodel = this.DataContext as PasswordNeededViewModel;
            userList = viewmodel.UsersList.ToList();

            viewmodel.IsLoginButtonEnabled = true;
            viewmodel.IsInvalidPassword = false;
            viewmodel.WrongPasswordMessage = string.Empty;

            if (userList.Count >= 1)
            {
                if (viewmodel.SelectedUser == null)
                {
                    // Defaults to the first user; an existing selection is kept.
                    viewmodel.SelectedUser = viewmodel.UsersList[0];
                }

                // The reason overrides the count. With three users and reason CHANGE_PASSWORD, the
                // single-user panel still shows; with three users and any other reason, the
                // drop-down is shown.
                if (userList.Count == 1 || viewmodel.PasswordNeededReason == EnumPasswordNeededReason.CHANGE_PASSWORD)
                {
                    DropDownUsers.Visibility = System.Windows.Visibility.Collapsed;
                    SingleUser.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    DropDownUsers.Visibility = System.Windows.Visibility.Visible;
                    SingleUser.Visibility = System.Windows.Visibility.Collapsed;
                }


                txtPassword.Focus();
            }
            else
            { 
                logger.Error("Linking:: Not Users found.");
                // With zero users, this hides the subtitle, password label, user picker, name
                // label and submit button.
                SetFinalStepOnError();
            }
        }

        private void cboUserName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only when the drop-down has items; the user is then read from the view model's
            // SelectedUser, not from the combo box.
            if (cboUserName.Items.Count > 0)
            {
                PasswordNeededViewModel viewmodel = this.DataContext as PasswordNeededViewModel;
                WindowsUser selectedUser = viewmodel.SelectedUser;
                if (selectedUser != null)
                {
                    LastInputInfoHelper.SendInput(true);
                    lblUserName.Text = selectedUser.UserName;

                    // The picture is fetched from the registry helper only when it is missing or
                    // empty, and it is stored back on the user object, so later selections of the
                    // same user skip the lookup.
                    if (selectedUser.Picture == null || selectedUser.Picture.Length == 0)
                        selectedUser.Picture = RegistryHelper.GetInstance().LoadProfilePicture(selectedUser.Domain, selectedUser.UserName);

                    if (selectedUser.Picture != null && selectedUser.Picture.Length > 0)
                    {
                        viewmodel.TilePicture = Utils.LoadBitmap(selectedUser.Picture, 250, 200);
                    }
                    else
                    {
                        // A new Bitmap is made from the "_default" image resource before it is
                        // scaled with the same 250 and 200 arguments as a user picture.
                        System.Drawing.Image defaultImage = _imageResourceManager.GetResource("_default");
                        Bitmap img = new Bitmap(defaultImage);
                        viewmodel.TilePicture = Utils.LoadBitmap(img, 250, 200);
                    }

                    // Switching users clears any typed password and error message, so an entry
                    // never carries over to another account.
                    txtPassword.Password = string.Empty;
                    viewmodel.WrongPasswordMessage = string.Empty;

                    txtPassword.Focus();
                }
                // The submit button is enabled and shown whenever the list has items, even if
                // SelectedUser is null.
                cmdSubmit.IsEnabled = true;
                cmdSubmit.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Every keystroke clears the invalid-password state and lets the view model update the
            // command button content.
            LastInputInfoHelper.SendInput(true, 20000);
            PasswordNeededViewModel viewmodel = this.DataContext as PasswordNeededViewModel;
            viewmodel.WrongPasswordMessage = string.Empty;
            viewmodel.IsInvalidPassword = false;
            viewmodel.ChangeCmdButtonContent();
            txtPassword.Focus();
        }

        private void SetFinalStepOnError()
        {
            lblSubtitleContent2.Visibility = System.Windows.Visibility.Collapsed;
            lblWindowPassword.Visibility = System.Windows.Visibility.Collapsed;
            cboUserName.Visibility = System.Windows.Visibility.Collapsed;
            lblUserName.Visibility = System.Windows.Visibility.Collapsed;
            cmdSubmit.Visibility = System.Windows.Visibility.Collapsed;
        }
        
        private void CmdSubmit_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordNeededViewModel viewmodel = this.DataContext as PasswordNeededViewModel;
                viewmodel.WrongPasswordMessage = string.Empty;
                // Disables the login button as soon as the click is received; Load is what sets it
                // back to true.
                viewmodel.IsLoginButtonEnabled = false;
                LastInputInfoHelper.SendInput(true);
            }
            catch(Exception ex)
            {
                logger.Error("Enroll Error. Details " + ex.Message);
            }
        }

        private void RenderingTextLink()
        {
            try
            {
                //Privacy Link
                string resource = _stringResourceManager.GetResource("WelcomeScreen_Label_PrivacyPolicy");
                var run = new Run(resource);
                var hyperlink = new Hyperlink(run);
                hyperlink.Style = this.FindResource("Link") as Style;
                hyperlink.Click += new System.Windows.RoutedEventHandler(this.lnkPrivacyPolicy_Click);

                HlkPrivaceHyperlink.Inlines.Clear();
                HlkPrivaceHyperlink.Inlines.Add(hyperlink);
            }
            catch (Exception ex)
            {
                // A local logger shadows the static one of the same name.
                UILogger logger = new UILogger();
                logger.Error("Exception received: " + ex.Message);
            }
        }

        private void lnkPrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            PasswordNeededViewModel viewmodel = this.DataContext as PasswordNeededViewModel;
            viewmodel.ShowPrivacyWindow();
            LastInputInfoHelper.SendInput(true);
        }
    }
}
