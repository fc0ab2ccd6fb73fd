/*
 * Builds the app's side menu as a master-detail page whose detail area starts on HomePage. The
 * constructor starts two async requests that post the same customer ID and password form to the
 * server. One reply decides which menu entries exist and the captions of up to two custom entries.
 * The other reply supplies the address that "Find Us" opens in the device's map app. A tap handler
 * matches the tapped entry's title and either swaps the detail page or hands the address to the
 * map app.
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
    public partial class MenuPage : MasterDetailPage
    {
        /// <summary>
        /// These three values are copied from Globalvalues once, when the page is created, so later
        /// changes there are not seen by this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        /// <summary>
        /// Set only by Getmenuitems; read by the "Find Us" branch of the tap handler.
        /// </summary>
        string straddress;
        /// <summary>
        /// Hold the captions cut to at most 19 characters; the tap handler compares tapped titles
        /// against these same cut values, so the two always agree.
        /// </summary>
        string customMenu;
        string customMenu2;

        /// <summary>
        /// These starting objects are what the result lines read when the server body is empty or
        /// "Invalid Entry", since deserialization is skipped then.
        /// </summary>
        clsmenuitemslist ObjmenuList = new clsmenuitemslist();
        clsmenurlslist objmenuurls = new clsmenurlslist();


        public MenuPage()
        {

            // Bindings in the page resolve against the page itself, which exposes MainMenuItems.
            BindingContext = this;
            // Both methods are async void, so the constructor does not wait for them: each runs up
            // to its first unfinished await, then the constructor goes on and they finish later in
            // no fixed order. GetMenuList writes to MenuListView after its awaits, so it relies on
            // InitializeComponent having run by then.
            GetMenuList();
            Getmenuitems();
            InitializeComponent();
            // The detail area opens on HomePage with the menu closed, and the outer navigation bar
            // is hidden.
            Detail = new NavigationPage(new HomePage());
            IsPresented = false;
            NavigationPage.SetHasNavigationBar(this, false);

        }
        /// <summary>
        /// Fetches the menu settings and fills MainMenuItems and the list view. If NetworkCheck
        /// reports no internet, it does nothing and shows no alert, so the menu stays empty.
        /// </summary>
        public async void GetMenuList()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client;
                    client = new HttpClient();
                    // The same two form fields are posted by both requests in this page.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]{
                     new KeyValuePair<string,string>("StrCustomerID", txtcustomerid),
                     new KeyValuePair<string,string>("StrCustomerPwd", txtpassword) });
                    // The endpoint name is appended with no separator, so the base URL must
                    // already end with one; a base ending in "/" gives ".../ShopperappSettings".
                    string link = txturl + "ShopperappSettings";
                    var uri = new System.Uri(link);
                    /* Post the Form URL Encoded content */

                    var response = await client.PostAsync(uri, formContent);
                    /* Check if got response */
                    switch (response.IsSuccessStatusCode)
                    {
                        /* If received a successfull Status code */
                        case true:
                            //Store the string content
                            var strContent = await response.Content.ReadAsStringAsync();

                            // Any other body goes to the JSON parser; a body that is not valid
                            // JSON throws and ends in the catch below.
                            if (strContent != "" && strContent != "Invalid Entry")
                            {
                                objmenuurls = Newtonsoft.Json.JsonConvert.DeserializeObject<clsmenurlslist>(strContent);

                            }
                            // With no row held, as after an empty body or "Invalid Entry", an empty
                            // row stands in, so the menu gets its ten fixed entries.
                            var result = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();

                            // Three layouts follow: both captions set gives 12 entries, only the
                            // first gives 11, and anything else gives the fixed 10. When only the
                            // second caption is set, the last case applies and that caption is
                            // ignored.
                            if (result.customMenuCaption != "" && result.customMenuCaption != null && result.customMenuCaption2 != "" && result.customMenuCaption2 != null)
                            {
                                // Caption cut example: a 25-character caption keeps its first 19
                                // characters; one of 19 or fewer is used as is.
                                if (result.customMenuCaption.Length > 19)
                                {
                                    customMenu = result.customMenuCaption.Substring(0, 19);
                                }
                                else
                                {
                                    customMenu = result.customMenuCaption;
                                }
                                if (result.customMenuCaption2.Length > 19)
                                {
                                    customMenu2 = result.customMenuCaption2.Substring(0, 19);
                                }
                                else
                                {
                                    customMenu2 = result.customMenuCaption2;
                                }

                                // "Find Us" and "Layout Map" carry no TargetType. The tap handler
                                // dispatches on title, not on TargetType, so both still respond to
                                // taps.
                                MainMenuItems = new List<Clsmenu>
                                    {
                                        new Clsmenu { title = "Home", Icon = "homeicon.png" ,TargetType = typeof(HomePage)},
                                        new Clsmenu { title = "Find Us", Icon = "Location.png" },
                                        new Clsmenu { title = "Locate Vendor", Icon = "finder.png", TargetType=typeof(VendorCategories) },
                                        new Clsmenu { title = "Layout Map", Icon = "boothlayout.png" },
                                        new Clsmenu { title = "Offers", Icon = "deal.png", TargetType=typeof(OffersPage) },
                                        new Clsmenu { title = "Events", Icon = "events.png", TargetType=typeof(EventsPage) },
                                        new Clsmenu { title = "Market Specials", Icon = "Specails.png", TargetType=typeof(MarketSpecials) },
                                        new Clsmenu { title = customMenu , Icon = "CustomMenu.png", TargetType = typeof(CustomMenuPage)},
                                        new Clsmenu { title = customMenu2, Icon = "Custommenu2.png", TargetType = typeof(CustomMenuPage2)},
                                        new Clsmenu { title = "Become a Vendor", Icon = "Join.png", TargetType=typeof(BecomeVendorPage) },
                                        new Clsmenu { title = "Like and Follow us", Icon = "media.png", TargetType=typeof(SocialMediaPage) },
                                        new Clsmenu { title = "Market Info", Icon = "Marketinfo.png", TargetType=typeof(AboutMarketPage) },
                                    };
                            }
                            else if (result.customMenuCaption != "" && result.customMenuCaption != null)
                            {
                                if (result.customMenuCaption.Length > 19)
                                {
                                    customMenu = result.customMenuCaption.Substring(0, 19);
                                }
                                else
                                {
                                    customMenu = result.customMenuCaption;
                                }

                                MainMenuItems = new List<Clsmenu>
                                    {
                                        new Clsmenu { title = "Home", Icon = "homeicon.png" ,TargetType = typeof(HomePage)},
                                        new Clsmenu { title = "Find Us", Icon = "Location.png" },
                                        new Clsmenu { title = "Locate Vendor", Icon = "finder.png", TargetType=typeof(VendorCategories) },
                                        new Clsmenu { title = "Layout Map", Icon = "boothlayout.png" },
                                        new Clsmenu { title = "Offers", Icon = "deal.png", TargetType=typeof(OffersPage) },
                                        new Clsmenu { title = "Events", Icon = "events.png", TargetType=typeof(EventsPage) },
                                        new Clsmenu { title = "Market Specials", Icon = "Specails.png", TargetType=typeof(MarketSpecials) },
                                        new Clsmenu { title = customMenu , Icon = "CustomMenu.png", TargetType = typeof(CustomMenuPage)},
                                        new Clsmenu { title = "Become a Vendor", Icon = "Join.png", TargetType=typeof(BecomeVendorPage) },
                                        new Clsmenu { title = "Like and Follow us", Icon = "media.png", TargetType=typeof(SocialMediaPage) },
                                        new Clsmenu { title = "Market Info", Icon = "Marketinfo.png", TargetType=typeof(AboutMarketPage) },
                                    };
                            }
                            else
                            {
                                MainMenuItems = new List<Clsmenu>
                                    {
                                        new Clsmenu { title = "Home", Icon = "homeicon.png" ,TargetType = typeof(HomePage)},
                                        new Clsmenu { title = "Find Us", Icon = "Location.png" },
                                        new Clsmenu { title = "Locate Vendor", Icon = "finder.png", TargetType=typeof(VendorCategories) },
                                        new Clsmenu { title = "Layout Map", Icon = "boothlayout.png" },
                                        new Clsmenu { title = "Offers", Icon = "deal.png", TargetType=typeof(OffersPage) },
                                        new Clsmenu { title = "Events", Icon = "events.png", TargetType=typeof(EventsPage) },
                                        new Clsmenu { title = "Market Specials", Icon = "Specails.png", TargetType=typeof(MarketSpecials) },
                                        new Clsmenu { title = "Become a Vendor", Icon = "Join.png", TargetType=typeof(BecomeVendorPage) },
                                        new Clsmenu { title = "Like and Follow us", Icon = "media.png", TargetType=typeof(SocialMediaPage) },
                                        new Clsmenu { title = "Market Info", Icon = "Marketinfo.png", TargetType=typeof(AboutMarketPage) },
                                    };
                            }


                            // The one place the list view receives items, after whichever layout
                            // was chosen.
                            MenuListView.ItemsSource = MainMenuItems;
                            break;
                        /* If not received a successfull Status code */
                        case false:
                            // A non-success status gets the same "no network" alert, and the list
                            // view is left without items.
                            await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                            break;

                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception here, including parse errors, is shown as a network alert.
                await DisplayAlert("Alert", "No network available", "OK");
            }
        }

        /// <summary>
        /// Runs the same request pattern against the "menuitems" endpoint. Its only lasting effect
        /// is straddress, so "Find Us" has no address until this reply arrives.
        /// </summary>
        public async void Getmenuitems()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client;
                    client = new HttpClient();
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]{
                     new KeyValuePair<string,string>("StrCustomerID", txtcustomerid),
                     new KeyValuePair<string,string>("StrCustomerPwd", txtpassword) });
                    string link = txturl + "menuitems";
                    var uri = new System.Uri(link);
                    /* Post the Form URL Encoded content */

                    var response = await client.PostAsync(uri, formContent);
                    /* Check if got response */
                    switch (response.IsSuccessStatusCode)
                    {
                        /* If received a successfull Status code */
                        case true:
                            //Store the string content
                            var strContent = await response.Content.ReadAsStringAsync();

                            if (strContent != "" && strContent != "Invalid Entry")
                            {
                                // Replaces the field only on a non-empty, non-"Invalid Entry"
                                // body; otherwise the starting object from construction is read
                                // next.
                                ObjmenuList = Newtonsoft.Json.JsonConvert.DeserializeObject<clsmenuitemslist>(strContent);

                            }
                            var result = ObjmenuList.Table.Count > 0 ? ObjmenuList.Table[0] : new Clsmenuitems();
                            // Only the address from the first row is kept. It is later used by
                            // "Find Us"; with no row it stays null.
                            straddress = result.address;
                            break;
                        /* If not received a successfull Status code */
                        case false:
                            await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                            break;

                    }

                }
            }
            catch (Exception ex)
            {
                // As in GetMenuList, every exception, parse errors included, shows the same
                // network alert and leaves straddress unchanged.
                await DisplayAlert("Alert", "No network available", "OK");
            }
        }
        /// <summary>
        /// Null until GetMenuList's reply has been handled.
        /// </summary>
        public List<Clsmenu> MainMenuItems { get; set; }
        /// <summary>
        /// Routes a tapped menu entry by comparing its title against the fixed titles first, then
        /// the two custom captions. Items that are not Clsmenu are ignored.
        /// </summary>
        public void MainListView_ItemTapped(Object sender, ItemTappedEventArgs e)
        {
            if (!(e.Item is Clsmenu menu))
                return;
            // Fixed titles are tested first, so a custom caption equal to a fixed title, such as
            // "Home", opens the fixed page instead of the custom one.
            if (menu.title.Equals("Home"))
            {
                Detail = new NavigationPage(new HomePage());
                IsPresented = false;
            }
            else if (menu.title.Equals("Find Us"))
            {
                // This branch neither swaps the detail page nor closes the menu. It opens an
                // external map app for straddress, and on platforms other than the three listed it
                // does nothing.
                string addressLink = straddress;
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        // Apple Maps search; UrlEncode form-encodes the address, so spaces become
                        // "+".
                        Device.OpenUri(
                            new Uri(
                                string.Format(
                                    "http://maps.apple.com/?q={0}",
                                    System.Net.WebUtility.UrlEncode(addressLink))));
                        break;
                    case Device.Android:
                        // Android geo URI; the 0,0 coordinates are paired with the q parameter,
                        // which carries the encoded address as a search.
                        Device.OpenUri(
                            new Uri(
                                string.Format(
                                    "geo:0,0?q={0}",
                                    System.Net.WebUtility.UrlEncode(addressLink))));
                        break;
                    case Device.UWP:
                        // Bing Maps protocol; EscapeDataString percent-encodes the address, so
                        // spaces become "%20".
                        Device.OpenUri(
                            new Uri(
                                string.Format(
                                    "bingmaps:?where={0}",
                                    Uri.EscapeDataString(addressLink))));
                        break;
                }
            }
            else if (menu.title.Equals("Layout Map"))
            {
                // "Layout Map" has no TargetType in the menu list; this branch is what gives it a
                // page.
                Detail = new NavigationPage(new MarketLayouts());
                IsPresented = false;
            }
            else if (menu.title.Equals("Locate Vendor"))
            {
                Detail = new NavigationPage(new VendorCategories());
                IsPresented = false;
            }
            else if (menu.title.Equals("Offers"))
            {
                Detail = new NavigationPage(new OffersPage());
                IsPresented = false;
            }
            else if (menu.title.Equals("Events"))
            {
                Detail = new NavigationPage(new EventsPage());
                IsPresented = false;
            }
            else if (menu.title.Equals("Market Specials"))
            {
                Detail = new NavigationPage(new MarketSpecials());
                IsPresented = false;
            }
            else if (menu.title.Equals("Become a Vendor"))
            {
                Detail = new NavigationPage(new BecomeVendorPage());
                IsPresented = false;
            }
            else if (menu.title.Equals("Like and Follow us"))
            {

                Detail = new NavigationPage(new SocialMediaPage());
                IsPresented = false;
            }
            else if (menu.title.Equals("Market Info"))
            {

                Detail = new NavigationPage(new AboutMarketPage());
                IsPresented = false;
            }
            else if (menu.title.Equals(customMenu))
            {
                Detail = new NavigationPage(new CustomMenuPage());
                IsPresented = false;
            }
            else if (menu.title.Equals(customMenu2))
            {
                Detail = new NavigationPage(new CustomMenuPage2());
                IsPresented = false;
            }
            ((ListView)sender).SelectedItem = null;
        }


    }
}
