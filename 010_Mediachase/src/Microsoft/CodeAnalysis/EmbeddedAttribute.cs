namespace Microsoft.CodeAnalysis
{
  /// <summary>
  /// Indicates code is embedded from another assembly.
  /// </summary>
  internal sealed class EmbeddedAttribute : System.Attribute
  {
  }
}
