namespace System.Diagnostics.CodeAnalysis
{
  /// <summary>
  /// Specifies that an output is not null even if the corresponding type allows it.
  /// The framework's own copy is internal, so the compiler cannot see it from here.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
  internal sealed class NotNullAttribute : Attribute
  {
  }
}
