/*
 * Loads and shows a market name, then logs the user in. When the page is built, it posts the
 * stored customer credentials to the service's Getmarketinfo endpoint and puts the first returned
 * market's name in a label. When the login button is clicked, it checks the typed email and phone
 * number, then posts them with the same credentials to Logincredentials. On an accepted reply it
 * stores the phone number in application properties and replaces the main page with MainAppPage.
 */
using Newtonsoft.Json;
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Loginpage : ContentPage
    {
        /// <summary>
        /// Credentials and base URL are copied from Globalvalues once, when the page is
        /// constructed.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword;
        string txturl = Globalvalues.url;
        /// <summary>
        /// emailid and phoneno are refreshed from the entry fields at the start of each login
        /// click.
        /// </summary>
        clsmarketdetails objmarketinfo = new clsmarketdetails(); string emailid = ""; string phoneno = "";
        public Loginpage ()
		{
            InitializeComponent ();
            // Getmarketname is async void, so the constructor returns before the request finishes
            // and the label is filled in later.
            Getmarketname();           
        }

        /// <summary>
        /// Login
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void login_Clicked(object sender, EventArgs e)
        {
            emailid = email.Text;
            phoneno = number.Text;
            if (email.Text == null || email.Text == "" || number.Text == null || number.Text == "")
            {
                await DisplayAlert("Alert", "Please enter Email address and Phone #", "OK");
                return;
            }

            if (!email.Text.Contains("@") || !email.Text.Contains("."))
            {
                await DisplayAlert("Alert", "Invalid Email address", "OK");
                return;
            }

            // Only the length is tested, so any ten characters pass, for example "5551234567".
            if (phoneno.Length != 10 || phoneno.Length > 10 || phoneno.Length < 10)
            {
                await DisplayAlert("Alert", "Please enter 10 digit Phone #", "OK");
                return;
            }

            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    // The service receives the stored customer ID and password together with the
                    // user's email and phone as form fields.
                    var dict = new FormUrlEncodedContent(new[] { 
                                                new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                                                new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
                                                new KeyValuePair<string, string>("Stremailid", emailid),
                                                new KeyValuePair<string, string>("Strphonenumber", phoneno)});
                    string url = txturl + "Logincredentials";
                    var response = await client.PostAsync(url, dict);

                    if (response.IsSuccessStatusCode)
                    {
                        string responseresult = await response.Content.ReadAsStringAsync();//API Response result
                        // An empty body or exactly this message leaves the user on the page with
                        // no alert. Any other text counts as a successful login.
                        if (responseresult != "" && responseresult != "Please Enter Email Id and Password")
                        {
                            Clslogin objlogin = new Clslogin();
                            objlogin.key = phoneno;
                            //NAvigation on successful login
                            if (!Application.Current.Properties.ContainsKey("savedPropA"))
                            {
                                // Added only when the key is absent, so a later login with another
                                // number keeps the first one stored.
                                Application.Current.Properties.Add("savedPropA", phoneno);
                                await Application.Current.SavePropertiesAsync();
                            }

                            // Replacing MainPage instead of pushing removes the login page, so
                            // back navigation cannot return to it.
                            Application.Current.MainPage = new NavigationPage(new MainAppPage { });
                        }
                    }
                    else
                    {
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "No internet. Please check connection", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the HTTP call, ends here with the same network
                // alert.
                await DisplayAlert("Alert", "No network is available", "OK");
            }
        }

        /// <summary>
        /// Get Marketname
        /// </summary>
        public async void Getmarketname()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var dict = new FormUrlEncodedContent(new[] {
                                                new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                                                new KeyValuePair<string, string>("StrCustomerPwd", txtpassword)});
                    string url = txturl + "Getmarketinfo";
                    var response = await client.PostAsync(url, dict);

                    if (response.IsSuccessStatusCode)
                    {
                        string responseresult = await response.Content.ReadAsStringAsync();//API Response result
                        // An empty or rejected reply skips deserialization, and objmarketinfo
                        // keeps its earlier value.
                        if (responseresult != "" && responseresult != "Invalid Entry")
                        {
                            objmarketinfo = JsonConvert.DeserializeObject<clsmarketdetails>(responseresult);
                        }
                        // Only the first row of Table is shown. With no rows, a new Clsmarketinfo
                        // supplies the label text.
                        Clsmarketinfo objdata = objmarketinfo.Table.Count > 0 ? objmarketinfo.Table[0] : new Clsmarketinfo();
                        lbmarketname.Text = objdata.Marketname;
                    }
                    else
                    {
                        await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Deserialization errors also land here and are reported as a network problem.
                await DisplayAlert("Alert", "No network is available", "OK");
            }
        }
    }
}
