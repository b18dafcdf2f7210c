using System;

/// <summary>
/// Attribute taking a delegate type that its constructor does not store.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
  public MonoPInvokeCallbackAttribute(Type type) {}
}
