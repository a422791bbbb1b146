using System;

namespace System.Security
{
  /// <summary>
  /// StackTrace属性
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
  internal sealed class DynamicSecurityMethodAttribute : Attribute {
    /// <summary>
    /// コンストラクター
    /// </summary>
    public DynamicSecurityMethodAttribute() {
    }
  }
}
