// Stand-in for the maker's LorleFen.Shared.Common library, which can't be had here: only the members
// that src/ calls.
using System;

namespace LorleFen.Shared.Common
{
  public static class QPointer
  {
    public static IntPtr CreateIntPtr(long value)
    {
      return new IntPtr(value);
    }
  }
}
