using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TorviMex.Events;
using TorviMex.Racing;
using TorviMex.UI.Test;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;

namespace Example
{
    /// <summary>
    /// A player's input, a line each. Between frames, call, set and raise deliver what the
    /// racing kit's physics and AI, or the game's other menus, would.
    /// </summary>
    public static class Commands
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            try
            {
                switch (words[0])
                {
                    case "click": Click(words[1]); Host.Step(); break;
                    case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "show": Show(); break;
                    case "call": Call(words); Host.Step(); break;
                    case "set": Set(Find(words[1], words[2]), words[2].Split('.')[1], string.Join(" ", words.Skip(3))); break;
                    case "raise": Raise(words); Host.Step(); break;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Console.WriteLine("Error: " + e.Message);
            }
        }

        // A tap on the Button of the active object NAME.
        private static void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            Button button = go == null ? null : go.GetComponent<Button>();
            if (button == null || !button.enabled || !button.IsInteractable())
            {
                Console.WriteLine(name + " cannot be clicked");
                return;
            }
            button.onClick.Invoke();
        }

        // What the screen would show: each active Text, each enabled Image and RawImage, each
        // CanvasGroup's alpha.
        private static void Show()
        {
            Console.WriteLine("Scene " + Host.SceneName + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
            {
                if (o is Text text && text.enabled) Console.WriteLine("  " + text.name + ": " + text.text);
                else if (o is Image image && image.enabled) Console.WriteLine("  " + image.name + ": image, fill " + image.fillAmount);
                else if (o is RawImage raw && raw.enabled && raw.texture != null)
                    Console.WriteLine("  " + raw.name + ": picture " + raw.texture.width + "x" + raw.texture.height + ", shown at " + raw.rectTransform.sizeDelta);
                else if (o is CanvasGroup group) Console.WriteLine("  " + group.name + ": alpha " + group.alpha);
            }
        }

        // call NAME Component.Method [args]: calls it and prints what it returns; with a field or
        // property in place of the method, prints its value.
        private static void Call(string[] words)
        {
            Component c = Find(words[1], words[2]);
            string name = words[2].Split('.')[1];
            string[] args = words.Skip(3).ToArray();
            MemberInfo member = Members(c.GetType(), name).FirstOrDefault(m => !(m is MethodInfo) || ((MethodInfo)m).GetParameters().Length == args.Length);
            object result;
            if (member is MethodInfo method)
            {
                ParameterInfo[] ps = method.GetParameters();
                result = method.Invoke(c, ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
                if (method.ReturnType == typeof(void)) return;
            }
            else if (member is FieldInfo field) result = field.GetValue(c);
            else if (member is PropertyInfo property) result = property.GetValue(c);
            else throw new ArgumentException("No " + words[2] + " taking " + args.Length + " arguments");
            Console.WriteLine(words[1] + " " + words[2] + " = " + result);
        }

        private static void Set(object target, string name, string value)
        {
            MemberInfo member = Members(target.GetType(), name).FirstOrDefault(m => !(m is MethodInfo));
            if (member is FieldInfo field) field.SetValue(target, Convert(value, field.FieldType));
            else if (member is PropertyInfo property) property.SetValue(target, Convert(value, property.PropertyType));
            else throw new ArgumentException("No field or property " + name + " on " + target.GetType().Name);
        }

        // raise EventType [Member=value ...]: raises the event on its bus, WelbeVel's or TorviMex's.
        private static void Raise(string[] words)
        {
            Type[] types = Types().Where(t => typeof(BaseEvent).IsAssignableFrom(t) && (t.Name == words[1] || t.FullName == words[1])).ToArray();
            if (types.Length != 1) throw new ArgumentException(types.Length == 0 ? "No event " + words[1] : words[1] + " is in several namespaces: name it with its namespace");
            BaseEvent evt = (BaseEvent)Activator.CreateInstance(types[0]);
            foreach (string pair in words.Skip(2))
            {
                int at = pair.IndexOf('=');
                Set(evt, pair.Substring(0, at), pair.Substring(at + 1));
            }
            if (types[0].Namespace == "WelbeVel.Events") WelbeVel.Events.EventSystem.Instance.Raise(evt);
            else TorviMex.Events.EventSystem.Instance.Raise(evt);
        }

        private static Component Find(string objectName, string member)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) throw new ArgumentException("No active object " + objectName);
            string typeName = member.Split('.')[0];
            foreach (Type t in Types().Where(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t)))
            {
                Component c = go.GetComponent(t);
                if (c != null) return c;
            }
            throw new ArgumentException(objectName + " has no " + typeName);
        }

        private static IEnumerable<MemberInfo> Members(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // Static fields and properties too (counters kept in PlayerPrefs), not static methods.
                foreach (MemberInfo m in t.GetMember(name, All | BindingFlags.Static)) if (!(m is MethodInfo mi && mi.IsStatic)) yield return m;
            }
        }

        private static IEnumerable<Type> Types()
        {
            return typeof(RaceGameDatabase).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes());
        }

        // A typed value from its text: numbers, true/false, enum names, Vector3 as x,y,z, an
        // object's name for a component of it, and event parameters as a comma-separated list
        // (the name of a car in the RaceGameDatabase gives that car's CarConfig), and for a callback
        // one that logs the text (with the state, for an animation's observer).
        private static object Convert(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type == typeof(Action)) return (Action)(() => Debug.Log(s));
            if (type == typeof(ActionWithState)) return (ActionWithState)(state => Debug.Log(s + ": " + state));
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type == typeof(Vector3))
            {
                float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(v[0], v[1], v[2]);
            }
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.Find(s).GetComponent(type);
            if (type == typeof(MetaData[]))
            {
                RaceGameDatabase db = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
                return s.Split(',').Select(x => new MetaData { Value = (object)db.Cars.CarConfigs.FirstOrDefault(car => car.CarName == x) ?? x }).ToArray();
            }
            return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }
    }
}
