using System.Windows.Controls;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Matching screen with an avatar in place of the camera picture.
    /// </summary>
    public partial class AvatarView : UserControl
    {
        public AvatarView()
        {
            InitializeComponent();
        }
    }
}
