// Stand-in for the ad service manager (no ad network here): created on first use; ads stay
// enabled, as for a user who has paid nothing.
public class ManagerGoogle
{
    private static ManagerGoogle instance;

    public static ManagerGoogle Instance => instance ??= new ManagerGoogle();

    public bool IsAdmobEnabled()
    {
        return true;
    }
}
