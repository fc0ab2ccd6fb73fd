/*
 * Drives the shop's home screen. On construction it posts the stored customer credentials to two
 * server endpoints: one returns carousel images, and the other returns settings that set the tile
 * images and the grid rows. The image list feeds a carousel that a five-second timer advances and
 * wraps. The appearing and disappearing overrides stop and restart that timer through the
 * shouldRun flag and a generation counter. Tapping a tile or focusing the search bar swaps the
 * application's root page for a MenuPage whose detail shows the chosen section, and the back
 * button opens MainAppPage modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ShoppersApp.Model;
using Xamarin.Forms;

namespace ShoppersApp.Contents
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// One guard flag per tile, in the order vendor, offers, events, market specials and custom
        /// menu, so a tap on one tile never consults another tile's flag.
        /// </summary>
        bool _userTapped1 = false;
        bool _userTapped2 = false;
        bool _userTapped3 = false;
        bool _userTapped4 = false;
        bool _userTapped5 = false;
       
        /// <summary>
        /// Both lists start as fresh instances and are replaced only when the server returns usable
        /// JSON, so a rejected or empty reply leaves the initial objects in place.
        /// </summary>
        clsimageslist objimagelist = new clsimageslist();
        clsmenurlslist objmenuurls = new clsmenurlslist();
        // calling clas files
        string txtcustomerid = Globalvalues.Customerid;
        /// <summary>
        /// These values, with the customer ID above, are read from Globalvalues once by the field
        /// initializers when the page is built, so later changes there are not seen by this
        /// instance.
        /// </summary>
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;

        /// <summary>
        /// Index of the carousel slide shown; it is not reset when the timer restarts, so the
        /// slides resume where they stopped.
        /// </summary>
        int SlidePosition;
        /// <summary>
        /// Generation counter for RefreshLocalData: each timer remembers the value it started with
        /// and stops once a newer call has bumped it.
        /// </summary>
        int timerRun;
        /// <summary>
        /// Cleared by OnDisappearing to end the running timer and set again by OnAppearing.
        /// </summary>
        private bool shouldRun = true;

       
        public HomePage ()
		{
			InitializeComponent ();
           
            // Both loaders are async void, so the constructor returns before either request
            // finishes, and their replies may arrive in either order.
            GetImages();
            GetMenuurls();
        }

       
        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            // Returning true marks the press as handled, so the platform does not pop this page
            // itself; the result of the base call is ignored.
            Navigation.PushModalAsync(new MainAppPage());
            base.OnBackButtonPressed();
          
            return true;
           
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Delay(100);
            // Coming back after OnDisappearing starts the slide timer again, once the images are
            // bound.
            if (!shouldRun)
            {
                shouldRun = true;
                if (CVCarouselView.ItemsSource != null)
                    RefreshLocalData();
            }
        }
        
        #region   GETIMAGES
        public async void GetImages()
        {
            try
            {
                // With no connection the method returns silently: no alert, no binding, no timer.
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var valuePairs = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
                      
                    });
                    string JSONurl = txturl + "Getmarketimage";
                    var response = await client.PostAsync(JSONurl, valuePairs);
                    if (response.IsSuccessStatusCode)
                    {
                        string data = await response.Content.ReadAsStringAsync();

                        // An empty body or the literal reply Invalid Entry skips deserialization,
                        // but the carousel is still bound below to whatever list objimagelist
                        // holds.
                        if (data != "" && data != "Invalid Entry")
                        {
                            objimagelist = JsonConvert.DeserializeObject<clsimageslist>(data);
                        }

                         CVCarouselView.ItemsSource = objimagelist.Table;
                        // The timer starts only after ItemsSource is set, so its first tick has
                        // items to move through.
                        RefreshLocalData();



                    }
                    else
                    {
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }


                }
            }
            catch (Exception ex)
            {

                // Any exception from the request, the read or the JSON parse lands here and is
                // reported as a network problem.
                await DisplayAlert("Alert", "No network is available", "OK");
            }

        }
        #endregion


        #region   GetMenuurls
        public async void GetMenuurls()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var valuePairs = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),

                    });
                    // Same credential post as GetImages, sent to the settings endpoint instead.
                    string JSONurl = txturl + "ShopperappSettings";
                    var response = await client.PostAsync(JSONurl, valuePairs);
                    if (response.IsSuccessStatusCode)
                    {
                        string data = await response.Content.ReadAsStringAsync();
                       
                        if (data != "" && data != "Invalid Entry")
                        {
                            objmenuurls = JsonConvert.DeserializeObject<clsmenurlslist>(data);
                        }
                        // Only the first settings row is used; with none, an empty row hides the
                        // custom tile.
                        ClsMenuUrls obj = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();

                        // The four fixed tiles take their image sources from the chosen settings
                        // row.
                        btnvendor.Source = obj.locatevendorimage; 
                        btnoffers.Source = obj.offersimage;
                        btnevents.Source = obj.eventsimage;
                        btnmarketspecials.Source = obj.marketspecailsimage;

                        // Both branches append seven rows to myhomegrid: an Auto row, a 0.4 star
                        // row and 0.15 star rows. With a caption, the seventh row is also 0.15
                        // star, so the star total is 1.15 and the 0.4 row gets about 35 percent of
                        // the star space. Without a caption, the seventh row is Auto, the star
                        // total is 1.0, and the 0.4 row gets 40 percent while each 0.15 row gets
                        // 15 percent.
                        if(obj.customMenuCaption != "" && obj.customMenuCaption != null)
                        {
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.4, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            btncustomMenu.IsVisible = true;
                            btncustomMenu.Source = obj.customMenuimage;
                        }
                        else
                        {
                            // The custom tile is hidden through its bindable property, so it adds
                            // no size to the layout.
                            btncustomMenu.SetValue(VisualElement.IsVisibleProperty, false);
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.4, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) });
                            myhomegrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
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

                await DisplayAlert("Alert", "No network available", "OK");
            }

        }
        #endregion

        #region   RefreshLocalData

        public void RefreshLocalData()
        {
            // Each call starts a timer, which fires every five seconds on the UI thread. A timer
            // started before the last call stops at its next tick.
            int run = ++timerRun;
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // Worked case: the first call captures run 1. A restart from OnAppearing makes
                // timerRun 2, so the old timer's next tick sees 1 != 2 and returns false, leaving
                // one timer moving the slides.
                if (run != timerRun)
                    return false;
                SlidePosition++;
                // The position wraps to the first slide: with three images it goes 1, 2, 0, 1 and
                // so on.
                if (SlidePosition == objimagelist.Table.Count)
                {
                    SlidePosition = 0;
                }
                CVCarouselView.Position = SlidePosition;
                // After OnDisappearing clears the flag, the next tick still moves the slide once,
                // and then returning false ends the timer.
                return shouldRun;

            });
        }
        protected override void OnDisappearing()
        {
            if (shouldRun)
            {
                shouldRun = false;
            }
            base.OnDisappearing();
        }
        #endregion

        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            Task.Delay(100);
            // Focusing the search bar replaces the application's root page with the vendor
            // categories view, the same destination as the vendor tile, so this page is discarded.
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new VendorCategories()) };
        }


        #region   Image Buttons Tapped Events
        private void tapvendor_Tapped(object sender, EventArgs e)
        {
            Task.Delay(60);
            // A tap while this flag is set returns without navigating; the flag is set before the
            // root-page swap and cleared right after it in the same call.
            if (_userTapped1)
                return;
            _userTapped1 = true;
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new VendorCategories()) };
            _userTapped1 = false;
        }

        private void tapoffers_Tapped(object sender, EventArgs e)
        {
            Task.Delay(60);
            if (_userTapped2)
                return;
            _userTapped2 = true;
            // Same pattern as the vendor tile, with its own flag, showing OffersPage inside a new
            // MenuPage.
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new OffersPage()) };
            _userTapped2 = false;
        }

        private void tapevents_Tapped(object sender, EventArgs e)
        {
            Task.Delay(60);
            if (_userTapped3)
                return;
            _userTapped3 = true;
            // Same pattern again, showing EventsPage.
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new EventsPage()) };
            _userTapped3 = false;
        }

        private void tapmarketspecials_Tapped(object sender, EventArgs e)
        {
            Task.Delay(60);
            if (_userTapped4)
                return;
            _userTapped4 = true;
            // Same pattern again, showing MarketSpecials.
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new MarketSpecials()) };
            _userTapped4 = false;
        }

        private void tapcustomMenu_Tapped(object sender, EventArgs e)
        {
            Task.Delay(60);
            if (_userTapped5)
                return;
            _userTapped5 = true;
            // This tile is made visible only when the settings row supplies a caption; its handler
            // follows the same pattern and shows CustomMenuPage.
            Application.Current.MainPage = new MenuPage() { Detail = new NavigationPage(new CustomMenuPage()) };
            _userTapped5 = false;
        }



        #endregion
    }
}
