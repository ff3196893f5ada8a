/*
 * Concrete serializable dictionary type mapping each stat type to its period totals.
 */
using System;

[Serializable]
public class GameStatSerializableDictionary : SerializableDictionary<GameStatType, GameStatValues> {}
