using System;

namespace fastJSON
{
    /// <summary>
    /// Bits combine: both set gives 3.
    /// </summary>
    [Flags]
    internal enum myPropInfoFlags
    {
        Filled = 1 << 0, // for deserialze settername/type assigned
        CanWrite = 1 << 1,
    }
}
