using System.Collections.Generic;

namespace Games.Table
{
    /// <summary>
    /// Turns one row's cells into a record and files it under the row's key.
    /// </summary>
    public delegate void SerializableTable(string[] valuesList, int skey, Dictionary<int, List<object>> _hash);
}
