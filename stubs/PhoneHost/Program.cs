// Stand-in for the phone's host: reads commands from standard input, one a line, and prints the screen after each.
using PhoneHost;

var phone = Phone.Start(args.FirstOrDefault());
Console.WriteLine($"[phone] data in {phone.DataDir}. {Phone.Help}\n{phone.Do("show")}");
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    if (line == "") continue;
    Console.WriteLine("> " + line);
    Console.WriteLine(phone.Do(line));
}
