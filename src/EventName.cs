// Names of the global events.
public static class EventName
{
    public const string PLAYERDATACHANGE = "PLAYERDATACHANGE";
    public const string SDKPAYHANDLE = "SDKPAYHANDLE";
}
