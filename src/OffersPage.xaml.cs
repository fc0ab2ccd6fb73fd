/*
 * Shows a list of offers and a banner image, both fetched by POSTing the stored customer ID and
 * password as form fields to two endpoints under the global base URL. The constructor starts both
 * requests without waiting for either. Each request fills its own field and sets properties on the
 * page's controls. When offline, neither request is sent, and only the loader is hidden. Tapping
 * an offer opens its details page, and the back button replaces the app's main page with a menu
 * showing the home page.
 */
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OffersPage : ContentPage
	{
        /// <summary>
        /// Replaced only when a usable reply is deserialized; otherwise this fresh instance is what
        /// GetOffers inspects.
        /// </summary>
        clsofferslist objofferslist = new clsofferslist();
        clsmenurlslist objmenuurls = new clsmenurlslist();
        string strofferimagelink = "";
        /// <summary>
        /// Read from Globalvalues once, when the page is built, so later changes to those globals
        /// do not reach this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        public OffersPage ()
		{
			InitializeComponent ();
            NavigationPage.SetBackButtonTitle(this,"");
            // Both methods are async void and not awaited, so the constructor returns at once and
            // the two requests may finish in either order.
            GetOffers();
            GetMenuurls();
        }
        /// <summary>
        /// Rebuilds the main page as a new MenuPage with the home page as detail. The base call's
        /// result is ignored, and returning true marks the press as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            Application.Current.MainPage = new MenuPage
            {
                Detail = new NavigationPage(new HomePage())
            };
            base.OnBackButtonPressed();
            return true;
        }
        public async void GetOffers()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();
                    var requestContent = new FormUrlEncodedContent(new[]
                    {
                    new KeyValuePair<string,string>("StrCustomerID",txtcustomerid),
                   new KeyValuePair<string,string>("StrCustomerPwd",txtpassword)
                });
                    var URI = txturl + "Getoffers";
                    HttpResponseMessage responseMessage = await client.PostAsync(URI, requestContent);
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var contents = await responseMessage.Content.ReadAsStringAsync();
                        // An empty body or the literal "Invalid Entry" counts as no data and
                        // leaves the current list object in place.
                        if (contents != "" && contents != "Invalid Entry")
                        {
                            objofferslist = Newtonsoft.Json.JsonConvert.DeserializeObject<clsofferslist>(contents);
                        }
                        // With no offers, the banner is hidden and a message label is shown in
                        // place of the list.
                        if (objofferslist.Table.Count != 0)
                        {
                            lvOffers.ItemsSource = objofferslist.Table;
                            lvOffers.SeparatorColor = Color.FromHex("#770754");
                        }
                        else
                        {
                            offersImage.IsVisible = false;
                            lblmessage.IsVisible = true;
                        }
                    }
                    else
                    {
                        // A non-success status produces the same no-network alert as an exception.
                        await this.DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception)
            {
                await this.DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }
        /// <summary>
        /// Reads app settings only to get the banner image URL; unlike GetOffers, it never changes
        /// the loader's visibility.
        /// </summary>
        public async void GetMenuurls()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();
                    var requestContent = new FormUrlEncodedContent(new[]
                    {
                     new KeyValuePair<string,string>("StrCustomerID",txtcustomerid),
                   new KeyValuePair<string,string>("StrCustomerPwd",txtpassword)
                });
                    var URI = txturl + "ShopperappSettings";
                    HttpResponseMessage responseMessage = await client.PostAsync(URI, requestContent);
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var contents = await responseMessage.Content.ReadAsStringAsync();
                        // Same guard as in GetOffers: a rejected or empty reply keeps the previous
                        // settings object.
                        if (contents != "" && contents != "Invalid Entry")
                        {
                            objmenuurls = Newtonsoft.Json.JsonConvert.DeserializeObject<clsmenurlslist>(contents);
                        }
                        // Only the first settings row is read, and its Marketofferimage becomes
                        // the banner source; with no row the banner stays empty.
                        ClsMenuUrls obj = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();
                        strofferimagelink = obj.Marketofferimage;
                        offersImage.Source = strofferimagelink;
                    }
                    else
                    {
                        await this.DisplayAlert("Alert", "No network is available.", "Ok");
                        return;
                    }
                }
            }
            catch (Exception)
            {
                await this.DisplayAlert("Alert", "No network available", "OK");
            }
        }
        /// <summary>
        /// Opens the tapped offer's detail page, then clears the selection so the row is not left
        /// highlighted and the same offer can be tapped again.
        /// </summary>
        void lvOffers_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ClsOffers objclsoffers = e.Item as ClsOffers;
            Navigation.PushAsync(new OfferDetailsPage(objclsoffers));
            ((ListView)sender).SelectedItem = null;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           
        }
    }
}
