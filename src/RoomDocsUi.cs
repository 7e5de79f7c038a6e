/*
 * Routes user-facing messages either to a Revit TaskDialog or, while headless, into a per-thread
 * list capped at 500 entries. Both fields are ThreadStatic, so headless mode on one thread leaves
 * others showing dialogs. BeginHeadless saves the current mode and list and installs a fresh list;
 * disposing the returned scope puts both back, which lets scopes nest.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace Interior_View_Generator
{
    // Every IVG result/alert modal funnels through Show(). While headless, messages are collected
    // (bounded) instead of shown; BeginHeadless() returns a scope that restores the previous state.
    internal static class RoomDocsUi
    {
        [ThreadStatic] static bool headless;
        [ThreadStatic] static List<string> collected;

        internal static bool Headless { get { return headless; } }

        internal static IDisposable BeginHeadless()
        {
            bool previous = headless; var previousList = collected;
            headless = true; collected = new List<string>();
            return new Scope(() => { headless = previous; collected = previousList; });
        }

        /// <summary>
        /// Outside any scope this returns a new empty list each time rather than shared state.
        /// </summary>
        internal static List<string> Collected { get { return collected ?? new List<string>(); } }

        internal static void Show(string title, string text)
        {
            if (headless) {
                collected = collected ?? new List<string>();
                if (collected.Count < 500) { collected.Add((title ?? "RoomDocs") + ": " + (text ?? "")); }  // bounded
                return;
            }
            TaskDialog.Show(title ?? "RoomDocs", text ?? "");
        }

        private sealed class Scope : IDisposable
        {
            private Action undo;
            internal Scope(Action undo) { this.undo = undo; }
            /// <summary>
            /// The undo action is cleared before it runs, so a second Dispose does nothing.
            /// </summary>
            public void Dispose() { var pending = undo; undo = null; if (pending != null) { pending(); } }
        }
    }
}
