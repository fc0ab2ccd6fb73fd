// The phone stand-in's console: starts the app and shows its screens as text; one command a line.
// Options: --properties DIR (or SHOPPERSAPP_PROPERTIES), the folder that keeps the app's properties.
using PhoneHost;

var folder = Environment.GetEnvironmentVariable("SHOPPERSAPP_PROPERTIES")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ShoppersApp");
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--properties")
    {
        folder = args[i + 1];
    }
}
var phone = new Phone(folder, Console.WriteLine);
Console.Write(phone.Screen);
string line;
while (phone.Running && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim() == "")
    {
        continue;
    }
    try
    {
        phone.Do(line);
    }
    catch (ArgumentException e)
    {
        Console.WriteLine(e.Message);
    }
    Console.Write(phone.Screen);
}
