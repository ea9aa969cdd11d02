// Stand-in for the Pixel Crushers Dialogue System (a paid Unity asset that cannot be had here).
// Conversations have no lines: one starts, is reported, and ends when it is continued, with
// OnConversationStart / OnConversationEnd sent to the actor's object. Variables are a real table.
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        static string activeTitle;
        static Transform activeActor;

        public static bool IsConversationActive => activeActor != null;

        public static void StartConversation(string title, Transform actor)
        {
            activeTitle = title;
            activeActor = actor;
            Engine.Report("conversation started: " + title);
            actor.gameObject.SendMessage("OnConversationStart", actor);
        }

        /// <summary>Continuing a conversation that has no lines left ends it.</summary>
        internal static void Continue()
        {
            if (!IsConversationActive) return;
            Transform actor = activeActor;
            activeActor = null;
            Engine.Report("conversation ended: " + activeTitle);
            actor.gameObject.SendMessage("OnConversationEnd", actor);
        }

        public static void Bark(string conversationTitle, Transform speaker) => Engine.Report("bark: " + conversationTitle);

        internal static void Clear()
        {
            activeActor = null;
            DialogueLua.variables.Clear();
        }
    }

    public static class DialogueLua
    {
        internal static readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public static void SetVariable(string variable, object value) => variables[variable] = value;

        public static Lua.Result GetVariable(string variable) => new Lua.Result(variables.GetValueOrDefault(variable));
    }

    public static class Lua
    {
        public struct Result
        {
            readonly object value;

            public Result(object value) { this.value = value; }

            public int AsInt => value is int i ? i : value is bool b ? (b ? 1 : 0) : int.TryParse(value as string, out int parsed) ? parsed : 0;
            public bool AsBool => value is bool b ? b : AsInt != 0 || value as string == "true";
            public string AsString => value?.ToString() ?? "nil";
        }
    }

    public class UnityUIContinueButtonFastForward : MonoBehaviour
    {
        public void OnFastForward() => DialogueManager.Continue();
    }

    public class Usable : MonoBehaviour { }
}
