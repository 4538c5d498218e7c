// Stand-in backend (not the real one): the RTC signalling room at ws path /api/rtc, one room per dealer.
// The app joins with ?dealer=ID (plus factory, carid, r); a salesperson joins with ?role=saler&dealer=ID.
// Each text message goes to the sockets of the other side in the same room; a closing socket sends
// {"type":"leaving"} to the other side.
using System;
using System.Collections.Generic;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Server
{
    public class RtcRoom : WebSocketBehavior
    {
        static readonly List<RtcRoom> members = new List<RtcRoom>();
        string room;
        string role;

        public static bool SalerIn(string dealer)
        {
            lock (members)
            {
                return members.Exists(m => m.room == dealer && m.role == "saler");
            }
        }

        List<RtcRoom> OtherSide()
        {
            lock (members)
            {
                return members.FindAll(m => m.room == room && m.role != role);
            }
        }

        protected override void OnOpen()
        {
            room = Context.QueryString["dealer"] ?? string.Empty;
            role = Context.QueryString["role"] == "saler" ? "saler" : "app";
            lock (members)
            {
                members.Add(this);
            }
            Console.WriteLine("rtc: " + role + " joins room " + room);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (!e.IsText)
            {
                return;
            }
            Console.WriteLine("rtc: " + role + " in room " + room + ": " + e.Data);
            foreach (RtcRoom m in OtherSide())
            {
                Sessions.SendTo(e.Data, m.ID);
            }
        }

        protected override void OnClose(CloseEventArgs e)
        {
            lock (members)
            {
                members.Remove(this);
            }
            Console.WriteLine("rtc: " + role + " leaves room " + room);
            foreach (RtcRoom m in OtherSide())
            {
                Sessions.SendTo("{\"type\":\"leaving\"}", m.ID);
            }
        }
    }
}
