using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using PhoneHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShoppersApp.Tests
{
    /// <summary>The web service stand-in on a free loopback port, reached as through http_proxy.</summary>
    public sealed class Service : IDisposable
    {
        readonly WebApplication app = WebService.Start("--urls", "http://127.0.0.1:0");

        public Service()
        {
            HttpClient.DefaultProxy = new WebProxy(app.Urls.First());
        }

        public void Dispose() => app.StopAsync().Wait();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<Service>
    {
    }

    /// <summary>Starts the app on the phone stand-in and drives it as a person does.</summary>
    [Collection("app")]
    public abstract class AppTest : IDisposable
    {
        readonly List<Phone> phones = new List<Phone>();
        readonly IWebProxy service = HttpClient.DefaultProxy;

        protected string Folder { get; } = Directory.CreateTempSubdirectory("shoppers").FullName;

        protected Phone Start()
        {
            var phone = new Phone(Folder);
            phones.Add(phone);
            return phone;
        }

        /// <summary>Logs in from a first start.</summary>
        protected Phone LogIn()
        {
            var phone = Start();
            phone.Do("type Email Id ann@market.example");
            phone.Do("type Phone # 5551234567");
            phone.Do("tap Login");
            return phone;
        }

        /// <summary>Logs in from a first start and opens Home inside the side menu.</summary>
        protected Phone Explore()
        {
            var phone = LogIn();
            phone.Do("tap Explore Market");
            WaitFor(phone, "tiles/recipes.png");
            return phone;
        }

        /// <summary>Opens a side menu entry.</summary>
        protected static void Open(Phone phone, string entry)
        {
            phone.Do("menu");
            phone.Do("tap " + entry);
        }

        /// <summary>Points the app at a proxy port where nothing listens, until the test ends.</summary>
        protected static void NoServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            HttpClient.DefaultProxy = new WebProxy("http://" + listener.LocalEndpoint);
            listener.Stop();
        }

        /// <summary>Waits until the screen shows every text, and hands it back.</summary>
        protected static string WaitFor(Phone phone, params string[] texts)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            var screen = phone.Screen;
            while (!texts.All(screen.Contains) && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
                screen = phone.Screen;
            }
            Assert.All(texts, text => Assert.Contains(text, screen));
            return screen;
        }

        public void Dispose()
        {
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            HttpClient.DefaultProxy = service;
            phones.ForEach(phone => phone.Dispose());
            Directory.Delete(Folder, true);
        }
    }
}
