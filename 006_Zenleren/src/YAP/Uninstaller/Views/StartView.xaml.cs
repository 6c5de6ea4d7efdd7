/*
 * Sets up the start page. After InitializeComponent creates the named elements, the constructor
 * loads the warning body text from the uninstaller resource manager into Warning6Body, so that
 * text comes from resources, not from the markup.
 */
using System.Windows;
using System.Windows.Controls;
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.Uninstaller.Common.Resources.Converters;

namespace ZenleRen.YAP.Uninstaller.Views
{
    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        private readonly ResourceManagerBase<string> _resourceManager;

        public StartView()
        {
            InitializeComponent();
            _resourceManager = UninstallerResourceConverter.CreateResourceManager();
            Warning6Body.Text = _resourceManager.GetResource("Uninstaller_Home_Warning_Body");
        }
    }
}
