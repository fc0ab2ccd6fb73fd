/*
 * A Xamarin.Forms page that posts the customer's ID and password to a web service, shows the
 * returned categories in a list view, filters them as search text changes and opens a vendor
 * details page for a tapped category. The constructor starts the load, and the fetched list is
 * kept in ObjCateList, which both the first binding and the search filter read. The back button
 * replaces the app's main page with a menu page hosting the home page.
 */
using Newtonsoft.Json;
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorCategories : ContentPage
    {
        /// <summary>
        /// Replaced only when the service returns a usable reply; otherwise this first instance
        /// stays the bound source.
        /// </summary>
        categorylist ObjCateList = new categorylist();
        /// <summary>
        /// Credentials and base URL are read from Globalvalues once, when the page is created.
        /// </summary>
        private string txtcustomerid = Globalvalues.Customerid;
        private string txtpassword = Globalvalues.Customerpassword;
        private string txturl = Globalvalues.url;

        public VendorCategories()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Posting to the main thread queue runs the focus call after the constructor has
            // returned.
            Device.BeginInvokeOnMainThread(() => { MainSearchBar.Focus(); });
            // Not awaited, so the page shows while the request is still running, and the list
            // fills when it completes.
            GetCategories();
        }
     
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MainSearchBar.Focus();
        }
        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            // Setting a new main page starts navigation afresh, and returning true marks the back
            // press as handled.
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new HomePage()) };
            base.OnBackButtonPressed();
            return true;
        }
      //  -------------Getting Categories-------------
        public async void GetCategories()
        {
            try
            {
                // When offline nothing is requested or shown, and only the finally block runs.
                if (NetworkCheck.IsInternet())
                {
                    var httpClient = new HttpClient();
                    var content = new FormUrlEncodedContent(new[]
                    {
                             new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                             new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
                    });
                    var uri = txturl + "GetCategories";
                    var response = await httpClient.PostAsync(uri, content);
                    if (response.IsSuccessStatusCode)
                    {
                        var str = await response.Content.ReadAsStringAsync();
                        // An empty body or the literal "Invalid Entry" leaves ObjCateList
                        // unchanged, but the list is still rebound below.
                        if (str != "" && str != "Invalid Entry")
                        {
                            ObjCateList = JsonConvert.DeserializeObject<categorylist>(str);

                        }
                        listviewcategories.ItemsSource = ObjCateList.Table;
                        listviewcategories.SeparatorColor = Color.FromHex("#770754");
                    }
                    else
                    {

                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");

                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }
        public void MainSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            listviewcategories.BeginRefresh();
            // Blank text restores the full list; otherwise the match is case-insensitive, so
            // typing "FRU" keeps "Fruits".
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                listviewcategories.ItemsSource = ObjCateList.Table;
            }

            else
                listviewcategories.ItemsSource = ObjCateList.Table.Where(i => (i.CategoryDescr.ToLower().Contains(e.NewTextValue.ToLower())));

            listviewcategories.EndRefresh();
        }
        public void listviewcategories_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedcategory = e.Item as VendorCate;
            // Clearing the selection afterwards lets the same row be tapped again.
            Navigation.PushAsync(new VendorDeatils(selectedcategory));
            ((ListView)sender).SelectedItem = null;
        }
    }
}
