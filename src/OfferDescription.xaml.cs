/*
 * Shows the full details of one offer. The constructor keeps the offer's sequence ID and starts
 * GetOfferfulldetails, which posts the customer credentials and that ID as a form to the
 * GetoffersDetails endpoint. A usable JSON reply is deserialized into clsofferslist, and its Table
 * rows are bound to the list view, or lblmessage is shown when Table is empty. Tapping a row only
 * clears the selection.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using ShoppersApp.Model;


namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferDescription : ContentPage
    {


        string OfferSeqID = "";
        /// <summary>
        /// Credentials and the base URL are copied from Globalvalues when the page is created, so
        /// later reassignment of those globals does not reach this page.
        /// </summary>
        string txtcustomerid = ShoppersApp.Model.Globalvalues.Customerid;
        string txtpassword = ShoppersApp.Model.Globalvalues.Customerpassword;
        string txturl = ShoppersApp.Model.Globalvalues.url;
        ShoppersApp.Model.clsofferslist objofferfulllist = new ShoppersApp.Model.clsofferslist();


        public OfferDescription(ShoppersApp.Model.ClsOfferDescrption selectedoffer)
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.iOS)
            {

                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, true);
            }

            OfferSeqID = selectedoffer.offseqID;
            // Not awaited, so the constructor returns before the request finishes and the list
            // fills in later.
            GetOfferfulldetails();
        }



        public async void GetOfferfulldetails()
        {
            try
            {
                // When offline, nothing is requested and no alert appears, and only the finally
                // block runs.
                if (NetworkCheck.IsInternet())
                {
                    var client = new HttpClient();
                    var values = new[]
                    {
                new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
                new KeyValuePair<string, string>("offerseqid", OfferSeqID),
             };
                    var content = new FormUrlEncodedContent(values);

                    // No separator is inserted, so a base of ".../api/" yields
                    // ".../api/GetoffersDetails".
                    string url = txturl + "GetoffersDetails";
                    HttpResponseMessage response = await client.PostAsync(url, content);

                    if (response.IsSuccessStatusCode)
                    {
                        var responseString = await response.Content.ReadAsStringAsync();

                        // An empty or "Invalid Entry" reply leaves objofferfulllist as the
                        // instance created with the field, and the Table check below runs on it.
                        if (responseString != "" && responseString != "Invalid Entry")
                        {
                            objofferfulllist = JsonConvert.DeserializeObject<ShoppersApp.Model.clsofferslist>(responseString);
                        }

                        if (objofferfulllist.Table.Count != 0)
                        {
                            lvoffervendeatils.ItemsSource = objofferfulllist.Table;
                            lvoffervendeatils.SeparatorColor = Color.FromHex("#770754");
                        }
                        else
                        {

                            lblmessage.IsVisible = true;
                        }
                    }
                    else
                    {
                        // Shown for any non-success HTTP status.
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }

                }
            }
            catch (Exception e)
            {
                // Any exception lands here, including a JSON parse failure.
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }

        /// <summary>
        /// Resetting SelectedItem removes the highlight and lets the same row be tapped again.
        /// </summary>
        void lvoffervendeatils_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            ((ListView)sender).SelectedItem = null;
        }




    }




}
