namespace ZenleRen.YAP.Service.RPC
{
  public enum CallbackExceptionCode
  {
    /// <summary>
    /// Explicit value, so reordering or adding members never changes it.
    /// </summary>
    UNDEFINED_USER_ID = 5676
  }
}
