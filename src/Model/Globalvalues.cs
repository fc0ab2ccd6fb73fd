using Plugin.Connectivity;

namespace ShoppersApp.Model
{
    /// <summary>
    /// The customer's credentials and the web service's address, set once by App and copied by
    /// every page when it is built.
    /// </summary>
    public static class Globalvalues
    {
        public static string Customerid;
        public static string Customerpassword;
        public static string url;
        public static string titleofcustomMenu;
        public static string titleofcustomMenu2;
    }

    public static class NetworkCheck
    {
        public static bool IsInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }

    public class Clslogin
    {
        public string key { get; set; }
    }

    public class Clsmenu
    {
        public string title { get; set; }
        public string Icon { get; set; }
        public System.Type TargetType { get; set; }
    }

    public class clsmediaurls
    {
    }
}
