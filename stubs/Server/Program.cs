// Stand-in for the app's backend (a plain sign-in and app server), not the real one: one program on 127.0.0.1.
//
//   mono Server.exe [--http PORT] [--udp PORT] [--data DIR] [--content DIR] [--store DIR] [--voice INTENT:OBJECT]
//
//   --http   HTTP and WebSocket port (default 80); the app's hosts app.example and wxtest.carmaker.example map here.
//   --udp    voice-recognition UDP port (default 9005).
//   --data   folder of provinces.json, cities.json, dealers.json, cartypes.json (default: data beside the program).
//   --content folder of the asset bundles' content, one folder per bundle (default: content beside the program; see Bundles).
//   --store  folder where uploads (voice messages) are written (default: ./store).
//   --voice  the command answered to every utterance heard on UDP, e.g. carPos:enter (default: none, no answer).
//
// RTC room: ws://HOST/api/rtc?dealer=ID joins the room of dealer ID as the app (the app adds factory, carid, r);
// a salesperson joins the same room with ws://HOST/api/rtc?role=saler&dealer=ID. Each text message is relayed to
// the sockets of the other side in the room; when a socket closes, the other side gets {"type":"leaving"}.
using System;
using System.IO;
using System.Net;
using System.Threading;
using WebSocketSharp.Server;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = 80;
            int udpPort = 9005;
            string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            string contentDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "content");
            string storeDir = Path.Combine(Environment.CurrentDirectory, "store");
            string voice = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--http": httpPort = int.Parse(args[i + 1]); break;
                    case "--udp": udpPort = int.Parse(args[i + 1]); break;
                    case "--data": dataDir = args[i + 1]; break;
                    case "--content": contentDir = args[i + 1]; break;
                    case "--store": storeDir = args[i + 1]; break;
                    case "--voice": voice = args[i + 1]; break;
                    default: return Usage();
                }
            }
            if (args.Length % 2 != 0)
            {
                return Usage();
            }

            Backend backend = new Backend(dataDir, storeDir, new Bundles(contentDir));
            HttpServer http = new HttpServer(IPAddress.Loopback, httpPort);
            http.OnGet += (sender, e) => backend.Serve(e);
            http.OnPost += (sender, e) => backend.Serve(e);
            http.AddWebSocketService<RtcRoom>("/api/rtc");
            http.Start();

            new VoiceService(udpPort, voice).Start();

            Console.WriteLine("server: http and ws on 127.0.0.1:" + httpPort + ", voice udp on 127.0.0.1:" + udpPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static int Usage()
        {
            Console.Error.WriteLine("usage: Server.exe [--http PORT] [--udp PORT] [--data DIR] [--content DIR] [--store DIR] [--voice INTENT:OBJECT]");
            return 2;
        }
    }
}
