/*
 * Loads the full details of one event and shows them in a list. The constructor stores the chosen
 * event's id and starts Geteventdetails without waiting for it. Geteventdetails posts the stored
 * customer credentials and that id as form fields to the service, turns the JSON reply into
 * Eventfulldetails and binds its Table rows to the list. If there are no rows, a message label is
 * shown instead, and the loader is hidden when the call ends.
 */
using ShoppersApp.Model;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Eventdetails : ContentPage
    {
        /// <summary>
        /// These values are copied from Globalvalues when the page is built, so later changes there
        /// do not reach this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        string eventid = "";

        /// <summary>
        /// This starts as an empty instance and keeps it when the reply is empty or "Invalid
        /// Entry", so the Table count check below reads that instance.
        /// </summary>
        Eventfulldetails objeventslist=new Eventfulldetails();
        public Eventdetails(ClsEvents selectedevent)
        {
            InitializeComponent();
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, true);
            }
            eventid = selectedevent.EventId;
            // The constructor returns at the first await inside this call, and the list fills in
            // later.
            Geteventdetails();
        }

        public async void Geteventdetails()
        {
            try
            {
                // When this check fails, no request is sent and only the finally block runs.
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var postData = new FormUrlEncodedContent(new Dictionary<string, string>
         {
         { "StrCustomerID",txtcustomerid},
         { "StrCustomerPwd",txtpassword},
         {"EventId",eventid}
         });
                    // The method name is joined straight onto the base URL, with no separator
                    // added.
                    var url = txturl + "GetEventdetails";
                    var response = await client.PostAsync(url, postData);

                    if (response.IsSuccessStatusCode)
                    {

                        string res = await response.Content.ReadAsStringAsync();
                        if (res != "" && res != "Invalid Entry")
                        {
                            objeventslist = Newtonsoft.Json.JsonConvert.DeserializeObject<Eventfulldetails>(res);
                        }
                        // A count of zero shows lblmessage instead of binding the list.
                        if (objeventslist.Table.Count != 0)
                        {
                            lveventdetails.ItemsSource = objeventslist.Table;
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                lveventdetails.SeparatorColor =Color.FromHex("#770754");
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
            catch(Exception)
            {
                await DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path: online, offline or after an exception.
                ProgressLoader.IsVisible = false;
            }
        }

        void lveventdetails_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Clearing the selection drops the row highlight after each tap.
            if (e.Item == null)
                return;
            ((ListView)sender).SelectedItem = null;
        }
    }
}
