// Stand-in for the device's connectivity plug-in (Plugin.Connectivity), which no registry serves here.
// It answers what the app asks of it: whether the device is connected. Connected unless a test sets it.
namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected { get; set; } = true;
    }
}
