/// <summary>
/// The kind of audio source, used as the name of each source object BAudioManager makes.
/// </summary>
public enum AudioType
{
    Music,
    Sfx
}
