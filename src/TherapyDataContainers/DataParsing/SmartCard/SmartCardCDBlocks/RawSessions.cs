using System.Collections.Generic;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
    /// <summary>
    /// A list of sessions as the card records them.
    /// </summary>
    public class RawSessions : List<RawSession>
    {
    }
}
