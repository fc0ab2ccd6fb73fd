/*
 * Loads social media links for the signed-in customer and shows a button for each one that is
 * available. The constructor starts GetMenuurls, which posts the stored customer id and password
 * to the "ShopperappSettings" endpoint and parses the JSON reply. From the first row it sets the
 * Facebook, Twitter and Instagram fields, makes the matching buttons visible and sets the image
 * source. The click handlers later read those fields and open the link on the device. Pressing
 * back replaces the main page with a menu page that shows the home page.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using ShoppersApp.Model;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SocialMediaPage : ContentPage
    {
        /// <summary>
        /// These are read from Globalvalues once, when the page is built, so later changes to the
        /// globals do not reach this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        clsmediaurls objmedia = new clsmediaurls();
        clsmenurlslist objmenuurls = new clsmenurlslist();

        string facebook;
        string twitter;
        string instagram;
        string strsocailmediaimagelink = "";

        public SocialMediaPage()
        {
            InitializeComponent();

            // GetMenuurls is async void and is not awaited, so the constructor returns before the
            // reply arrives and the buttons appear later. Its errors are caught inside it.
            GetMenuurls();
        }

        public async void GetMenuurls()
        {
            try
            {
                // With no connection nothing happens: there is no request and no alert.
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
                    {
                    new  System.Collections.Generic.KeyValuePair<string, string>("StrCustomerID",txtcustomerid),
                    new System.Collections.Generic.KeyValuePair<string, string>("StrCustomerPwd",txtpassword) });
                    // The endpoint name is joined to the base url by plain concatenation, so any
                    // separator must already be part of Globalvalues.url.
                    string url = txturl + "ShopperappSettings";

                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (response.IsSuccessStatusCode)
                    {
                        string result = await response.Content.ReadAsStringAsync();
                        // An empty body or the text "Invalid Entry" is not parsed, and the list
                        // created with the field is used instead; with no row an empty one keeps
                        // the buttons hidden.
                        if (result != "" && result != "Invalid Entry")
                        {
                            objmenuurls = JsonConvert.DeserializeObject<clsmenurlslist>(result);
                        }
                        // Only the first row is used. An empty table gives a new ClsMenuUrls, and
                        // the checks below run against its default values.
                        ClsMenuUrls mobj = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();
                        // A button is only ever made visible here, and only when its URL is
                        // neither null nor empty.
                        if (mobj.Facebook != "" && mobj.Facebook != null)
                        {
                            btnfacebook.IsVisible = true;
                            facebook = mobj.Facebook;
                        }
                        if (mobj.Twitter != "" && mobj.Twitter != null)
                        {
                            btntwitter.IsVisible = true;
                            twitter = mobj.Twitter;
                        }
                        if (mobj.Instagram != "" && mobj.Instagram != null)
                        {
                            btninstagram.IsVisible = true;
                            instagram = mobj.Instagram;
                        }
                        strsocailmediaimagelink = mobj.socialMedia;
                        socailmedia.Source = strsocailmediaimagelink;
                    }
                    else
                    {
                        // Any non-success status code shows this alert.
                        await DisplayAlert("Alert", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures in the request, the JSON parsing or the UI updates all end here with
                // the same alert.
                await DisplayAlert("Alert", "No network available", "OK");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            // Setting MainPage discards the current navigation stack. Returning true marks the
            // back press as handled.
            Application.Current.MainPage = new MenuPage { Detail = new NavigationPage(new HomePage()) };
            base.OnBackButtonPressed();
            return true;
        }

        private async void btnfacebook_Clicked(object sender, EventArgs e)
        {
            if (facebook != "" && facebook != null)
            {
                // The stored text must be an absolute URI, since the System.Uri constructor throws
                // for malformed or relative strings.
                Device.OpenUri(new System.Uri(facebook));
            }
            else
            {
                // Reached when no URL was stored, for example when the button is pressed before
                // loading finished.
                await DisplayAlert("Alert", "Sorry Something Went Wrong", "OK");
            }
        }

        private async void btntwitter_Clicked(object sender, EventArgs e)
        {
            if (twitter != "" && twitter != null)
            {
                Device.OpenUri(new System.Uri(twitter));
            }
            else
            {
                await DisplayAlert("Alert", "Sorry Something Went Wrong", "OK");
            }
        }

        private async void btninstagram_Clicked(object sender, EventArgs e)
        {
            if (instagram != "" && instagram != null)
            {
                Device.OpenUri(new System.Uri(instagram));
            }
            else
            {
                await DisplayAlert("Alert", "Sorry Something Went Wrong", "OK");
            }
        }
    }
}
