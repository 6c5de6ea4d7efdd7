using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace ZenleRen.YAP.UI.Common.Resources
{
  /// <summary>
  ///   <para>A resource manager that gets resources from the OEM resource library - if possible.</para>
  /// </summary>
  /// <typeparam name="T">The resource we are getting (string or Image)</typeparam>
  public class ResourceManagerBase<T>
  {
    #region member variables.

    /// <summary>
    ///   The logger for this class. Classes with access to this base will also have access to the logger.
    /// </summary>
    protected UILogger Logger;

    private readonly ResourceManager _resourceManagerOem;
    private readonly ResourceManager _resourceManagerDefault;

    private readonly System.Globalization.CultureInfo _ci;

    #endregion

    #region Constructors

    /// <summary>
    ///   Initializes ResourceManagerBase. Attempts to load resources first from the OEM Assembly and then from the
    ///   default Assembly.  If the OEM Assembly does not exist it will simply load resources from the default Assembly.
    /// </summary>
    /// <param name="assemblyOemName">Name of the OEM assembly file to search for</param>
    /// <param name="assemblyDefaultName">Name of the default assembly file to search for</param>
    /// <param name="namespaceOem">Namespace of the OEM assembly to search for</param>
    /// <param name="namespaceDefault">Namespace of the default assembly to search for</param>
    protected internal ResourceManagerBase(string assemblyOemName, string assemblyDefaultName, string namespaceOem,
      string namespaceDefault)
    {
      Logger = new UILogger();

      // find the protected assemblies at the installation path 
      var folder = RegistryHelper.GetInstance().GetInstallationPath();
      try
      {
        var fileNameOem = Path.Combine(folder, assemblyOemName);
        var fileNameDefault = Path.Combine(folder, assemblyDefaultName);

        //look for the oem library
        if (File.Exists(fileNameOem))
        {
          // LoadFile binds to this exact path, so the partner library is only taken from the
          // installation folder and never from the probing path.
          var assemblyOem = Assembly.LoadFile(fileNameOem);
          _resourceManagerOem = new ResourceManager(namespaceOem, assemblyOem);
        }

        // look for the default library
        var assemblyDefault = Assembly.LoadFile(fileNameDefault);
        _resourceManagerDefault = new ResourceManager(namespaceDefault, assemblyDefault);
      }
      catch (Exception ex)
      {
        // A missing or unloadable default library only logs; the instance is still built and
        // GetResource then returns default(T) for every id.
        Logger.Error(GetType().Name + " Exception received: " + ex.Message);
      }

      // The UI culture is captured once here, so a later culture change on the thread does not
      // affect resources already served by this instance.
      _ci = Thread.CurrentThread.CurrentUICulture;
    }

    #endregion

    #region Get the resource.

    /// <summary>
    ///   Gets the current resource, based on the current cultureInfo.
    /// </summary>
    public T GetResource(string id)
    {
      var resource = default(T);
      try
      {
        //try to get the resource from first the OEM assembly, then the Default assembly
        if (_resourceManagerOem != null)
        {
          // ResourceManager.GetObject returns null for an absent key, so a key missing from the
          // partner library falls through to the default lookup below.
          resource = (T) _resourceManagerOem.GetObject(id, _ci);
        }
        // A partner resource that exists always wins; the default library is consulted only when
        // the partner lookup gave null.
        if (resource == null && _resourceManagerDefault != null)
        {
          resource = (T) _resourceManagerDefault.GetObject(id, _ci);
          if (resource == null) Logger.Error(GetType().Name + " failed to get resource [" + id + "] from Default resources file");
        }
      }
      catch (Exception ex)
      {
        // A resource stored with a type other than T makes the cast throw; that is logged here and
        // default(T) is returned.
        Logger.Error(GetType().Name + " Exception received: " + ex.Message);
      }
      return resource;
    }
    #endregion
  }
}
