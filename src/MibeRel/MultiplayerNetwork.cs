using System.Collections.Generic;
using ElbeTix;
using SimpleJSON;
using UnityEngine;

namespace MibeRel
{
    /// <summary>
    /// The client of the studio's mahjong rooms, over the same HTTP transport as the game server
    /// (room.php on its host, pooled WWW, plain JSON in field d). Requests go one at a time, in
    /// order; every reply carries the room's events that this client has not seen yet, and the
    /// room is polled while nothing else is sent. Events reach the receiver in order from Update.
    /// </summary>
    public class MultiplayerNetwork : MonoBehaviour
    {
        public const string url = TcpNetwork.server + "room.php";
        public const float pollTime = 0.5f;

        private static MultiplayerNetwork _instance;
        public static MultiplayerNetwork instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("MultiplayerNetwork");
                    _instance = go.AddComponent<MultiplayerNetwork>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        private static GenericCallback<JSONClass> receiver;
        private GenericCallback<int> onJoined;
        private List<TcpFormPlain> outbox = new List<TcpFormPlain>();
        private WWW www;
        private int room = -1, seen;
        private float lastPoll;

        /// <summary>
        /// Replaces the receiver, so a table started again does not get every event twice.
        /// </summary>
        public static void RegisterEventReceiver(GenericCallback<JSONClass> eventReceiver)
        {
            receiver = eventReceiver;
        }

        /// <summary>
        /// type 0: a single hand, 4: a four-hand match. onJoined gets the room id.
        /// </summary>
        public void JoinCreateRoom(GenericCallback<int> joined, int type)
        {
            Disconnect();
            onJoined = joined;
            room = 0;
            TcpFormPlain form = new TcpFormPlain();
            form.AddField("cmd", "join");
            form.AddField("type", type);
            outbox.Add(form);
        }

        public void QuickMsg(string evnt, string value)
        {
            TcpFormPlain form = new TcpFormPlain();
            form.AddField("evnt", evnt);
            form.AddField(evnt, value);
            Query(form);
        }

        public void Query(TcpFormPlain form)
        {
            if (room < 0)
                return;
            form.AddField("cmd", "send");
            outbox.Add(form);
        }

        /// <summary>
        /// Leaves the room; replies still on the way are dropped.
        /// </summary>
        public void Disconnect()
        {
            if (room > 0)
            {
                TcpFormPlain form = new TcpFormPlain();
                form.AddField("cmd", "leave");
                form.AddField("room", room);
                form.AddField("token", GameServer.AccessToken ?? string.Empty);
                WWWForm post = new WWWForm();
                post.AddField("d", form.FinalizeD());
                new WWW(url, post);
            }
            room = -1;
            seen = 0;
            outbox.Clear();
            onJoined = null;
        }

        void Update()
        {
            if (www != null)
            {
                if (!www.isDone)
                    return;
                string error = www.error, text = www.text;
                WWWPool.instance.Release(www);
                www = null;
                if (room >= 0)
                    Receive(error, text);
            }
            if (room < 0 || !WWWPool.instance.Available)
                return;
            TcpFormPlain form;
            if (outbox.Count > 0)
            {
                form = outbox[0];
                outbox.RemoveAt(0);
            }
            else if (room > 0 && Time.unscaledTime - lastPoll >= pollTime)
            {
                form = new TcpFormPlain();
                form.AddField("cmd", "poll");
            }
            else
                return;
            lastPoll = Time.unscaledTime;
            form.AddField("room", room);
            form.AddField("seen", seen);
            form.AddField("token", GameServer.AccessToken ?? string.Empty);
            WWWForm post = new WWWForm();
            post.AddField("d", form.FinalizeD());
            www = WWWPool.instance.GetWWW(url, post);
        }

        void Receive(string error, string text)
        {
            JSONClass reply = null;
            if (error == null)
                reply = JSONNode.Parse(text) as JSONClass;
            if (reply == null || reply["error"] != null)
            {
                Debug.Log("MultiplayerNetwork: " + (error ?? (reply == null ? "bad reply" : (string)reply["error"])));
                return;
            }
            if (room == 0)
            {
                room = reply["room"].AsInt;
                if (onJoined != null)
                    onJoined(room);
            }
            JSONNode events = reply["events"];
            for (int i = 0; i < events.Count && room > 0; i++)
            {
                seen++;
                if (receiver != null)
                    receiver(events[i] as JSONClass);
            }
        }

        void OnDestroy()
        {
            if (www != null)
                WWWPool.instance.Release(www);
        }
    }
}
