/*
 * Loads the customer's events from a web service and lists them, or shows a message when none come
 * back. The constructor starts GetEvents, which posts the stored customer credentials, fills the
 * list from the JSON reply and hides the loader when it ends. Tapping a row opens that event's
 * detail page, and the back button returns to the home page inside the menu.
 */
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ContentPage
    {
        /// <summary>
        /// Starts as an empty list and is replaced only when the reply holds data; the count check
        /// below reads whichever object it is.
        /// </summary>
        EventList objeventlist = new EventList();
        /// <summary>
        /// Values are copied from Globalvalues once, when the page is created.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;

        public EventsPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Runs without being awaited, so the constructor returns while the request is pending
            // and the loader stays up until it ends.
            GetEvents();
        }
      
        protected override bool OnBackButtonPressed()
        {
            // Replaces the whole main page rather than popping the stack; returning true stops the
            // default back action.
            App.Current.MainPage = new MenuPage { Detail = new NavigationPage(new HomePage()) };
            return true;
        }

        public async void GetEvents()
        {
            try
            {
                // When offline, nothing is requested and only the finally block runs.
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();
                    var postData = new FormUrlEncodedContent(new[]
                        {
                           new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                           new KeyValuePair<string, string>("StrCustomerPwd", txtpassword)
                        });
                    var posturl = txturl + "GetEvents";
                    var response = await client.PostAsync(posturl, postData);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        // An empty reply or the text "Invalid Entry" leaves objeventlist as it
                        // was.
                        if (content != "" && content != "Invalid Entry")
                        {
                            objeventlist = Newtonsoft.Json.JsonConvert.DeserializeObject<EventList>(content);
                        }
                        if (objeventlist.Table.Count != 0)
                        {
                            ListviewEvents.ItemsSource = objeventlist.Table;
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                ListviewEvents.SeparatorColor = Color.FromHex("#770754");
                            }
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
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }

        private void ListviewEvents_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ClsEvents clsEvent = e.Item as ClsEvents;
            Navigation.PushAsync(new Eventdetails(clsEvent));
            ((ListView)sender).SelectedItem = null;
        }
    }
}
