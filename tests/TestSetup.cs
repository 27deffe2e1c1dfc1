// The engine stand-in and the game keep static state, so tests run one at a time, each on a fresh
// engine, the game's statics as a new process has them, and its own PlayerPrefs file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PhonePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        static List<KeyValuePair<FieldInfo, object>> s_Statics;

        protected EngineTest()
        {
            RestoreGameStatics();
            Engine.Reset();
            UnityEngine.Random.InitState(7);
            PlayerPrefs.FilePath = PrefsFile;
            Debug.Sink = (t, s) => { };
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
        }

        static object Copy(object v)
        {
            if (v is Array a) return a.Clone();
            if (v is IList || v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
            return v;
        }

        static void RestoreGameStatics()
        {
            var fields = typeof(HomeUIController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
            if (s_Statics == null) { s_Statics = fields.Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList(); return; }
            foreach (var kv in s_Statics) kv.Key.SetValue(null, Copy(kv.Value));
        }
    }

    /// <summary>A test driven through the player, as a person types at it.</summary>
    public abstract class PlayerTest : EngineTest
    {
        protected readonly StringWriter Out = new StringWriter();
        protected readonly GamePlayer Player;

        protected PlayerTest()
        {
            Player = new GamePlayer(Out);
            Player.Start();
        }

        protected void Run(params string[] lines) { foreach (var l in lines) Player.Execute(l); }

        /// <summary>What the player printed since the last call.</summary>
        protected string Take()
        {
            string s = Out.ToString();
            Out.GetStringBuilder().Clear();
            return s;
        }

        protected static T Find<T>(string path) where T : Component
        {
            GameObject go = GameObject.Find(path);
            return go != null ? go.GetComponent<T>() : null;
        }

        protected static string Text(string path) { return Find<Text>(path).text; }
        protected static bool Active(string path) { return GameObject.Find(path) != null; }
        protected static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

        /// <summary>From the home page's Bluetooth view, a gun comes into range and is connected.</summary>
        protected void ConnectGun() { Run("click BluetoothButton", "gun appear odev-1", "wait 3", "click Device0", "wait 1"); }
    }
}
