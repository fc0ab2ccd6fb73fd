/*
 * Starts the app by filling shared values in Globalvalues and the Properties store, then choosing
 * the first page by whether a stored key exists.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ShoppersApp.Model;

namespace ShoppersApp
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            Globalvalues.Customerid = "CUSTOMER_ID";
            Globalvalues.Customerpassword = "CUSTOMER_PASSWORD";
            // Set to 1 on every launch, replacing any saved value.
            Application.Current.Properties["gridrowindex"] = 1;
            Globalvalues.url = "http://webservice.example/ShoppersAppWebserviceVer2.0/webservice.asmx/";
            // If the key is present, the main page opens directly; otherwise the login page is
            // shown.
            if (Current.Properties.ContainsKey("savedPropA"))
            {
                MainPage = new Contents.MainAppPage();
            }
            else
            {
                MainPage = new Contents.Loginpage();
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            Task.Delay(10).Wait();
           
        }
    }
}
