// Stand-in for Microsoft.VisualC, a .NET Framework assembly that .NET does not ship: the two attributes
// that the C++/CLI compiler set on native types (struct ev in src/wcl.cs). They mark, and do nothing.
using System;

namespace Microsoft.VisualC
{
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class MiscellaneousBitsAttribute : Attribute
  {
    public readonly int Bits;

    public MiscellaneousBitsAttribute(int Bits)
    {
      this.Bits = Bits;
    }
  }

  [AttributeUsage(AttributeTargets.All)]
  internal sealed class DebugInfoInPDBAttribute : Attribute
  {
  }
}
