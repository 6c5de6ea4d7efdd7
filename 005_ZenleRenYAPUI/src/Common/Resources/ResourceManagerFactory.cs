/*
 * Hands out one lazily created resource manager for each kind of resource: images, UI strings, the
 * EULA, the privacy policy and the privacy notice. Each getter returns its cached static instance
 * if one exists; otherwise it builds a ResourceManagerBase from an affiliate assembly and a core
 * assembly, so lookups try the affiliate resources first and fall back to the core ones. Because
 * the managers are cached, each keeps using the UI culture it captured when it was created.
 */
using System.Drawing;
namespace ZenleRen.YAP.UI.Common.Resources
{
  class ResourceManagerFactory
  {
    /// <summary>
    /// Created eagerly by the static initializer, and the constructor is private, so Instance is
    /// the only way to reach the getters.
    /// </summary>
    private static readonly ResourceManagerFactory _instance = 
      new ResourceManagerFactory();
    /// <summary>
    /// These caches are static rather than per-instance, so every caller going through Instance
    /// shares the same manager objects.
    /// </summary>
    private static ResourceManagerBase<Image> _imageResourceManager;
    private static ResourceManagerBase<string> _stringResourceManager;
    private static ResourceManagerBase<string> _eulaResourceManager;
    private static ResourceManagerBase<string> _privacyPolicyResourceManager;
    private static ResourceManagerBase<string> _privacyNoticeResourceManager;

    private ResourceManagerFactory()
    {
    }

    internal static ResourceManagerFactory Instance
    {
      get { return _instance; }
    }

    internal ResourceManagerBase<Image> GetImageResourceManager()
    {
      // Arguments go in this order: affiliate file, core file, affiliate resource base name, core
      // resource base name. Swapping the pairs would reverse the fallback order.
      return _imageResourceManager ??
        (_imageResourceManager = new ResourceManagerBase<Image>(
        "ZenleRen.Truekey.UI.Affiliate.GFXResources.dll",
        "ZenleRen.Truekey.UI.Core.GFXResources.dll",
        "ZenleRen.Truekey.UI.Affiliate.GFXResources.Properties.Resources",
        "ZenleRen.Truekey.UI.Core.GFXResources.Properties.Resources"));
    }

    internal ResourceManagerBase<string> GetStringResourceManager()
    {
      return _stringResourceManager ??
             (_stringResourceManager = new ResourceManagerBase<string>(
               "ZenleRen.Truekey.UI.Affiliate.Resources.dll",
               "ZenleRen.Truekey.UI.Core.Resources.dll",
               "ZenleRen.Truekey.UI.Affiliate.Resources.Localization",
               "ZenleRen.Truekey.UI.Core.Resources.Localization"));
    }

    public ResourceManagerBase<string> GetEulaResourceManager()
    {
      return _eulaResourceManager ??
             (_eulaResourceManager = new ResourceManagerBase<string>(
               "ZenleRen.Truekey.UI.Affiliate.Eula.dll",
               "ZenleRen.Truekey.UI.Core.Eula.dll",
               "ZenleRen.Truekey.UI.Affiliate.Eula.Eula",
               "ZenleRen.Truekey.UI.Core.Eula.Eula"));
    }

    public ResourceManagerBase<string> GetPrivacyPolicyResourceManager()
    {
      return _privacyPolicyResourceManager ??
             (_privacyPolicyResourceManager = new ResourceManagerBase<string>(
               "ZenleRen.Truekey.UI.Affiliate.PrivacyPolicy.dll",
               "ZenleRen.Truekey.UI.Core.PrivacyPolicy.dll",
               "ZenleRen.Truekey.UI.Affiliate.PrivacyPolicy.PrivacyPolicy",
               "ZenleRen.Truekey.UI.Core.PrivacyPolicy.PrivacyPolicy"
               ));
    }

    public ResourceManagerBase<string> GetPrivacyNoticeResourceManager()
    {
      return _privacyNoticeResourceManager ??
             (_privacyNoticeResourceManager = new ResourceManagerBase<string>(
               "ZenleRen.Truekey.UI.Affiliate.PrivacyNotice.dll",
               "ZenleRen.Truekey.UI.Core.PrivacyNotice.dll",
               "ZenleRen.Truekey.UI.Affiliate.PrivacyNotice.PrivacyNotice",
               "ZenleRen.Truekey.UI.Core.PrivacyNotice.PrivacyNotice"));
    }
  }
}
