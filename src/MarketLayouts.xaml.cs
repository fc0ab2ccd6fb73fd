/*
 * Loads a market layout list and a layout image for the current customer, starting both requests
 * from the constructor without awaiting them, so they run side by side and either may finish
 * first. Each request posts the stored customer id and password as form fields to the base url
 * plus an endpoint name, deserializes the JSON reply into a model list and updates the page's
 * controls. Tapping a list row opens that layout's link, and the back button rebuilds the home
 * menu.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ShoppersApp.Model;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketLayouts : ContentPage
    {
        Model.layoutlist objlayoutlist = new Model.layoutlist();
        Model.clsmenurlslist objmenuurls = new Model.clsmenurlslist();
        /// <summary>
        /// These values are copied from Globalvalues when the page is constructed, so later
        /// reassignments of those globals do not reach this page.
        /// </summary>
        string txtcustomerid = Model.Globalvalues.Customerid;
        string txtpassword = Model.Globalvalues.Customerpassword;
        string txturl = Model.Globalvalues.url;
        string strlayoutimagelink = "";
        public MarketLayouts()
        {
            InitializeComponent();
            GetLayouts();
            GetMenuurls();
        }
        protected override bool OnBackButtonPressed()
        {
            // The back press replaces the whole main page with a fresh menu around the home page,
            // and returning true marks the press as handled.
            Application.Current.MainPage = new MenuPage { Detail = new NavigationPage(new HomePage()) };
            return true;
        }
        public async void GetLayouts()
        {
            try
            {
                // When there is no connection, nothing is shown and no alert appears, but the
                // finally block still hides the loader.
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var pairs = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd",txtpassword)
                    };
                    var content = new FormUrlEncodedContent(pairs);
                    // The endpoint name is appended directly, so txturl needs its trailing
                    // separator.
                    string uri = txturl + "GetMarketLayouts";
                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    if (response.IsSuccessStatusCode)
                    {
                        string data = await response.Content.ReadAsStringAsync();

                        // An empty body or the literal reply "Invalid Entry" skips
                        // deserialization, leaving objlayoutlist as it was, so the count check
                        // below reads the earlier object.
                        if (data != "" && data != "Invalid Entry")
                        {
                            objlayoutlist = JsonConvert.DeserializeObject<Model.layoutlist>(data);
                        }
                        // A non-empty table shows the list, its heading and the layout image. An
                        // empty table shows only the message label.
                        if (objlayoutlist.Table.Count != 0)
                        {
                            lvmarketlayouts.ItemsSource = objlayoutlist.Table;
                            lbllayouts.IsVisible = true;
                            Marketlayout.IsVisible = true;
                            lvmarketlayouts.SeparatorColor = Color.Transparent;
                        }
                        else
                        {
                            lblmessage.IsVisible = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the request or the deserialization lands here with the same
                // alert.
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }
        /// <summary>
        /// This method has no finally block, so the loader's visibility depends only on GetLayouts.
        /// </summary>
        public async void GetMenuurls()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var pairs = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd",txtpassword)
                    };
                    var content = new FormUrlEncodedContent(pairs);
                    string url = txturl + "ShopperappSettings";
                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (response.IsSuccessStatusCode)
                    {
                        string data = await response.Content.ReadAsStringAsync();

                        if (data != "" && data != "Invalid Entry")
                        {
                            objmenuurls = JsonConvert.DeserializeObject<Model.clsmenurlslist>(data);
                        }
                        // Only the first settings row is read; with an empty Table the image stays
                        // empty.
                        ClsMenuUrls urls = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();
                        strlayoutimagelink = urls.layoutimage;
                        // Assigning a string relies on the implicit conversion from string to
                        // ImageSource.
                        Marketlayout.Source = strlayoutimagelink;
                    }
                    else
                    {
                        await DisplayAlert("Alert", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "No network available", "OK");
            }
        }

        void lvmarketlayouts_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast to ClsLayouts and its Layouturl must parse as an absolute
            // Uri before the platform opens it. Clearing the selection afterwards keeps the row
            // from staying highlighted.
            Device.OpenUri(new Uri((e.Item as ClsLayouts).Layouturl));
            ((ListView)(sender)).SelectedItem = null;
        }
    }
}
