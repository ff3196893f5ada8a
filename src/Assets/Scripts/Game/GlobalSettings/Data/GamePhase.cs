/// <summary>
/// Day phases in order; NULL is 0, the default value of an unset field.
/// </summary>
[System.Serializable]
public enum GamePhase {
    NULL,
	StartDay,
	MainGame,
	EndDay
}
