/// <summary>
/// Volume channels with explicit values 1 and 2, so 0 matches no channel.
/// </summary>
public enum VolumeType {
    FX = 1,
    MUSIC = 2
}
