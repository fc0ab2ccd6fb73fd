/*
 * Shows the customer's market specials: the constructor starts a form-encoded POST carrying the
 * stored customer ID and password, and the JSON reply is deserialized and bound to the list view,
 * or a message label is shown when the list is empty. The back button replaces the whole main page
 * with a menu page, and tapping an item opens its details page.
 */
using ShoppersApp.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketSpecials : ContentPage
    {
        MarketSpecailList objspecialslist = new MarketSpecailList();
        /// <summary>
        /// These field initializers copy the global values once, when the page is constructed, so
        /// later changes to Globalvalues are not seen by this instance.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        public MarketSpecials()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            // The call is async void and not awaited, so the constructor returns before data
            // arrives; failures are handled inside the method.
            GetMarketSpecails();
        }
        protected override bool OnBackButtonPressed()
        {
            // Replacing MainPage discards the current navigation stack, and returning true marks
            // the back press as handled.
            Application.Current.MainPage = new MenuPage
            {
                Detail = new NavigationPage(new HomePage()),
            };
            return true;
        }
        public async void GetMarketSpecails()
        {
            try
            {
                // When offline, no request is made and no message is shown; only the loader is
                // hidden.
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var postData = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                new KeyValuePair<string, string>("StrCustomerPwd",txtpassword),
            });
                    // The endpoint name is appended directly, so the base URL must already end
                    // with a separator.
                    string url = txturl + "GetmarketSpecails";
                    var response = await client.PostAsync(url, postData);
                    if (response.IsSuccessStatusCode)
                    {

                        String content = await response.Content.ReadAsStringAsync();
                        // "Invalid Entry" is treated as a server sentinel, not JSON.
                        if (content != "" && content != "Invalid Entry")
                        {
                            objspecialslist = JsonConvert.DeserializeObject<MarketSpecailList>(content);
                        }

                        // If the body was empty or "Invalid Entry", objspecialslist keeps the list
                        // created at field setup, so this check depends on that initial value
                        // having a non-null Table.
                        if (objspecialslist.Table.Count != 0)
                        {
                            LVMarketSpecails.ItemsSource = objspecialslist.Table;
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                LVMarketSpecails.SeparatorColor = Color.FromHex("#770754");
                            }
                        }
                        else
                        {
                            lblmessage.IsVisible = true;
                        }
                    }
                    else
                    {
                        // Reached for any non-success HTTP status.
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including a JSON deserialization failure, is reported as a
                // network problem.
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }

        private void LVMarketSpecails_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The as cast yields null for an item of another type, and null is then passed to the
            // details page.
            ClsMarketSpecials obj = e.Item as ClsMarketSpecials;
            Navigation.PushAsync(new MarketSpecislsDetails(obj));

            ((ListView)sender).SelectedItem = null;
        }
    }
}
