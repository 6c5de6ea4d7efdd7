using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenleRen.YAP.UI.ViewModels
{
    /// <summary>
    /// Base of the screen view models. The IStateView answers tell the main window which of its
    /// controls a screen shows; the Show*Window and cancel actions go to the main window model.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IStateView
    {
        private static readonly UILogger uiLogger = UILogger.Create();

        public event PropertyChangedEventHandler PropertyChanged;

        public FlowManager FlowManager
        {
            get { return FlowManager.GetInstance(); }
        }

        public UILogger UILogger
        {
            get { return uiLogger; }
        }

        public ILoginReactor LoginReactor
        {
            get { return ConcurrentQueueLoginReactor.GetInstance(); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        public virtual bool IsCloseVisible() { return true; }

        public virtual bool IsSwitchCameraVisible() { return false; }

        public virtual bool IsSignInOptionVisible() { return false; }

        public virtual bool IsEnrollVisible() { return false; }

        public virtual bool IsPanelOptionsVisible() { return IsSignInOptionVisible() || IsEnrollVisible(); }

        public virtual bool IsFrameContainerVisible() { return false; }

        public void ShowPrivacyWindow() { FlowManager.WindowModel.ShowPrivacyWindow(); }

        public void ShowEulaWindow() { FlowManager.WindowModel.ShowEulaWindow(); }

        public void ShowTermsOfServiceWindow() { FlowManager.WindowModel.ShowTermsOfServiceWindow(); }

        public void OnRequestCancel() { FlowManager.WindowModel.OnRequestCancel(); }
    }
}
