namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Reply carrying the markup for a templated control plus the script that initializes it.
  /// </summary>
  public sealed class TemplatedControlResponse
  {
    public string markup;
    public string initializationCode;
  }
}
