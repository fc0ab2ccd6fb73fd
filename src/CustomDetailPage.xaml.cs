/*
 * Shows the detail rows of one custom menu item. The constructor copies the selected item's
 * sequence id and three image links into fields, then starts GetDetails. GetDetails posts the
 * stored customer credentials and that id as form data to the GetcustomMenuDetails endpoint,
 * deserializes the JSON reply into objitemlist and binds its Table to the list view. Tapping one
 * of the three images opens its link with the device, unless the link is empty, null or the
 * placeholder name. Tapping a row clears the selection.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using ShoppersApp.Model;
using Newtonsoft.Json;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomDetailPage : ContentPage
    {

        #region Declarations

        string itemseqid = "";
        string imageOne = "";
        string imageTwo = "";
        string imageThree = "";

        /// <summary>
        /// These field initializers copy the Globalvalues settings once, when the page is built, so
        /// later changes to Globalvalues do not reach this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;

        Model.clscustommenulist objitemlist = new clscustommenulist();

        #endregion


        #region Constructor

        public CustomDetailPage(Model.ClsCustomMenu selecteditem)
        {
            InitializeComponent();

            Title = Globalvalues.titleofcustomMenu;

            //iOS - navigation bar with back button
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, true);
            }

            itemseqid = selecteditem.customSeqId;
            imageOne = selecteditem.Image1;
            imageTwo = selecteditem.Image2;
            imageThree = selecteditem.Image3;

            // GetDetails is async void and is not awaited, so the constructor returns while the
            // request is still running; its failures are handled inside GetDetails.
            GetDetails();
        }

        #endregion


        #region Button Methods

        public async void GetDetails()
        {
            try
            {
                // When offline, no request is made and no alert is shown; only the finally block
                // runs.
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();

                    var values = new FormUrlEncodedContent(new[]
                              {

                        new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
                        new KeyValuePair<string, string>("customitemseqid", itemseqid)

                    });

                    // The endpoint name is appended with no separator, so the base url must
                    // already end with one.
                    string url1 = txturl + "GetcustomMenuDetails";

                    var content = await client.PostAsync(url1, values);

                    if (content.IsSuccessStatusCode)
                    {

                        var result = await content.Content.ReadAsStringAsync();

                        // An empty body or "Invalid Entry" leaves objitemlist as the empty list
                        // built at construction, so the Table check below still runs against that
                        // earlier value.
                        if (result != "" && result != "Invalid Entry")
                        {

                            objitemlist = JsonConvert.DeserializeObject<clscustommenulist>(result);
                        }

                        // If the deserialized object or its Table is null, this line throws and
                        // the catch shows the network alert.
                        if (objitemlist.Table.Count != 0)
                        {
                            lvitemDetails.ItemsSource = objitemlist.Table;
                            lvitemDetails.SeparatorColor = Color.FromHex("#770754");
                        }
                    }
                    else
                    {
                        // Any non-success HTTP status reaches this branch and gets the same
                        // no-network message.
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }

        }


        void lvitemDetails_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem below raises the tap or selection flow again with a null item,
            // and this early return stops that second pass.
            if (e.Item == null)

                return;
            ((ListView)sender).SelectedItem = null;
        }



        /// <summary>
        /// The link goes unchecked into new Uri, so it must be an absolute URI. A relative or
        /// malformed string throws, and this handler does not catch it.
        /// </summary>
        private void tapimg1_Tapped(object sender, EventArgs e)
        {
            if (imageOne != "" && imageOne != null && imageOne!="imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageOne));
            }
        }

        private void tapimg2_Tapped(object sender, EventArgs e)
        {
            if (imageTwo != "" && imageTwo!= null && imageTwo != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageTwo));
            }
        }

        private void tapimg3_Tapped(object sender, EventArgs e)
        {
            if (imageThree != "" && imageThree!= null && imageThree != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageThree));
            }
        }

        #endregion

    }

}
