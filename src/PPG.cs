/// <summary>
/// The three girls. PlayerManager stores the active one by name.
/// </summary>
public enum PPG
{
    Blossom,
    Bubbles,
    Buttercup
}
