/*
 * Covers the path from first start through login to the main screen, Home and the side menu,
 * including field checks, lost connection, refused credentials and a failing service address.
 * Login state outlives a phone, since a second phone started on the same Folder skips the login
 * page. Several tests change connectivity or the proxy partway through and rely on AppTest.Dispose
 * to restore both.
 */
using ShoppersApp.Model;
using Xunit;

namespace ShoppersApp.Tests
{
    /// <summary>Start, log in, explore, home, side menu, back.</summary>
    public class StartTests : AppTest
    {
        [Fact]
        public void FirstStartShowsLoginAndAStartAfterALoginShowsMain()
        {
            WaitFor(Start(), "== Login ==", "Riverside Farmers Market");
            // After the logged-in phone is disposed, another phone started on the same Folder
            // opens on the main screen, so the login carries over between phones that share the
            // folder.
            LogIn().Dispose();

            WaitFor(Start(), "(Explore Market)");
        }

        [Fact]
        public void LoginOpensTheMainScreen()
        {
            Assert.DoesNotContain("Login", WaitFor(LogIn(), "(Explore Market)"));
        }

        [Fact]
        public void LoginChecksEachFieldAndTheConnection()
        {
            // Each tap meets the next check in order: only the email set, an email with no @, a
            // nine-digit phone, no connection, then no server. Each attempt adds exactly one
            // alert, and the login page stays open throughout.
            var phone = Start();
            phone.Do("type Email Id ann@market.example");
            phone.Do("tap Login");
            phone.Do("type Email Id annmarket.example");
            phone.Do("type Phone # 5551234567");
            phone.Do("tap Login");
            phone.Do("type Email Id ann@market.example");
            phone.Do("type Phone # 555123456");
            phone.Do("tap Login");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            phone.Do("type Phone # 5551234567");
            phone.Do("tap Login");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            NoServer();
            phone.Do("tap Login");

            Assert.Equal(new[]
            {
                "alert: Alert: Please enter Email address and Phone # [OK]",
                "alert: Alert: Invalid Email address [OK]",
                "alert: Alert: Please enter 10 digit Phone # [OK]",
                "alert: Alert: No internet. Please check connection [Ok]",
                "alert: Alert: No network is available [OK]",
            }, phone.Events);
            WaitFor(phone, "== Login ==");
        }

        [Fact]
        public void ExploreMarketOpensHomeInTheMenuAndBackIsConsumed()
        {
            var phone = LogIn();
            // Back on the main screen is swallowed: the next tap still finds Explore Market.
            phone.Do("back");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            phone.Do("tap Explore Market");
            Assert.Equal("alert: Alert: No internet. Please check connection [Ok]", Assert.Single(phone.Events));
            WaitFor(phone, "(Explore Market)");

            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            phone.Do("tap Explore Market");
            phone.Do("menu");
            WaitFor(phone, "== Menu ==", "| Home");
        }

        [Fact]
        public void HomeShowsTilesAndACarouselAndOpensPages()
        {
            var phone = Explore();
            WaitFor(phone, "== Home ==", "slides/1.jpg", "tiles/vendors.png", "tiles/offers.png", "tiles/events.png", "tiles/specials.png", "tiles/recipes.png");
            // The carousel starts on the first slide and must move on to the second within
            // WaitFor's ten seconds.
            WaitFor(phone, "slides/2.jpg");

            phone.Do("tap Search for product");
            WaitFor(phone, "== Products ==", "Vegetables");
            phone.Do("menu");
            phone.Do("tap Home");
            phone.Do("tap tiles/offers.png");
            WaitFor(phone, "== Offers ==", "Apples $1 a pound");
        }

        [Fact]
        public void TheMenuListsTwelveEntriesAndOpensThem()
        {
            var phone = Explore();
            phone.Do("menu");
            // The newline after the first custom menu pins that entry's label to exactly this
            // text.
            var menu = WaitFor(phone, "| Recipes of the Seas\n", "| Kids Corner", "| Market Info");
            // Lines starting with a bracket are menu entries; twelve is the ten fixed entries seen
            // with rejected credentials plus the two custom menus.
            Assert.Equal(12, menu.Split('\n').Count(line => line.StartsWith("[")));

            phone.Do("tap Find Us");
            // The market address is sent as a map query, with spaces turned into plus signs and
            // the comma into %2C.
            Assert.Equal("opened link: geo:0,0?q=100+River+Road%2C+Springfield", Assert.Single(phone.Events));
            phone.Do("tap Market Specials");
            WaitFor(phone, "== Market Specials ==", "Free Parking Saturdays");
        }

        [Fact]
        public void BackFromAListOpensHomeAndFromDetailsTheList()
        {
            var phone = Explore();
            Open(phone, "Events");
            phone.Do("tap Holiday Craft Fair");
            WaitFor(phone, "== Event Details ==");
            phone.Do("back");
            WaitFor(phone, "== Events ==", "Soup Cooking Demo");
            // The menu page is kept so the test can show that going back from a list replaces the
            // app's main page instead of staying inside it.
            var menu = phone.App.MainPage;
            phone.Do("back");
            WaitFor(phone, "== Home ==");
            Assert.NotSame(menu, phone.App.MainPage);
        }

        [Fact]
        public void RejectedCredentialsLeaveTheTenFixedMenuEntries()
        {
            var phone = LogIn();
            Globalvalues.Customerpassword = "wrong";
            phone.Do("tap Explore Market");
            phone.Do("menu");
            var menu = WaitFor(phone, "== Menu ==", "| Market Info");
            Assert.Equal(10, menu.Split('\n').Count(line => line.StartsWith("[")));
            Assert.Empty(phone.Events);
        }

        [Fact]
        public void AFailedStatusShowsItsAlert()
        {
            var phone = LogIn();
            // Appending a path to the base address makes the service answer with a failed status,
            // which surfaces as this alert.
            Globalvalues.url += "missing/";
            phone.Do("tap Explore Market");
            Assert.Contains("alert: JSONParsing: No network is available. [Ok]", phone.Events);
        }
    }
}
