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
            foreach (var game in new[] { "FruitGame", "initMonster", "final", "CarcaseGame", "NetworkBattle" }) Scene(game, EmptyGame);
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

        /// <summary>Adds a scene to the build, or gives a scene already named its stand-in.</summary>
        static void Scene(string name, Action build)
        {
            int i = Engine.Scenes.FindIndex(s => s.Key == name);
            var entry = new KeyValuePair<string, Action>(name, build);
            if (i >= 0) Engine.Scenes[i] = entry; else Engine.Scenes.Add(entry);
        }

        static void Prefab(string path, Func<GameObject> build) { Resources.Prefabs[path] = build; }

        /// <summary>A registered prefab, for a scene or prefab that holds it in a field.</summary>
        static GameObject Asset(string path) { return Resources.Load<GameObject>(path); }

        // A game whose scene has no stand-in yet: a camera and a canvas, enough to load and go back.
        static void EmptyGame()
        {
            Build.Obj("Main Camera", null, typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
            Build.Canvas();
        }
    }
}
