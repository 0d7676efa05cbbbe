/// <summary>
/// Holds six named integer constants, numbered 1 through 6.
/// </summary>
public class SDKIndex
{
    public const int MisterGunIndex = 1;
    public const int SplashyBouncingIndex = 2;
    public const int SnakeIndex = 3;
    public const int BlockPuzzleIndex = 4;
    public const int KnifeHitIndex = 5;
    public const int NumberIndex = 6;
}
