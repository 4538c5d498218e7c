// Stand-in backend (not the real one): answers the app's HTTP paths from the request, its data files and its
// in-memory state. Paths are those of Resources/taldatix.xml (under http://app.example/) and the share QR code;
// every request is answered from GET query and POST form fields alike:
//   api/user/login      GET  phone[,factory_id]         -> {"verifycode":"123456"} fresh code for that phone ("" without phone)
//                       POST phone,code,factory_id      -> {"ret":"1","token":T,"uid":U} when the code matches, else {"ret":"0"}
//   api/user/token      GET  phone,token,factory_id     -> {"ok":"1"} for a token issued to that phone, else {"ok":"0"}
//   api/init            GET  v_sdk,oper,m,appid,bundleid,car   -> device kept by m; {"ok":"1"}
//   api/log/use         GET  token,ctype,utype,series_id,uid   -> kept; {"ok":"1"}
//   api/log/heartbeat   GET  token,utype,series_id,uid         -> kept; {"ok":"1"}
//   api/log/operation   GET  factory,carid,uid,token,KEY=VALUE -> kept; {"ok":"1"}
//   api/log/tele        GET  uid,token,factory,dealer_id,type  -> kept; {"ok":"1"}
//   api/location        GET  loc=LON,LAT,...   -> {"city_id","province_id","province","city"} of the nearest city (all "" without loc)
//   api/province        GET                    -> {"data":[{"id","name"}]}
//   api/city            GET  [province_id]     -> {"data":[{"id","name","province_id"}]}
//   api/dealer/city/info GET [city_id][,carid][,loc]          -> {"data":[DEALER]} the city's dealers
//   api/dealer/info     GET  token,uid,v,num,loc|geo,factory,carid -> {"data":[DEALER]} nearest first, at most num
//   api/cartype         GET  [dealer_id]       -> {"data":[{"id","name"}]} the car types the dealer has (all without dealer_id)
//   api/form/book, api/form/enquiry, api/form/bill  POST name,phone,...  -> kept; {"ok":"1"} when name and phone are given, else {"ok":"0"}
//   api/voicemsg        POST multipart file,car_id,uid,token,dealer -> file written under STORE/voicemsg/DEALER/; {"ok":"1"} ({"ok":"0"} without file)
//   interface/common/qrcode/create  POST type,scene_str,timestamp,echostr,signature -> {"ok":"1","ticket":T,"url":U,"scene_str":S}
//   bundles/PLATFORM/...  GET  the asset bundles and their manifest (see Bundles)
// DEALER is {"id","name","address","call","distance","status","discount","stock"}: distance in km from loc ("" without it),
// status "1" when online in the data or a salesperson is in its RTC room, stock the count of carid at that dealer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using WebSocketSharp.Server;

namespace Server
{
    public class Province { public string id; public string name; }
    public class City { public string id; public string name; public string province_id; public double lon; public double lat; }
    public class CarType { public string id; public string name; }
    public class Dealer
    {
        public string id; public string name; public string city_id; public string address; public string call; public string status;
        public double lon; public double lat; public double discount;
        public Dictionary<string, int> cars = new Dictionary<string, int>();
    }

    public class Backend
    {
        readonly List<Province> provinces;
        readonly List<City> cities;
        readonly List<Dealer> dealers;
        readonly List<CarType> carTypes;
        readonly string storeDir;
        readonly Bundles bundles;

        readonly object gate = new object();
        readonly Random random = new Random();
        readonly Dictionary<string, string> codes = new Dictionary<string, string>();   // phone -> last code sent
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();  // token -> phone
        readonly Dictionary<string, string> uids = new Dictionary<string, string>();    // phone -> uid
        readonly Dictionary<string, Dictionary<string, string>> devices = new Dictionary<string, Dictionary<string, string>>();
        readonly Dictionary<string, List<Dictionary<string, string>>> records = new Dictionary<string, List<Dictionary<string, string>>>();
        int nextUid = 10001;

        public Backend(string dataDir, string storeDir, Bundles bundles)
        {
            provinces = Load<Province>(dataDir, "provinces.json");
            cities = Load<City>(dataDir, "cities.json");
            dealers = Load<Dealer>(dataDir, "dealers.json");
            carTypes = Load<CarType>(dataDir, "cartypes.json");
            this.storeDir = storeDir;
            this.bundles = bundles;
        }

        static List<T> Load<T>(string dir, string name)
        {
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(Path.Combine(dir, name)));
        }

        public void Serve(HttpRequestEventArgs e)
        {
            Request q = new Request(e.Request);
            byte[] bundle = bundles.Answer(q.Path);
            string reply = bundle != null ? bundle.Length + " bytes" : Answer(q);
            Console.WriteLine(q.Method + " /" + q.Path + " " + JsonConvert.SerializeObject(q.Fields) + " -> " + (reply ?? "404"));
            if (reply == null)
            {
                e.Response.StatusCode = 404;
                reply = "not found: /" + q.Path;
            }
            byte[] bytes = bundle ?? Encoding.UTF8.GetBytes(reply);
            e.Response.ContentType = bundle != null ? "application/octet-stream" : "application/json; charset=utf-8";
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
        }

        string Answer(Request q)
        {
            switch (q.Path)
            {
                case "api/user/login": return q.Method == "POST" ? Login(q) : Code(q);
                case "api/user/token": return Token(q);
                case "api/init": return Init(q);
                case "api/log/use": return Keep("use", q);
                case "api/log/heartbeat": return Keep("heartbeat", q);
                case "api/log/operation": return Keep("operation", q);
                case "api/log/tele": return Keep("tele", q);
                case "api/location": return Location(q);
                case "api/province": return Json(new { data = provinces });
                case "api/city": return Cities(q);
                case "api/dealer/city/info": return CityDealers(q);
                case "api/dealer/info": return NearDealers(q);
                case "api/cartype": return CarTypes(q);
                case "api/form/book": return Form("book", q);
                case "api/form/enquiry": return Form("enquiry", q);
                case "api/form/bill": return Form("bill", q);
                case "api/voicemsg": return VoiceMessage(q);
                case "interface/common/qrcode/create": return QrCode(q);
            }
            return null;
        }

        static string Json(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        string Code(Request q)
        {
            string phone = q["phone"];
            if (phone.Length == 0)
            {
                return Json(new { verifycode = string.Empty });
            }
            lock (gate)
            {
                codes[phone] = random.Next(100000, 1000000).ToString();
                return Json(new { verifycode = codes[phone] });
            }
        }

        string Login(Request q)
        {
            string phone = q["phone"];
            lock (gate)
            {
                string code;
                if (!codes.TryGetValue(phone, out code) || code != q["code"])
                {
                    return Json(new { ret = "0" });
                }
                codes.Remove(phone);
                if (!uids.ContainsKey(phone))
                {
                    uids[phone] = (nextUid++).ToString();
                }
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = phone;
                return Json(new { ret = "1", token = token, uid = uids[phone] });
            }
        }

        string Token(Request q)
        {
            lock (gate)
            {
                string phone;
                bool ok = tokens.TryGetValue(q["token"], out phone) && phone == q["phone"];
                return Json(new { ok = ok ? "1" : "0" });
            }
        }

        string Init(Request q)
        {
            lock (gate)
            {
                devices[q["m"]] = q.Fields;
            }
            return Json(new { ok = "1" });
        }

        string Keep(string kind, Request q)
        {
            lock (gate)
            {
                if (!records.ContainsKey(kind))
                {
                    records[kind] = new List<Dictionary<string, string>>();
                }
                records[kind].Add(q.Fields);
            }
            return Json(new { ok = "1" });
        }

        string Form(string kind, Request q)
        {
            if (q["name"].Length == 0 || q["phone"].Length == 0)
            {
                return Json(new { ok = "0" });
            }
            return Keep(kind, q);
        }

        // loc is "longitude,latitude" as the app sends it (e.g. "116,40").
        static bool ParseLoc(string loc, out double lon, out double lat)
        {
            lon = lat = 0;
            string[] parts = loc.Split(',');
            return parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lon)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lat);
        }

        static double Km(double lon1, double lat1, double lon2, double lat2)
        {
            double r = Math.PI / 180;
            double a = Math.Pow(Math.Sin((lat2 - lat1) * r / 2), 2)
                + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin((lon2 - lon1) * r / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        string Location(Request q)
        {
            double lon, lat;
            if (!ParseLoc(q["loc"], out lon, out lat))
            {
                return Json(new { city_id = "", province_id = "", province = "", city = "" });
            }
            City city = cities.OrderBy(c => Km(lon, lat, c.lon, c.lat)).First();
            Province province = provinces.First(p => p.id == city.province_id);
            return Json(new { city_id = city.id, province_id = province.id, province = province.name, city = city.name });
        }

        string Cities(Request q)
        {
            string province = q["province_id"];
            var list = cities.Where(c => province.Length == 0 || c.province_id == province)
                .Select(c => new { c.id, c.name, c.province_id });
            return Json(new { data = list });
        }

        object DealerEntry(Dealer d, Request q)
        {
            double lon, lat;
            int stock;
            d.cars.TryGetValue(q["carid"], out stock);
            return new
            {
                d.id,
                d.name,
                d.address,
                d.call,
                distance = ParseLoc(q["loc"], out lon, out lat) ? Km(lon, lat, d.lon, d.lat).ToString("0.0", CultureInfo.InvariantCulture) : "",
                status = d.status == "1" || RtcRoom.SalerIn(d.id) ? "1" : "0",
                d.discount,
                stock
            };
        }

        string CityDealers(Request q)
        {
            string city = q["city_id"];
            var list = dealers.Where(d => city.Length == 0 || d.city_id == city).Select(d => DealerEntry(d, q));
            return Json(new { data = list });
        }

        string NearDealers(Request q)
        {
            double lon, lat;
            IEnumerable<Dealer> list = dealers;
            if (ParseLoc(q["loc"], out lon, out lat))
            {
                list = list.OrderBy(d => Km(lon, lat, d.lon, d.lat));
            }
            int num;
            if (int.TryParse(q["num"], out num))
            {
                list = list.Take(num);
            }
            return Json(new { data = list.Select(d => DealerEntry(d, q)) });
        }

        string CarTypes(Request q)
        {
            Dealer dealer = dealers.FirstOrDefault(d => d.id == q["dealer_id"]);
            var list = carTypes.Where(c => q["dealer_id"].Length == 0 || dealer != null && dealer.cars.ContainsKey(c.id));
            return Json(new { data = list });
        }

        string VoiceMessage(Request q)
        {
            byte[] bytes;
            if (!q.Files.TryGetValue("file", out bytes))
            {
                return Json(new { ok = "0" });
            }
            string dir = Path.Combine(storeDir, "voicemsg", Path.GetFileName(q["dealer"]));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Path.GetFileName(q["uid"]) + "_" + Path.GetFileName(q["file"]));
            File.WriteAllBytes(path, bytes);
            q.Fields["file"] = path;
            return Keep("voicemsg", q);
        }

        // The ticket names the share (scene_str) at that moment; url is the text the QR code carries.
        string QrCode(Request q)
        {
            if (q["scene_str"].Length == 0)
            {
                return Json(new { ok = "0" });
            }
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(q["scene_str"] + q["timestamp"]));
            string ticket = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            Keep("qrcode", q);
            return Json(new { ok = "1", ticket = ticket, url = "http://wxtest.carmaker.example/q/" + ticket, scene_str = q["scene_str"] });
        }
    }
}
