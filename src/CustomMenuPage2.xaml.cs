/*
 * Shows a list page whose title and rows come from the same server, each fetched by a separate
 * form POST carrying the customer ID and password read from Model.Globalvalues. The constructor
 * starts GetTitle and GetContents without awaiting them, so the two requests overlap and either
 * may finish first. Each method catches its own exceptions and reports them with an alert. A reply
 * body that is empty or "Invalid Entry" leaves the field's initial object in place. Tapping a row
 * opens a detail page for that item, and the back button replaces the whole main page with the
 * menu shell on the home page.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMenuPage2 : ContentPage
    {
        string pagetitle;
        /// <summary>
        /// Credentials and base URL are copied once, when the page is constructed, so later changes
        /// to these globals don't reach this page.
        /// </summary>
        string txtcustomerid = Model.Globalvalues.Customerid;
        string txtpassword = Model.Globalvalues.Customerpassword;
        string txturl = Model.Globalvalues.url;
        /// <summary>
        /// Both lists start as fresh objects so the Table checks below still have an object to read
        /// when no reply is deserialized.
        /// </summary>
        Model.clsmenurlslist objmenuurls = new Model.clsmenurlslist();
        Model.clscustommenu2list objcustommenulist = new Model.clscustommenu2list();
        public CustomMenuPage2()
        {
            InitializeComponent();
            // The empty string hides the back-button text on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            // Both methods are async void, so the constructor resumes at each one's first await
            // and the two requests run side by side.
            GetTitle();
            GetContents();
        }
        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            // Rebuilds the root page instead of popping, so the menu opens on HomePage whatever
            // navigation stack led here; returning true marks the press as handled.
            Application.Current.MainPage = new ShoppersApp.Contents.MenuPage { Detail = new NavigationPage(new HomePage()) };
            base.OnBackButtonPressed();
            return true;
        }
        public async void GetTitle()
        {
            try
            {
                // When offline, nothing is sent and the title is left unchanged.
                if (Model.NetworkCheck.IsInternet() == true)
                {
                    var client = new HttpClient();
                    var requestContent = new FormUrlEncodedContent(new[]
                {
                     new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                     new KeyValuePair<string, string>("StrCustomerPwd",  txtpassword)
                 });
                    var querystring = txturl + "ShopperappSettings";

                    var response = await client.PostAsync(querystring, requestContent);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        if (content != "" && content != "Invalid Entry")
                        {
                            objmenuurls = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.clsmenurlslist>(content);
                        }

                        // With no row, as after an empty or "Invalid Entry" reply, an empty one
                        // stands in and the title is kept.
                        Model.ClsMenuUrls settings = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new Model.ClsMenuUrls();
                        // Only a non-empty caption replaces the title, and it is also copied to
                        // the shared Model.Globalvalues.
                        if (settings.customMenuCaption2 != "" && settings.customMenuCaption2 != null)
                        {
                            pagetitle = settings.customMenuCaption2;
                            this.Title = pagetitle;
                            Model.Globalvalues.titleofcustomMenu2 = pagetitle;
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
        public async void GetContents()
        {
            try
            {
                // When offline, no request is made and only the finally block runs, stopping the
                // loader.
                if (Model.NetworkCheck.IsInternet() == true)
                { 
                    var client = new HttpClient();
                    var requestContent = new FormUrlEncodedContent(new[]
                     {
                     new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                     new KeyValuePair<string, string>("StrCustomerPwd",  txtpassword)
                 });
                    var querystring = txturl + "GetcustomMenu2";

                    var response = await client.PostAsync(querystring, requestContent);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        if (content != "" && content != "Invalid Entry")
                        {
                            objcustommenulist = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.clscustommenu2list>(content);
                        }
                        // An empty table, whether from the server or left over from a rejected
                        // reply, shows lblmessage instead of the list.
                        if (objcustommenulist.Table.Count != 0)
                        {
                            lvcustomMenu.ItemsSource = objcustommenulist.Table;
                            lvcustomMenu.SeparatorColor = Color.FromHex("#770754");
                            ProgressLoader.IsRunning = false;
                        }
                        else
                        {
                            lblmessage.IsVisible = true;
                            ProgressLoader.IsRunning = false;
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
            finally
            {
                // The loader stops after a failed status, offline or an exception too.
                ProgressLoader.IsRunning = false;
            }
        }

        private void lvcustomMenu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // as yields null for an item that isn't a Model.ClsCustomMenu2, and that null is
            // passed on unchanged.
            var selecteditem = e.Item as Model.ClsCustomMenu2;
            // Clearing SelectedItem afterwards removes the highlight so the same row can be tapped
            // again.
            Navigation.PushAsync(new CustomDetailPage2(selecteditem));
           ((ListView)sender).SelectedItem = null;
        }
    }
}
