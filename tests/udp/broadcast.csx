// Runs UdpBroadcast.Broadcast inside the test's network namespace and prints the MAC addresses of the replies.
var zenmelor = System.Reflection.Assembly.LoadFrom(System.Environment.GetEnvironmentVariable("ZENMELOR_DLL"));
var type = zenmelor.GetType("Zenmelor.Communication.UdpBroadcast");
var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
var broadcast = System.Activator.CreateInstance(type, true);
type.GetMethod("Broadcast", flags).Invoke(broadcast, new object[] { int.Parse(System.Environment.GetEnvironmentVariable("UDP_PORT")) });
System.Threading.Thread.Sleep(1500);
foreach (var mac in ((System.Collections.Generic.Dictionary<string, object[]>)type.GetProperty("Packages").GetValue(broadcast)).Keys)
    System.Console.WriteLine("FOUND " + mac);
