/// <summary>
/// The names are data: they build preference keys and are sent in reports and events.
/// </summary>
public class EnumClass
{
    public enum AdType
    {
        REWARD_VIDEO,
        INTERSTITIAL,
        FULL_SCREEN_VIDEO,
        NATIVE
    }

    public enum AdPlatfrom
    {
        topon,
        csj,
        gdt,
        kwad
    }
}
