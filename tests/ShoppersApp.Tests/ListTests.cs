/*
 * Drives the offers, events, market specials and layout map pages from Home through the side menu,
 * checking each list row and the details page a tap opens. Each test starts from Explore, so it
 * runs logged in with Home already loaded. Results are read only through WaitFor on the screen
 * text and through the Events log of alerts and opened links.
 */
using ShoppersApp.Model;
using Xunit;

namespace ShoppersApp.Tests
{
    /// <summary>Offers, events, market specials, layout map.</summary>
    public class ListTests : AppTest
    {
        [Fact]
        public void OffersShowTheBannerAndOpenAnOffer()
        {
            var phone = Explore();
            Open(phone, "Offers");
            // List rows show dates as day, month name and year, while details pages show them as
            // MM/dd/yyyy, so both formats are matched literally.
            WaitFor(phone, "picture https://market.example/banners/offers.png", "12 December 2026 | picture bag.png | Tomatoes 2 for $5", "Apples $1 a pound");
            phone.Do("tap Apples");
            WaitFor(phone, "== Offer Details ==", "Apples $1 a pound | Booth | B1 | Starts | 12/19/2026 | Ends | 01/09/2027 | Vendor | Orchard Hill | Company | Orchard Hill Farms | Description | Winter apples");
        }

        [Fact]
        public void EventsListTheirDatesAndOpenAnEvent()
        {
            var phone = Explore();
            Open(phone, "Events");
            WaitFor(phone, "19 December 2026 | Holiday Craft Fair", "9 January 2027 | Soup Cooking Demo");
            phone.Do("tap Holiday Craft Fair");
            WaitFor(phone, "Event | Holiday Craft Fair | Starts | 12/19/2026 9:00 AM | Ends | 12/19/2026 1:00 PM | Description | Local makers");
        }

        [Fact]
        public void MarketSpecialsOpenASpecial()
        {
            var phone = Explore();
            Open(phone, "Market Specials");
            WaitFor(phone, "12 December 2026 | Free Parking Saturdays", "2 January 2027 | Double SNAP Dollars");
            phone.Do("tap Double SNAP");
            WaitFor(phone, "== Market Specials Details ==", "Market Special | Double SNAP Dollars | Starts | 01/02/2027 | Ends | 01/30/2027 | Description | SNAP tokens");

            // Offline, or with no server, the details stop loading; no server also shows its alert.
            phone.Do("back");
            // Going offline must end the loading state without an alert: the single event asserted
            // at the end proves the offline tap logged nothing.
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            phone.Do("tap Free Parking");
            Assert.DoesNotContain("(loading)", WaitFor(phone, "== Market Specials Details =="));
            phone.Do("back");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            // NoServer sends requests to a closed port, and AppTest.Dispose puts back both the
            // proxy and the connectivity flag after the test.
            NoServer();
            phone.Do("tap Free Parking");
            Assert.DoesNotContain("(loading)", WaitFor(phone, "== Market Specials Details =="));
            Assert.Equal("alert: Alert: No network is available [OK]", Assert.Single(phone.Events));
        }

        [Fact]
        public void LayoutMapOpensALayoutLink()
        {
            var phone = Explore();
            Open(phone, "Layout Map");
            WaitFor(phone, "picture https://market.example/banners/layout.png", "Market Layouts", "Summer Layout");
            phone.Do("tap Winter Layout");
            Assert.Equal("opened link: https://market.example/layouts/winter.pdf", Assert.Single(phone.Events));
        }

        [Fact]
        public void RejectedCredentialsLeaveTheListsEmptyWithNoResults()
        {
            var phone = Explore();
            // Changing the stored password after login makes later requests carry credentials the
            // service rejects, so the lists come back empty, with no banner and no alert.
            Globalvalues.Customerpassword = "wrong";
            Open(phone, "Offers");
            Assert.DoesNotContain("banners/offers.png", WaitFor(phone, "== Offers ==", "Sorry, No results found"));
            Assert.Empty(phone.Events);
            Open(phone, "Events");
            Assert.DoesNotContain("[1]", WaitFor(phone, "== Events ==", "Sorry, No results found"));
        }
    }
}
