using System;
using System.ComponentModel;
using System.Diagnostics;

namespace ZenleRen.YAP.Uninstaller.ViewModels
{
    /// <summary>
    /// Base class for view models
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase"/> class.
        /// </summary>
        protected ViewModelBase()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string DisplayName { get; protected set; }

        #region IsThrowOnInvalidPropertyName

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // The message is only used when throwing is enabled.
                string msg = "Invalid property name: " + propertyName;

                // ThrowOnInvalidPropertyName is false unless a derived class overrides it. By
                // default an unknown name is ignored, and in Release builds the whole call is
                // removed.
                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [throw on invalid property name].
        /// </summary>
        /// <value>
        /// <c>true</c> if [throw on invalid property name]; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first so that a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Call when the item is not used anymore
        /// </summary>
        public void Dispose()
        {
            // No guard or finalizer applies here. Every call to Dispose runs OnDispose again, and
            // it runs only when Dispose is called explicitly.
            OnDispose();
        }

        /// <summary>
        /// Called when this object is disposing.
        /// </summary>
        protected virtual void OnDispose()
        {

        }

        #endregion

    }
}
