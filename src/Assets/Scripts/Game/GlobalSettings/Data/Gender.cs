/// <summary>
/// Two-value gender code; M is 0 and so is the default value.
/// </summary>
[System.Serializable]
public enum Gender {
    M,
    F
}
