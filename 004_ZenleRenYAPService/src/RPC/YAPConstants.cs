namespace ZenleRen.YAP.Service.RPC
{
  /// <summary>
  /// An empty static class: it declares no constants and cannot be instantiated.
  /// </summary>
  public static class YAPConstants
  {
  }
}
