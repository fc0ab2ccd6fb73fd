/*
 * Loads shop settings by posting the stored customer ID and password to the server's settings
 * endpoint, but only when a connection is available. The two download labels are shown only when
 * the settings carry a non-empty value for them, and the market description is copied into a
 * label. The two link fields are filled by that load and read by the two click handlers. A tap
 * before the load finishes, or when a value was empty, shows an alert instead of opening a URI.
 * Back navigation replaces the app's main page with a menu over the home page.
 */
using Newtonsoft.Json;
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
    public partial class BecomeVendorPage : ContentPage
    {
        /// <summary>
        /// Set only when the server returns a non-empty vendor application value; stays null
        /// otherwise.
        /// </summary>
        string strapplicationlink;
        string strmarketruleslink;
        clsmenurlslist objmenuurls = new clsmenurlslist();
        /// <summary>
        /// These three values are copied when the page is constructed, so later changes to
        /// Globalvalues do not reach this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;

        public BecomeVendorPage()
        {
            InitializeComponent();
            // Getvalues is async void and is not awaited, so the page appears before the settings
            // arrive.
            Getvalues();
        }
        public async void Getvalues()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient objhttpclient = new HttpClient();
                    var requestcontent = new FormUrlEncodedContent(new[]
                                                        {
                                                            new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                                                            new KeyValuePair<string, string>("StrCustomerPwd",txtpassword)
                                                        });
                    var url = txturl + "ShopperappSettings";
                    var objhttpresult = await objhttpclient.PostAsync(url, requestcontent);
                    if (objhttpresult.IsSuccessStatusCode)
                    {
                        var Strjsonresult = await objhttpresult.Content.ReadAsStringAsync();
                        // For an empty body or "Invalid Entry", objmenuurls keeps its initial
                        // instance and the code below still reads from it.
                        if (Strjsonresult != "" && Strjsonresult != "Invalid Entry")
                        {
                            objmenuurls = JsonConvert.DeserializeObject<clsmenurlslist>(Strjsonresult);
                        }
                        // Only the first settings row is used.
                        ClsMenuUrls settings = objmenuurls.Table[0];
                        if (settings.vendorapplication != "" && settings.vendorapplication != null)
                        {
                            // The shared downloads heading is shown if either link exists, while
                            // each link label appears only for its own value.
                            lbldownloads.IsVisible = true;
                            lblvendorapp.IsVisible = true;
                            strapplicationlink = settings.vendorapplication;
                        }
                        if (settings.Marketrules != "" && settings.Marketrules != null)
                        {
                            lbldownloads.IsVisible = true;
                            lblrules.IsVisible = true;
                            strmarketruleslink = settings.Marketrules;
                        }
                        lblmarket1.Text = settings.aboutmarket;
                    }
                    else
                    {
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the request, parsing or row access ends here with a single
                // alert.
                await DisplayAlert("Alert", "No network available", "OK");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            Application.Current.MainPage = new MenuPage
            {

                Detail = new NavigationPage(new HomePage())
            };
            base.OnBackButtonPressed();
            // Returning true marks the press as handled after the main page has been swapped.
            return true;
        }
        private async void lblvendorapp_Clicked(object sender, EventArgs e)
        {
            // A null or empty value means there was no link in the settings or loading has not
            // finished.
            if (strapplicationlink != "" && strapplicationlink != null)
            {
                Device.OpenUri(new Uri(strapplicationlink));
            }
            else
            {
                await DisplayAlert("Alert", "Something Went Wrong", "OK");
            }
        }

        private async void lblrules_Clicked(object sender, EventArgs e)
        {
            if (strmarketruleslink != "" && strmarketruleslink != null)
            {
                Device.OpenUri(new Uri(strmarketruleslink));
            }
            else
            {
                await DisplayAlert("Alert", "Something Went Wrong", "OK");
            }
        }
    }
}
