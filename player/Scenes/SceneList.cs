// The scenes and prefabs of the build, as stand-ins built in code: the objects, components and
// field values that the scripts look up, art left as blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        public static void Register()
        {
            Engine.Scenes.Clear();
            Resources.Prefabs.Clear();
            Scene("01HomePage", HomePage);
            Prefab("Prefabs/Loading", Loading);
            Prefab("Prefabs/ExitGamePanel", ExitGamePanel);
            Prefab("Prefabs/BL_View_prefab", BluetoothView);
            // What the monster waves and the fire game both load: the pooled poison ball and two effects.
            Prefab("Particals/poisonBall", () => WaveShot("poisonBall", 0.5f, typeof(LittleBullet)));
            foreach (var name in new[] { "LightningSeq", "Ice2" }) Prefab("Particals/" + name, () => FireEffect(name, 1f));
            RegisterFruit();
            RegisterMonster();
            RegisterFire();
            RegisterCarcase();
            RegisterNetwork();
        }

        // Each game's file gives its scene and prefabs.
        static partial void RegisterFruit();
        static partial void RegisterMonster();
        static partial void RegisterFire();
        static partial void RegisterCarcase();
        static partial void RegisterNetwork();

        /// <summary>Adds a scene to the build.</summary>
        static void Scene(string name, Action build) { Engine.Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        static void Prefab(string path, Func<GameObject> build) { Resources.Prefabs[path] = build; }

        /// <summary>A registered prefab, for a scene or prefab that holds it in a field.</summary>
        static GameObject Asset(string path) { return Resources.Load<GameObject>(path); }
    }
}
