// The host: plays the engine's part for the two minigames. It loads a scene, runs its frames and
// reads typed commands from standard input:
//   hold KEY SECONDS, press KEY, wait SECONDS, click NAME, send NAME METHOD, show, show NAME
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The ?? sits inside the ternary's else branch, so a second argument wins, then
            // SCORES_URL, then the default in Scenes; both settings must be set before
            // Scenes.Load, which copies them into the new scene's components.
            Scenes.ServerURL = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("SCORES_URL") ?? Scenes.ServerURL;
            // A missing PLAYER_ID gives player 1; a value that is not a whole number makes
            // int.Parse throw before any scene loads.
            Scenes.PlayerID = int.Parse(Environment.GetEnvironmentVariable("PLAYER_ID") ?? "1");
            Scenes.Load(args.Length > 0 ? args[0] : "Minigame1");
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Run(line)) break;
            return 0;
        }

        /// <summary>Carries out one command; false once a scene outside this project is asked for.</summary>
        public static bool Run(string line)
        {
            // Runs of spaces count as one, so a blank line gives no words and, like a line
            // starting with #, is skipped without an echo.
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            Console.WriteLine("> " + line);
            switch (w[0])
            {
                case "hold":
                case "press":
                    // The key is released even when the frames stop early for a scene change;
                    // press holds it for one frame, hold for Count(seconds) frames, and a missing
                    // word throws IndexOutOfRangeException.
                    Input.Press(w[1]);
                    bool going = Frames(w[0] == "press" ? 1 : Count(w[2]));
                    Input.Release(w[1]);
                    return going;
                case "wait":
                    return Frames(Count(w[1]));
                case "click":
                    GameObject.Find(w[1]).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
                    return Frames(1);
                case "send":
                    GameObject.Find(w[1]).SendMessage(w[2]);
                    return Frames(1);
                case "show":
                    Show(w.Length > 1 ? w[1] : null);
                    return true;
            }
            // Any other first word throws, and Main does not catch it, so the run ends here.
            throw new ArgumentException("unknown command: " + line);
        }

        /// <summary>
        /// With the default deltaTime of 0.02, 0.5 seconds gives 25 frames, while 0.01 gives 0.5,
        /// which Math.Round takes to the even 0, so no frame runs.
        /// </summary>
        static int Count(string seconds) { return (int)Math.Round(float.Parse(seconds) / Time.deltaTime); }

        static bool Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // A request already pending, such as one made by a click handler outside a frame,
                // takes this iteration's place instead of a frame; a request made during the frame
                // is handled right after it.
                if (SceneManager.requested == null) EngineLoop.Frame();
                string scene = SceneManager.requested;
                SceneManager.requested = null;
                if (scene == "Minigame1" || scene == "Minigame2") Scenes.Load(scene);
                else if (scene != null)
                {
                    Console.WriteLine("scene asked for: " + scene + " (the larger program's, not in this project); ending");
                    return false;
                }
            }
            return true;
        }

        static void Show(string name)
        {
            if (name == null)
            {
                // Every active object with a Text is listed by its full path, then the
                // Scenes.Panels names that GameObject.Find returns an object for.
                foreach (GameObject o in EngineLoop.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
                    Console.WriteLine("  " + Path(o.transform) + ": " + o.GetComponent<Text>().text);
                Console.WriteLine("  open: " + string.Join(", ", Scenes.Panels.Where(p => GameObject.Find(p) != null)));
                return;
            }
            var named = EngineLoop.Objects.Where(o => o.name == name).ToList();
            if (named.Count == 0) Console.WriteLine("  " + name + ": none");
            // Active matches come first; when none is active, DefaultIfEmpty falls back to the
            // first match, and the null filter drops the null it gives when nothing matched.
            foreach (GameObject target in named.Where(o => o.activeInHierarchy).DefaultIfEmpty(named.FirstOrDefault()).Where(o => o != null))
            {
                Rigidbody2D body = target.GetComponent<Rigidbody2D>();
                Animator animator = target.GetComponent<Animator>();
                Console.WriteLine("  " + name + ": position " + target.transform.position + (body == null ? "" : " velocity " + body.velocity)
                    + " scale " + target.transform.localScale + " active " + target.activeInHierarchy
                    + (animator == null ? "" : " animator " + string.Join(" ", animator.values.Select(v => v.Key + "=" + v.Value))));
            }
        }

        /// <summary>
        /// Walks up the parents, so a label made by Scenes.Label under UI prints as UI/Lives.
        /// </summary>
        static string Path(Transform t) { return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name; }
    }
}
