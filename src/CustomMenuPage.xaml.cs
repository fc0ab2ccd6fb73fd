/*
 * A Xamarin.Forms page that lists the customer's custom menu entries and lets the user open one.
 * On construction it starts two independent async form POSTs, each sending the stored customer ID
 * and password. One fetches settings and uses the first row's custom menu caption as the page
 * title and in Globalvalues.titleofcustomMenu. The other fetches the entries and binds them to the
 * list view, or shows the empty-result label. Tapping an entry pushes a detail page for it, and
 * Back swaps the whole main page for the menu with the home page.
 */
using ShoppersApp.Model;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMenuPage : ContentPage
    {
        string pagetitle;
        /// <summary>
        /// Credentials and base URL are copied from Globalvalues when the page is created, so later
        /// changes to those globals are not seen by this instance.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        clsmenurlslist objmenuurls = new clsmenurlslist();
        clscustommenulist objcustommenulist = new clscustommenulist();
        public CustomMenuPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Both loaders are async void and are not awaited, so the constructor returns at once
            // and the two requests may finish in either order; each catches its own exceptions.
            GetTitle();
            GetContents();
        }
        protected override bool OnBackButtonPressed()
        {
            Task.Delay(100);
            // Replacing Application.Current.MainPage discards the current navigation stack rather
            // than popping one page.
            Application.Current.MainPage = new MenuPage { Detail = new NavigationPage(new HomePage()) };
            base.OnBackButtonPressed();
            // Returning true tells the platform the back press was handled, so it does not apply
            // its own default back navigation.
            return true;
        }
        public async void GetTitle()
        {
            try
            {
                // When offline, nothing is requested and the title stays as it was.
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();
                    var postData = new FormUrlEncodedContent(new[]
                  {
                         new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd", txtpassword)
                    });
                    // The endpoint name is appended directly to the base URL, so txturl must
                    // already end with the path separator.
                    var itemuri = txturl + "ShopperappSettings";
                    var response = await client.PostAsync(itemuri, postData);
                    if (response.IsSuccessStatusCode)
                    {
                        var items = await response.Content.ReadAsStringAsync();
                        // A blank body or the literal "Invalid Entry" leaves objmenuurls as the
                        // empty instance from the field initializer; with no row an empty one
                        // stands in.
                        if (items != "" & items != "Invalid Entry")
                        {
                            objmenuurls = JsonConvert.DeserializeObject<clsmenurlslist>(items);
                        }
                        // Only the first settings row is read: a reply with two rows takes its
                        // caption from Table[0].
                        var settings = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();
                        // A null or empty caption leaves both the page title and the shared global
                        // unchanged.
                        if (settings.customMenuCaption != "" && settings.customMenuCaption != null)
                        {
                            pagetitle = settings.customMenuCaption;
                            this.Title = pagetitle;
                            Globalvalues.titleofcustomMenu = pagetitle;
                        }
                    }
                    else
                    {
                        // A non-success HTTP status is reported with the same no-network wording
                        // as a real connectivity failure.
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse failure, ends here and is shown as a
                // network alert.
                await DisplayAlert("Alert", "No network available", "OK");
            }
        }
        public async void GetContents()
        {
            try
            {
                
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();
                    var postData = new FormUrlEncodedContent(new[]
                  {
                         new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd", txtpassword)
                    });
                    var itemuri = txturl + "GetcustomMenu";
                    var response = await client.PostAsync(itemuri, postData);
                    if (response.IsSuccessStatusCode)
                    {
                        var items = await response.Content.ReadAsStringAsync();
                        // As in GetTitle, a blank or "Invalid Entry" reply keeps the earlier
                        // objcustommenulist, and the Count check below decides between the list
                        // and the "no results" label.
                        if (items != "" & items != "Invalid Entry")
                        {
                            objcustommenulist = JsonConvert.DeserializeObject<clscustommenulist>(items);
                        }
                        // One or more entries bind the list; zero entries reveal lblmessage
                        // instead.
                        if (objcustommenulist.Table.Count != 0)
                        {
                            this.lvcustomMenu.ItemsSource = objcustommenulist.Table;
                            this.lvcustomMenu.SeparatorColor = Xamarin.Forms.Color.FromHex("#770754");
                            this.ProgressLoader.IsRunning = false;
                        }
                        else
                        {
                            this.lblmessage.IsVisible = true;
                            this.ProgressLoader.IsRunning = false;
                        }
                    }
                    else
                    {
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "No network available", "OK");
            }
            finally
            {
                // The spinner stops on the non-success, offline and exception paths too.
                this.ProgressLoader.IsRunning = false;
            }
            
        }
        void lvcustomMenu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selecteditem = e.Item as ClsCustomMenu;
            // The tapped item is cast to ClsCustomMenu and handed to the detail page; the
            // selection is cleared afterwards so the row is not left highlighted when the user
            // returns.
            Navigation.PushAsync(new CustomDetailPage(selecteditem));
            ((ListView)sender).SelectedItem = null;
        }
    }
}
