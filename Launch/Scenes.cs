using System;
using System.Collections.Generic;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The scenes of the build: on a scene load, the root objects the scene file holds, with the
    /// fields its inspector sets. Each scene has its own method (and file); the objects are created
    /// inactive and switched on together, so every Awake runs before the first frame's Start.
    /// </summary>
    public static partial class Scenes
    {
        private static List<GameObject> roots;

        public static void Create(string scene)
        {
            Console.WriteLine("scene " + scene);
            roots = new List<GameObject>();
            Prefabs.Register();
            switch (scene)
            {
                case "Menu":
                    Menu();
                    break;
                case "Menu2_":
                    Menu2();
                    break;
                case "Game":
                    Game();
                    break;
            }
            // the scene is loaded: Awake of every object, Start before the first frame
            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
            Watch.SceneLoaded(scene);
        }

        /// <summary>
        /// An inactive root object of the scene with the component.
        /// </summary>
        private static T Root<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A child object with the component.
        /// </summary>
        private static T Child<T>(Component parent, string name) where T : Component
        {
            return Inspector.Child(parent.gameObject, name).AddComponent<T>();
        }
    }
}
