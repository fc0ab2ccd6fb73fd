/*
 * Shows the products of one vendor category. The constructor stores the category id and starts
 * GetDetails, which posts the customer id, password and category id as form data to the server's
 * GetProductDetails endpoint. The JSON reply is deserialized into a vendordetaillist whose Table
 * rows feed the list view, or a message label is shown when there are none. A row's button opens a
 * MoreInfo page for the id it carries, and tapping a row only clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ShoppersApp.Model;
using Newtonsoft.Json;


namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorDeatils : ContentPage
    {
        string Catid = "";
        /// <summary>
        /// Customer credentials are read from Globalvalues once, when the page is created.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;

        /// <summary>
        /// Starts as an empty instance, so it stays in place when the reply is empty or "Invalid
        /// Entry".
        /// </summary>
        vendordetaillist objdeatilslist = new vendordetaillist();

        string txturl = Globalvalues.url;
        public VendorDeatils(VendorCate selectedcategory)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, true);
            }

            Catid = selectedcategory.CategoryID;

            // GetDetails is async void, so the constructor returns at its first await without
            // waiting for the data.
            GetDetails();
        }


        public async void GetDetails()
        {
            try
            {
                // When there is no connection nothing is posted and no alert is shown; only the
                // finally block runs.
                if (NetworkCheck.IsInternet())
                {
                    var httpClient = new HttpClient();
                    var content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("StrCustomerID",txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd",txtpassword),
                        new KeyValuePair<string, string>("ProCategoryId",Catid),
                    });
                    // The endpoint name is appended straight to the base URL, with no separator
                    // added.
                    string uri = txturl + "GetProductDetails";
                    var response = await httpClient.PostAsync(uri, content);
                    if (response.IsSuccessStatusCode)
                    {
                        string result = await response.Content.ReadAsStringAsync();

                        if (result != "" && result != "Invalid Entry")
                        {
                            objdeatilslist = JsonConvert.DeserializeObject<vendordetaillist>(result);
                        }

                        if (objdeatilslist.Table.Count != 0)
                        {
                            listviewdeatils.ItemsSource = objdeatilslist.Table;
                            listviewdeatils.SeparatorColor = Color.FromHex("#770754");
                        }
                        else
                        {
                            lblmessage.IsVisible = true;
                        }

                    }
                    else
                    {
                        // Reached when the server answers with a non-success status code.
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
            }

           
            catch (Exception ex)
            {
                // Any exception lands here, including a failed request or JSON that cannot be
                // deserialized.
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }

       

      

        private void Moreinfo_Clicked_1(object sender, EventArgs e)
        {
            // The cast throws if the button's CommandParameter is not a string.
            string Id = (string)((Button)sender).CommandParameter;
            Navigation.PushAsync(new MoreInfo(Id));
        }

        private void listviewdeatils_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }
    }



}
