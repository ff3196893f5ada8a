/// <summary>
/// Closed, non-generic subclass so that Unity can serialize a dictionary from GameStatType to long.
/// </summary>
[System.Serializable]
public class LifetimeStatSerializableDictionary : SerializableDictionary<GameStatType, long> { }
