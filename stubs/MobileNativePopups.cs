// Stand-in for the phone's native dialog plug-in (not rebuilt here): prints the dialog with its
// numbered buttons and keeps their actions until the host answers it.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins {
    public static class MobileNativePopups {
        static Action[] actions;

        public static void OpenAlertDialog(string title, string message, string accept, string neutral, string cancel, Action onAccept, Action onNeutral, Action onCancel) {
            Debug.Log("[dialog] " + title + " " + message + " 1: " + accept + " 2: " + neutral + " 3: " + cancel);
            actions = new[] { onAccept, onNeutral, onCancel };
        }

        /// <summary>The host's side: presses button 1, 2 or 3 of the open dialog, once.</summary>
        public static bool Answer(int button) {
            Action action = actions?[button - 1];
            actions = null;
            action?.Invoke();
            return action != null;
        }
    }
}
