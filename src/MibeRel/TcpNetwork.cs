using MibeRel;
using GameSecurity;
using SimpleJSON;
using System;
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

        public TcpQuery(int _idx, string _query, GenericCallback<JSONClass> _callback)
        {
            this.idx = _idx;
            this.query = _query;
            this.startTime = 0;
            this.retry = 2;
            this.callback = _callback;
        }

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

        public void AddField(string key, string value)
        {
            if (isNew)
                isNew = false;
            else
                sb.Append(',');
            sb.Append('\"')
              .Append(key)
              .Append("\":\"")
              .Append(value.Replace("\"", "\\\""))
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

        public string FinalizeD()
        {
            sb.Replace("\\", "\\\\");
            sb.Replace("\\\\\"", "\\\"");
            sb.Replace("\n", "\\n");
            sb.Replace("\r", "\\r");
            sb.Replace("\t", "\\t");
            sb.Replace("\b", "\\b");
            sb.Replace("\f", "\\f");
            sb.Append("}");
            string temp = NodeEncrypt.Encrypt(sb.ToString());

            sb = new StringBuilder().Append(temp);

            sb.Append('\n');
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
            mform.AddField("d", 0);
            available = pool.Length;
        }

        public bool Available { get { return available > 0; } }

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
}
