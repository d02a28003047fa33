/*
 * Wraps Unity's Debug API in static helpers for console logging, drawing debug lines and spawning
 * marker objects. Nearly every helper first checks BinaryProperty.debugVars for a "DisableDevLog"
 * key and returns early if it is present. Circle has no check of its own but routes each segment
 * through Line, so it is silenced too; Break, Clear and Mark never check. Log keeps one mutable
 * static, showNetLog, which only Net consults. The general log methods stamp messages with
 * TimeFormat, while the channel methods use fixed "[COMMAND]", "[NET]" or "[FACEBOOK]" prefixes
 * instead.
 */
using UnityEngine;
using System;

namespace RALNEZO {

    public class Dev {

        /// <summary>
        /// Pauses the editor through Debug.Break with no DisableDevLog check, so it fires even when
        /// logging is switched off.
        /// </summary>
        public static void Break () {
            Debug.Break();
        }

        public class Log {

            /// <summary>
            /// Only Net reads this flag; NetWarning and NetError ignore it, so clearing it hides
            /// plain network messages but keeps warnings and errors.
            /// </summary>
            public static bool showNetLog = true;

            public static void Clear () {
                Debug.ClearDeveloperConsole();
            }

            /// <summary>
            /// The three parts are joined with single spaces; a null part concatenates as empty,
            /// leaving a double space.
            /// </summary>
            public static void Console (string command, string args, object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.Log("[COMMAND] " + command + " " + args + " " + msg);
            }

            public static void Net (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                // Checked after the global switch, so either condition alone suppresses the
                // message.
                if (!showNetLog)
                    return;
                Debug.Log("[NET] " + msg);
            }

            public static void Facebook (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.Log("[FACEBOOK] " + msg);
            }

            public static void FacebookWarning (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogWarning("[FACEBOOK] " + msg);
            }

            public static void FacebookError (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogError("[FACEBOOK] " + msg);
            }

            public static void NetWarning (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogWarning("[NET] " + msg);
            }

            public static void NetError (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogError("[NET] " + msg);
            }

            public static void Normal (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.Log(TimeFormat() + msg);
            }

            public static void Normal (object msg, UnityEngine.Object context) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.Log(TimeFormat() + msg, context);
            }

            public static void Warning (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogWarning(TimeFormat() + msg);
            }

            public static void Warning (object msg, UnityEngine.Object context) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogWarning(TimeFormat() + msg, context);
            }

            public static void Error (object msg) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogError(TimeFormat() + msg);
            }

            public static void Error (object msg, UnityEngine.Object context) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogError(TimeFormat() + msg, context);
            }

            /// <summary>
            /// Exceptions go straight to LogException without the TimeFormat stamp.
            /// </summary>
            public static void Exception (Exception exception) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogException(exception);
            }

            public static void Exception (Exception exception, UnityEngine.Object context) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.LogException(exception, context);
            }

            /// <summary>
            /// The stamp is the frame count, then local minute:second:millisecond, unpadded and
            /// without the hour. For example, frame 120 at 14:05:07.042 gives "[120][5:7:42]  ".
            /// The two trailing spaces separate the stamp from the message.
            /// </summary>
            public static string TimeFormat () {
                DateTime time = DateTime.Now;
                return string.Format("[{0}][{1}:{2}:{3}]  ", Time.frameCount, time.Minute, time.Second, time.Millisecond);
            }
        }

        public class Draw {
            /// <summary>
            /// The last argument is depthTest set to false, so lines draw over scene geometry. A
            /// duration of 0 shows the line for a single frame.
            /// </summary>
            public static void Line (Vector3 start, Vector3 end, Color color, float duration = 0f) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.DrawLine(start, end, color, duration, false);
            }

            /// <summary>
            /// Unlike Line, the end point is relative: the segment runs from start to start +
            /// delta.
            /// </summary>
            public static void LineDelta (Vector3 start, Vector3 delta, Color color, float duration) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.DrawLine(start, start + delta, color, duration, false);
            }

            public static void Ray (Vector3 start, Vector3 dir, Color color, float duration) {
                if (BinaryProperty.debugVars.ContainsKey("DisableDevLog"))
                    return;
                Debug.DrawRay(start, dir, color, duration, false);
            }

            public static void Circle (Vector3 position, float radius, Color color, float duration = 0f) {
                // Draws a circle flat in the XZ plane as 50 chords. Each chord's end is the
                // previous point rotated 7.2 degrees (360/50) about the Y axis, so after 50 steps
                // the last chord closes on the starting point. For example, with radius 2 the
                // circle starts at position + (0, 0, 2).
                Vector3 step = Vector3.forward * radius;
                Vector3 next_step;
                Quaternion per_angle = Quaternion.AngleAxis(360f / 50.0f, Vector3.up);
                for (int i = 0; i < 50; ++i) {
                    next_step = per_angle * step;
                    Line(position + step, position + next_step, color, duration);
                    step = next_step;
                }
            }

            public static GameObject Mark (Vector3 position, float scale, string name, float duration) {
                // The prefab is loaded from Resources on every call, and each call instantiates a
                // new object.
                GameObject prefab_obj = Resources.Load("Marker") as GameObject;
                GameObject mark = UnityEngine.Object.Instantiate(prefab_obj) as GameObject;
                SelfDestroy self_destroy = mark.GetComponent<SelfDestroy>();
                // The lifetime is applied only when the prefab carries a SelfDestroy component;
                // otherwise the marker stays until something else removes it.
                if (null != self_destroy) {
                    self_destroy.lifeTime = duration;
                }
                mark.transform.position = position;
                var mark_scale = mark.transform.localScale;
                // Scale multiplies the prefab's own localScale rather than replacing it, so a
                // prefab at (2,2,2) with scale 0.5 ends up at (1,1,1).
                mark_scale *= scale;
                mark.transform.localScale = mark_scale;
                mark.name = string.Format("marker-{0}", name);
                return mark;
            }

            public static GameObject Mark (Vector3 position, float scale, string name) {
                // Passes float.MaxValue as the duration for the SelfDestroy lifetime.
                return Mark(position, scale, name, float.MaxValue);
            }

        } // class Draw

    } // class Dev

} // namespace DC
