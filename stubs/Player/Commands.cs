// Stand-in for the screen and touch of the host: the player's commands, one a line (wait, click,
// send, set, show, quit), run on the stand-in engine. Tests call Run or Execute directly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Commands
    {
        /// <summary>Runs every line until `quit`, the end of input or Application.Quit.</summary>
        public static void Run(TextReader input, TextWriter output, TextWriter error = null)
        {
            string line;
            while (!Engine.Quitting && (line = input.ReadLine()) != null)
            {
                if (!Execute(line, output, error)) { break; }
            }
        }

        /// <summary>Runs one command line; false on `quit`. Mistakes print a line to error (stderr).</summary>
        public static bool Execute(string line, TextWriter output, TextWriter error = null)
        {
            error = error ?? Console.Error;
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#")) { return true; }
            string[] words = Words(text);
            string verb = words[0];
            try
            {
                switch (verb)
                {
                    case "quit":
                        return false;
                    case "wait":
                        float seconds;
                        if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            error.WriteLine("usage: wait SECONDS");
                            break;
                        }
                        Engine.Run(seconds);
                        break;
                    case "show":
                        Show(words.Length > 1 ? Rest(text, 1).Trim('"') : null, output, error);
                        break;
                    case "click":
                        if (words.Length < 2) { error.WriteLine("usage: click PATH"); break; }
                        Click(Rest(text, 1).Trim('"'), error);
                        break;
                    case "set":
                        if (words.Length < 3) { error.WriteLine("usage: set PATH VALUE"); break; }
                        Set(words[1], string.Join(" ", words, 2, words.Length - 2), error);
                        break;
                    case "send":
                        if (words.Length < 3) { error.WriteLine("usage: send PATH METHOD [ARG...]"); break; }
                        var args = new string[words.Length - 3];
                        Array.Copy(words, 3, args, 0, args.Length);
                        Send(words[1], words[2], args, error);
                        break;
                    default:
                        error.WriteLine("unknown command: " + verb);
                        break;
                }
            }
            catch (Exception e)
            {
                // what a handler threw: printed as the console would show it
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
            return true;
        }

        /// <summary>The words of the line; a "quoted path" with spaces is one word.</summary>
        static string[] Words(string text)
        {
            var words = new List<string>();
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsWhiteSpace(text[i])) { continue; }
                bool quoted = text[i] == '"';
                int start = quoted ? i + 1 : i;
                int end = quoted ? text.IndexOf('"', start) : text.IndexOfAny(new[] { ' ', '\t' }, start);
                if (end < 0) { end = text.Length; }
                words.Add(text.Substring(start, end - start));
                i = end;
            }
            return words.ToArray();
        }

        /// <summary>The text after the first n words.</summary>
        static string Rest(string text, int n)
        {
            string rest = text;
            for (int i = 0; i < n; i++)
            {
                rest = rest.TrimStart();
                int space = rest.IndexOfAny(new[] { ' ', '\t' });
                rest = space < 0 ? string.Empty : rest.Substring(space);
            }
            return rest.Trim();
        }

        static GameObject Find(string path, TextWriter error)
        {
            Transform t = Engine.Resolve(path);
            if (t == null) { error.WriteLine("no object at " + path); }
            return t == null ? null : t.gameObject;
        }

        static T Component<T>(GameObject go) where T : Component
        {
            T[] found = go.GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Prints each active Text under the path (everything when none) as `path: text`.</summary>
        public static void Show(string path, TextWriter output, TextWriter error = null)
        {
            var roots = new List<GameObject>();
            if (string.IsNullOrEmpty(path)) { roots.AddRange(Engine.RootObjects()); }
            else
            {
                GameObject go = Find(path, error ?? Console.Error);
                if (go == null) { return; }
                roots.Add(go);
            }
            foreach (GameObject root in roots)
            {
                foreach (Text t in root.GetComponentsInChildren<Text>(false))
                {
                    if (!t.enabled) { continue; }
                    output.WriteLine(Engine.PathOf(t.transform) + ": " + t.text.Replace("\r", "").Replace("\n", "\\n"));
                }
            }
        }

        static void Click(string path, TextWriter error)
        {
            GameObject go = Find(path, error);
            if (go == null) { return; }
            if (!go.activeInHierarchy)
            {
                error.WriteLine(path + " is not active");
                return;
            }
            // In Unity a tap goes through the event system to every click handler on the object,
            // so an object with both a Button and a Toggle would run every Button's onClick and
            // also flip the Toggle. This stub uses only the first Button it finds, and it flips
            // the Toggle only when the object has no Button.
            Button button = Component<Button>(go);
            Toggle toggle = Component<Toggle>(go);
            if (button != null)
            {
                if (!button.interactable || !button.enabled) { error.WriteLine(path + " is not interactable"); return; }
                button.onClick.Invoke();
            }
            else if (toggle != null)
            {
                if (!toggle.interactable || !toggle.enabled) { error.WriteLine(path + " is not interactable"); return; }
                toggle.isOn = !toggle.isOn;
            }
            else { error.WriteLine("no Button or Toggle at " + path); }
        }

        static void Set(string path, string value, TextWriter error)
        {
            GameObject go = Find(path, error);
            if (go == null) { return; }
            InputField input = Component<InputField>(go);
            Slider slider = Component<Slider>(go);
            Dropdown dropdown = Component<Dropdown>(go);
            Toggle toggle = Component<Toggle>(go);
            object v;
            if (input != null) { input.text = value; }
            else if (slider != null && Convert(value, typeof(float), out v, error)) { slider.value = (float)v; }
            else if (dropdown != null && Convert(value, typeof(int), out v, error)) { dropdown.value = (int)v; }
            else if (toggle != null && Convert(value, typeof(bool), out v, error)) { toggle.isOn = (bool)v; }
            else if (slider == null && dropdown == null && toggle == null) { error.WriteLine("no InputField, Slider, Dropdown or Toggle at " + path); }
        }

        /// <summary>Calls METHOD on the object's components, the overload with as many parameters as ARGs.</summary>
        static void Send(string path, string method, string[] args, TextWriter error)
        {
            GameObject go = Find(path, error);
            if (go == null) { return; }
            int called = 0;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), method, args.Length);
                if (m == null) { continue; }
                ParameterInfo[] ps = m.GetParameters();
                var values = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    if (!Convert(args[i], ps[i].ParameterType, out values[i], error)) { return; }
                }
                called++;
                m.Invoke(mb, values);
            }
            if (called == 0) { error.WriteLine("no method " + method + " with " + args.Length + " parameter(s) at " + path); }
        }

        /// <summary>The argument as a bool, int, float, enum member or string; a bad one prints an error line.</summary>
        static bool Convert(string arg, Type type, out object value, TextWriter error)
        {
            value = arg;
            bool b;
            int i;
            float f;
            if (type == typeof(bool) && bool.TryParse(arg, out b)) { value = b; }
            else if (type == typeof(int) && int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) { value = i; }
            else if (type == typeof(float) && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { value = f; }
            else if (type.IsEnum && Enum.IsDefined(type, arg)) { value = Enum.Parse(type, arg); }
            else if (type != typeof(string))
            {
                error.WriteLine("not a " + type.Name + ": " + arg);
                return false;
            }
            return true;
        }
    }
}
