/*
 * Keeps a process-wide registry in static fields that maps a type name to a show-just-once flag. A
 * separate key list records each name once, in the order it was first added.
 */
namespace EngineBase.Collections
{
    using System.Collections.Generic;

    public class ControlWindowPromptClass
    {
        private static Dictionary<string, bool> _dic = new Dictionary<string, bool>();
        private static List<string> _keys = new List<string>();

        public static void Add(string typeName, bool showJustOnce)
        {
            // Adding a name that is already present overwrites its flag but leaves its position in
            // the key list unchanged.
            if (!_dic.ContainsKey(typeName))
                _dic.Add(typeName, showJustOnce);
            else _dic[typeName] = showJustOnce;

            if (!_keys.Contains(typeName))
                _keys.Add(typeName);
        }

        public static Dictionary<string, bool> WindowPromptDIC
        {
            get { return _dic; }
        }

        public static List<string> WindowPromptDICKeys
        {
            get { return _keys; }
        }
    }
}
