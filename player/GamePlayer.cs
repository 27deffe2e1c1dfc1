// The stand-in of Unity's player on the phone: it builds the scenes and prefabs from their
// stand-ins, loads the first scene, runs frames and turns typed commands into the phone's input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PhonePlayer
{
    public class GamePlayer
    {
        public const string FirstScene = "01HomePage";
        readonly TextWriter m_Out;
        byte m_GunBits, m_GunSequence;
        string m_GunAddress = "00:11:22:33:44:55";

        public GamePlayer(TextWriter output) { m_Out = output; }

        /// <summary>Starts the phone's player: fresh engine state, the scene stand-ins, the first scene.</summary>
        public void Start()
        {
            Engine.Reset();
            Debug.Sink = (t, s) => m_Out.WriteLine(t == LogType.Log ? s : t + ": " + s);
            SceneList.Register();
            Engine.DoLoad(FirstScene);
            Engine.RunFrame();
        }

        /// <summary>Runs one typed command; false once the player quits.</summary>
        public bool Execute(string line)
        {
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return !Engine.QuitRequested;
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "wait": Engine.Run(w.Length > 1 ? Num(w[1]) : Engine.FrameTime); break;
                    case "key": Press(ParseKey(w[1]), w.Length > 2 ? w[2] : null); break;
                    case "mouse": Press(KeyCode.Mouse0 + int.Parse(w[1]), w.Length > 2 ? w[2] : null); break;
                    case "click": Click(string.Join(" ", w.Skip(1))); break;
                    case "call": Call(w[1], w.Skip(2).ToArray()); break;
                    case "look": Look(w.Skip(1).ToArray()); break;
                    case "gun": Gun(w.Skip(1).ToArray()); break;
                    case "show": Show(); break;
                    case "quit": Application.Quit(); break;
                    default: m_Out.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                m_Out.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
            }
            return !Engine.QuitRequested;
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static KeyCode ParseKey(string name)
        {
            if (name.Equals("back", StringComparison.OrdinalIgnoreCase)) return KeyCode.Escape;
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        // A key or button: down, up, or (with neither) pressed for one frame and let go.
        static void Press(KeyCode key, string how)
        {
            if (how != "up") Input.SetKey(key, true);
            if (how == null) { Engine.RunFrame(); Input.SetKey(key, false); }
            Engine.RunFrame();
        }

        void Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) { m_Out.WriteLine("no active object " + path); return; }
            if (!EventSystem.Click(go)) m_Out.WriteLine("nothing to click on " + path);
            Engine.RunFrame();
        }

        // Calls a public method of the first active component of that type, as a button wired in the editor would.
        void Call(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
            Component c = Object.FindObjectsOfType<Component>().FirstOrDefault(x => x.GetType().Name == typeName);
            if (c == null) { m_Out.WriteLine("no active " + typeName); return; }
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) { m_Out.WriteLine("no method " + target + " with " + args.Length + " arguments"); return; }
            object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            object result = Engine.Invoke(m, c, values);
            if (result != null) m_Out.WriteLine(target + ": " + result);
            Engine.RunFrame();
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        // Turns the main camera, as the phone held that way would. Where a script steers the camera's
        // rig by the gyro, the gyro's attitude is the one that script maps to the wanted rotation.
        void Look(string[] args)
        {
            Camera cam = Camera.main;
            if (cam == null) { m_Out.WriteLine("no main camera"); return; }
            Quaternion target;
            if (args.Length >= 3) target = Quaternion.Euler(Num(args[0]), Num(args[1]), Num(args[2]));
            else
            {
                GameObject go = GameObject.Find(string.Join(" ", args));
                if (go == null) { m_Out.WriteLine("no active object " + string.Join(" ", args)); return; }
                Collider col = go.GetComponentInChildren<Collider>();
                Vector3 at = col != null ? col.bounds.center : go.transform.position;
                target = Quaternion.LookRotation(at - cam.transform.position);
            }
            MonoBehaviour rig = cam.GetComponentsInParent<MonoBehaviour>().FirstOrDefault(m => m is RotationControl || m is RotationControl1);
            if (rig == null) { cam.transform.rotation = target; Engine.RunFrame(); return; }
            Quaternion rigTarget = target * Quaternion.Inverse(Quaternion.Inverse(rig.transform.rotation) * cam.transform.rotation);
            rig.transform.rotation = rigTarget;
            if ((bool)Field(rig, "gyroEnabled"))
            {
                bool carcase = rig is RotationControl rc && rc.isCarcase;
                Quaternion q = Quaternion.Inverse((Quaternion)Field(rig, "cameraBase")) * rigTarget;
                if (carcase) { q = q * Quaternion.Inverse(Quaternion.Euler(0, 180, 0)); q = new Quaternion(-q.x, q.y, q.z, -q.w); }
                else q = new Quaternion(q.x, q.y, -q.z, -q.w);
                Input.gyro.attitude = Quaternion.Inverse((Quaternion)Field(rig, "referanceRotation")) * q;
            }
            Engine.RunFrame();
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        void Gun(string[] args)
        {
            string what = args.Length > 0 ? args[0].ToLowerInvariant() : "";
            string how = args.Length > 1 ? args[1].ToLowerInvariant() : null;
            switch (what)
            {
                case "appear": BluetoothGun.Appear(args.Length > 1 ? args[1] : "odev-gun", args.Length > 2 ? args[2] : m_GunAddress); if (args.Length > 2) m_GunAddress = args[2]; break;
                case "fail": BluetoothGun.FailNext(args.Length > 1 ? args[1] : m_GunAddress); break;
                case "disconnect": BluetoothGun.Disconnect(args.Length > 1 ? args[1] : m_GunAddress); break;
                case "repeat": SendGun(false); break;
                case "trigger": GunButton(16, how); break;
                case "white": GunButton(8, how); break;
                case "red": GunButton(4, how); break;
                case "forward": GunButton(2, how); break;
                case "back": GunButton(1, how); break;
                default: m_Out.WriteLine("gun appear NAME [ADDRESS] | fail | disconnect | repeat | trigger|white|red|forward|back [down|up]"); return;
            }
            Engine.RunFrame();
        }

        // The gun's packet: 234, the button bits, a spare byte, and a sequence byte that changes with each new state.
        void GunButton(byte bit, string how)
        {
            if (how != "up") { m_GunBits |= bit; SendGun(true); }
            if (how == null) Engine.RunFrame();
            if (how != "down") { m_GunBits &= (byte)~bit; SendGun(true); }
        }

        void SendGun(bool next)
        {
            if (next) m_GunSequence = (byte)(m_GunSequence % 250 + 1);
            BluetoothGun.Send(m_GunAddress, new byte[] { 234, m_GunBits, 0, m_GunSequence });
        }

        // The texts on screen: every active Text, by its path.
        void Show()
        {
            foreach (Text t in Object.FindObjectsOfType<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) m_Out.WriteLine(Path(t.transform) + ": " + t.text);
            m_Out.WriteLine("(scene " + Engine.ActiveScene + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ")");
        }

        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
    }
}
