/*
 * Sends requests to the game server one at a time. TcpForm builds a flat JSON object, encrypts it
 * with NodeEncrypt and puts keyIndex in front. Send wraps that text in a numbered TcpQuery. Update
 * posts the head of the queue through one of ten reusable WWW objects from WWWPool and waits for
 * its reply before starting the next. A query with no text asks pkey.php for a key instead; setkey
 * installs the fetched key and index for later forms.
 */
using MibeRel;
using GameSecurity;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;

namespace MibeRel
{
    //tcp 쿼리
    public class TcpQuery
    {
        public int idx;
        public string query;
        public int retry;
        public float startTime;
        public GenericCallback<JSONClass> callback;

        /// <summary>
        /// retry starts at 2, so a query is attempted at most three times before its callback gets
        /// an error.
        /// </summary>
        public TcpQuery(int _idx, string _query, GenericCallback<JSONClass> _callback)
        {
            this.idx = _idx;
            this.query = _query;
            this.startTime = 0;
            this.retry = 2;
            this.callback = _callback;
        }

        /// <summary>
        /// Both look up the shared TcpNetwork by idx. Reading result removes the entry and frees
        /// its WWW, so read it once, only after isDone.
        /// </summary>
        public bool isDone { get { return TcpNetwork.instance.isResponeReady(this.idx); } }
        public JSONClass result { get { return TcpNetwork.instance.fetchResponse(this.idx); } }
    }

    // WWW 폼을 간단하게 하기 위해 StringBuilder로 작성하기위해서
    public class TcpForm
    {
        private StringBuilder sb;
        private bool isNew;

        public TcpForm()
        {
            this.sb = new StringBuilder().Append('{');
            this.isNew = true;
        }

        /// <summary>
        /// Only backslash and quote are escaped here; control characters are escaped for the whole
        /// text in FinalizeD. Only the first field skips the comma, so name=a then age=3 gives
        /// {"name":"a","age":3.
        /// </summary>
        public void AddField(string key, string value)
        {
            if (isNew)
                isNew = false;
            else
                sb.Append(',');
            sb.Append('\"')
              .Append(key)
              .Append("\":\"")
              .Append(value.Replace("\\", "\\\\").Replace("\"", "\\\""))
              .Append('\"');
        }

        public void AddField(string key, int value)
        {
            if (isNew)
                isNew = false;
            else
                sb.Append(',');
            sb.Append('\"')
              .Append(key)
              .Append("\":")
              .Append(value);
        }

        /// <summary>
        /// Call once, after every field. It closes the brace, then swaps sb for the encrypted text.
        /// The result is keyIndex, then the ciphertext, then a newline.
        /// </summary>
        public string FinalizeD()
        {
            // Runs after AddField has doubled backslashes, so a newline inside a value ends up as
            // the two characters \n in the JSON.
            sb.Replace("\n", "\\n");
            sb.Replace("\r", "\\r");
            sb.Replace("\t", "\\t");
            sb.Replace("\b", "\\b");
            sb.Replace("\f", "\\f");
            sb.Append("}");
            string temp = NodeEncrypt.Encrypt(sb.ToString());

            sb = new StringBuilder().Append(temp);

            sb.Append('\n');
            // keyIndex is static and set by setkey. It is inserted at position 0 with no separator
            // before the ciphertext.
            sb.Insert(0, TcpNetwork.keyIndex);

            return sb.ToString();
        }
    }

    //비도박게임에서 도박존 쿼리를 쓰므로, www pool을 미리 만들어두자
    public class WWWPool
    {
        private static WWWPool _instance;
        private static bool _instantiated;
        public static WWWPool instance
        {
            get
            {
                if (!_instantiated)
                {
                    _instance = new WWWPool();
                    _instantiated = true;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Ten WWW objects, created once and re-armed with InitWWW for each request.
        /// </summary>
        private WWWItem[] pool;
        private int available;
        private WWWForm mform;
        private string[] header = new string[] { "Content-Type=application/x-www-form-urlencoded" };

        private WWWPool()
        {
            pool = new WWWItem[10];
            for (int i = 0; i < pool.Length; i++)
                pool[i] = new WWWItem();
            mform = new WWWForm();
            // The url-only GetWWW posts this fixed form, which holds d=0.
            mform.AddField("d", 0);
            available = pool.Length;
        }

        public bool Available { get { return available > 0; } }

        /// <summary>
        /// Hands out the first free item and returns null when all ten are taken; TcpNetwork checks
        /// Available first. The WWW stays taken until that same object is passed to Release.
        /// </summary>
        public WWW GetWWW(string url, WWWForm form)
        {
            for (int i = 0; i < pool.Length; i++)
            {
                if (!pool[i].taken)
                {
                    pool[i].taken = true;
                    available--;

                    pool[i].www.InitWWW(url, form.data, header);
                    return pool[i].www;
                }
            }
            return null;
        }

        public WWW GetWWW(string url)
        {
            for (int i = 0; i < pool.Length; i++)
            {
                if (!pool[i].taken)
                {
                    pool[i].taken = true;
                    available--;

                    pool[i].www.InitWWW(url, mform.data, header);
                    return pool[i].www;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by reference; a WWW that is not from the pool leaves the count unchanged.
        /// </summary>
        public void Release(WWW www)
        {
            for (int i = 0; i < pool.Length; i++)
            {
                if (www == pool[i].www)
                {
                    available++;
                    pool[i].taken = false;
                    return;
                }
            }
        }
    }
    public class WWWItem
    {
        public WWW www;
        public bool taken;

        public WWWItem()
        {
            www = new WWW(null);
            taken = false;
        }
    }
    /// <summary>
    /// The connection to the studio's game server. Queries are sent in order, one at a time, each
    /// through a pooled WWW; a transport failure or timeout is retried query.retry times, then
    /// reported as {"error": text}. Replies reach the callbacks from Update, on the main thread.
    /// </summary>
    public class TcpNetwork : MonoBehaviour
    {
        public const string server = "http://www.gamestudio.example/zalladex/";
        public const float timeout = 15f;
        public static string keyIndex;

        private static TcpNetwork _instance;
        public static TcpNetwork instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("TcpNetwork");
                    _instance = go.AddComponent<TcpNetwork>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        public string fetchedKey, fetchedIndex;
        private List<TcpQuery> queue = new List<TcpQuery>();
        private Dictionary<int, WWW> sent = new Dictionary<int, WWW>();
        private List<WWW> abandoned = new List<WWW>();
        private int lastIdx;
        private string lastError;

        /// <summary>
        /// Does nothing until fetchedKey is set. The key is Base64 text, and both values affect
        /// only forms finalized afterwards.
        /// </summary>
        public void setkey()
        {
            if (fetchedKey == null)
                return;
            NodeEncrypt.key = Convert.FromBase64String(fetchedKey);
            keyIndex = fetchedIndex;
        }

        /// <summary>
        /// Queues a finalized TcpForm; a null query is the plain key request.
        /// </summary>
        public void Send(string query, GenericCallback<JSONClass> callback)
        {
            // Indices start at 1 and only grow, so each query has its own key in sent.
            queue.Add(new TcpQuery(++lastIdx, query, callback));
        }

        public bool isResponeReady(int idx)
        {
            WWW www;
            return sent.TryGetValue(idx, out www) && www.isDone;
        }

        /// <summary>
        /// Takes the reply and frees its WWW; null after a transport failure (lastError says why).
        /// </summary>
        public JSONClass fetchResponse(int idx)
        {
            // The indexer throws if idx was never sent or was already fetched; Update reads this
            // only after isDone.
            WWW www = sent[idx];
            sent.Remove(idx);
            lastError = www.error;
            string text = www.text;
            WWWPool.instance.Release(www);
            if (lastError != null)
                return null;
            JSONClass reply = null;
            // A reply that fails to parse, or parses to something other than an object, becomes
            // {"error":"Bad reply"}. That counts as a reply, so it is not retried.
            try { reply = JSONNode.Parse(text) as JSONClass; }
            catch (Exception) { }
            return reply ?? Error("Bad reply");
        }

        private static JSONClass Error(string text)
        {
            JSONClass reply = new JSONClass();
            reply["error"] = text;
            return reply;
        }

        // a pooled WWW still taken when the object goes (a test resets the scene) is given back
        void OnDestroy()
        {
            foreach (WWW www in sent.Values)
                WWWPool.instance.Release(www);
            foreach (WWW www in abandoned)
                WWWPool.instance.Release(www);
        }

        void Update()
        {
            // A timed-out WWW is freed only here, once it finishes; until then it holds one of the
            // ten slots.
            for (int i = abandoned.Count - 1; i >= 0; i--)
            {
                if (abandoned[i].isDone)
                {
                    WWWPool.instance.Release(abandoned[i]);
                    abandoned.RemoveAt(i);
                }
            }
            // a reply delivered lets the next query start in the same frame
            while (queue.Count > 0)
            {
                // Only the head of the queue is in flight, so later queries wait even when WWWs
                // are free.
                TcpQuery q = queue[0];
                if (!sent.ContainsKey(q.idx))
                {
                    // With no free WWW, the head waits for a later frame.
                    if (!WWWPool.instance.Available)
                        return;
                    // startTime is reset on every attempt, so each retry gets its own 15 s
                    // timeout.
                    q.startTime = Time.unscaledTime;
                    if (q.query == null)
                        sent[q.idx] = WWWPool.instance.GetWWW(server + "pkey.php");
                    else
                    {
                        WWWForm form = new WWWForm();
                        form.AddField("d", q.query);
                        sent[q.idx] = WWWPool.instance.GetWWW(server + "query.php", form);
                    }
                    // After a request starts, its reply is checked no earlier than the next frame.
                    return;
                }
                JSONClass reply = null;
                if (q.isDone)
                    reply = q.result;
                else if (Time.unscaledTime - q.startTime > timeout)
                {
                    // The timed-out WWW moves to abandoned instead of being freed. Dropping it
                    // from sent makes the next pass send the same query again.
                    abandoned.Add(sent[q.idx]);
                    sent.Remove(q.idx);
                    lastError = "Timeout";
                }
                else
                    return;
                // continue returns to the same head, which is resent at once since its entry is
                // gone. With three timeouts in a row, the first two drop retry to 1, then 0, and
                // the third reaches the callback as {"error":"Timeout"}.
                if (reply == null && q.retry > 0)
                {
                    q.retry--;
                    continue;
                }
                queue.RemoveAt(0);
                // lastError is shared by all queries, so it is read right after the failing step
                // set it.
                q.callback(reply ?? Error(lastError));
            }
        }
    }
}
