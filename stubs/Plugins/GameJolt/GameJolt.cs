// Stand-in for the Game Jolt API plugin (GameJolt.API, .API.Core, .API.Objects, .UI): the site's
// service kept in memory. The sign-in window signs the machine's user in; scores are kept per table,
// best first; trophies unlock by id.
namespace GameJolt.API.Core
{
    using UnityEngine;

    /// <summary>
    /// One object of T for the whole run, made on first use and kept across scene loads.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T sInstance;

        public static T Instance
        {
            get
            {
                if (!sInstance)
                {
                    GameObject holder = new GameObject(typeof(T).FullName);
                    DontDestroyOnLoad(holder);
                    sInstance = holder.AddComponent<T>();
                }
                return sInstance;
            }
        }
    }
}

namespace GameJolt.API.Objects
{
    public class User
    {
        public User(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Score
    {
        public Score(int value, string text, string playerName)
        {
            Value = value;
            Text = text;
            PlayerName = playerName;
        }

        public int Value { get; private set; }
        public string Text { get; private set; }
        public string PlayerName { get; private set; }
    }
}

namespace GameJolt.API
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GameJolt.API.Core;
    using GameJolt.API.Objects;
    using UnityEngine;

    public class Manager : MonoSingleton<Manager>
    {
        public User CurrentUser { get; set; }
    }

    public static class Scores
    {
        static readonly Dictionary<int, List<Score>> sTables = new Dictionary<int, List<Score>>();

        /// <summary>
        /// Adds a score of the signed-in user to the table.
        /// </summary>
        public static void Add(int value, string text, int tableID)
        {
            User user = Manager.Instance.CurrentUser;
            if (user == null)
            {
                return;
            }
            Table(tableID).Add(new Score(value, text, user.Name));
            Table(tableID).Sort((x, y) => y.Value.CompareTo(x.Value));
            Debug.Log("Game Jolt: score " + text + " added to table " + tableID);
        }

        public static void Get(Action<Score[]> callback, int tableID, int limit)
        {
            callback(Table(tableID).Take(limit).ToArray());
        }

        internal static List<Score> Table(int tableID)
        {
            List<Score> table;
            if (!sTables.TryGetValue(tableID, out table))
            {
                table = sTables[tableID] = new List<Score>();
            }
            return table;
        }

        internal static IEnumerable<int> TableIDs
        {
            get { return sTables.Keys; }
        }
    }

    public static class Trophies
    {
        static readonly List<int> sUnlocked = new List<int>();

        public static void Unlock(int id)
        {
            if (Manager.Instance.CurrentUser != null && !sUnlocked.Contains(id))
            {
                sUnlocked.Add(id);
                Debug.Log("Game Jolt: trophy " + id + " unlocked");
            }
        }

        /// <summary>
        /// Fetches the trophies; the unlocked ones are logged.
        /// </summary>
        public static void Get()
        {
            Debug.Log("Game Jolt trophies unlocked: " + string.Join(", ", sUnlocked));
        }
    }
}

namespace GameJolt.UI
{
    using System;
    using System.Linq;
    using GameJolt.API;
    using GameJolt.API.Core;
    using GameJolt.API.Objects;
    using UnityEngine;

    public class Manager : MonoSingleton<Manager>
    {
        public void ShowSignIn()
        {
            ShowSignIn(null);
        }

        /// <summary>
        /// The window's sign-in, answered by the machine's user.
        /// </summary>
        public void ShowSignIn(Action<bool> callback)
        {
            API.Manager.Instance.CurrentUser = new User(Environment.UserName);
            Debug.Log("Game Jolt: signed in as " + Environment.UserName);
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowLeaderboards()
        {
            foreach (int table in Scores.TableIDs)
            {
                Debug.Log("Game Jolt table " + table + ": " + string.Join(", ", Scores.Table(table).Select(s => s.PlayerName + " " + s.Text)));
            }
        }

        public void ShowTrophies()
        {
            Trophies.Get();
        }
    }
}
