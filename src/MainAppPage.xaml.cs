/*
 * Lets the user open the market only when online: the button swaps the app's root page for a menu
 * page with the home page in its detail area, and otherwise shows an alert.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ShoppersApp.Model;
namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainAppPage : ContentPage
    {
        public MainAppPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does
            // nothing here.
            return true;
        }
        private void btnexploremarket_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                var t = Task.Delay(60);
               
                // Replacing MainPage drops this page from the app; wrapping HomePage in a
                // NavigationPage gives the detail area a navigation stack.
                Application.Current.MainPage = new MenuPage()
                {
                    Detail = new NavigationPage(new HomePage()),

                };
               
              

            }
            else
            {
                Application.Current.MainPage.DisplayAlert("Alert", "No internet. Please check connection", "Ok");
            }
        
    }
}
}
