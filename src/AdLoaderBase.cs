/// <summary>
/// Base of the ad loaders; the tier config comes from EcpmGroupBase.
/// </summary>
public class AdLoaderBase : EcpmGroupBase
{
    protected bool loadSuccess;

    public void setLoadSuccess(bool success)
    {
        loadSuccess = success;
    }
}
