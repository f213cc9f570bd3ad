/// <summary>
/// An ad placement that reports whether it is ready to show and which platform it belongs to.
/// </summary>
public interface IPlatfromFeed
{
    bool AdvPlaIsRead();

    EnumClass.AdPlatfrom GetAdPlatfrom();
}
