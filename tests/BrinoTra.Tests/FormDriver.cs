/*
 * Reflection and control-tree helpers that let tests call a form's methods of any visibility, read
 * its private instance fields, and find or walk its child controls. Each helper works only on the
 * object or control passed in and keeps no state of its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BrinoTra.Tests
{
    /// <summary>Test helper: reaches the controls, fields and methods of the program's forms.</summary>
    public static class FormDriver
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        public static object Call(object owner, string method, params object[] args)
        {
            // Matches on name and argument count only, so when overloads share a count the first
            // one returned wins. No match makes First throw.
            return owner.GetType().GetMethods(Members).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(owner, args);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().Single();
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in AllControls(c)) yield return inner;
            }
        }
    }
}
