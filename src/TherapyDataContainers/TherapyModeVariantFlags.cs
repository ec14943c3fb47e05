using System;

namespace Zentevik.Obtedex.TherapyDataContainers
{
    /// <summary>
    /// Variants of a therapy mode.
    /// </summary>
    [Flags]
    public enum TherapyModeVariantFlags
    {
        None = 0
    }
}
