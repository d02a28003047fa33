/*
 * Drives a camera that renders into a RenderTexture shown by a UITexture, and exposes itself
 * through the static Inst. An Update3DView event picks the target texture and the once and
 * fullscreen flags, then builds or reuses the texture. In once mode without fullscreen,
 * FixedUpdate turns the camera off again. OnPreRender recreates the texture when it has been lost.
 * Closing the car panel restores the pose captured in Start. Pitch orbits the camera around a
 * pivot within a 5°–70° elevation. Draw renders one extra frame into another UITexture. Console
 * "glow" commands adjust the Glow11 component, which Awake removes on low-RAM devices or when a
 * debug flag asks for it.
 */
using System;
using Glow11;
using UnityEngine;

namespace RALNEZO
{
    public class RTCamera : MonoBehaviour, EventManager.IHandler
    {
        /// <summary>
        /// Holds the last instance that ran Awake; OnDestroy sets it back to null.
        /// </summary>
        public static RTCamera Inst;

        UITexture target;
        bool fullscreen;
        /// <summary>
        /// When true and not fullscreen, the camera is turned off on the next FixedUpdate, so the
        /// texture is drawn only briefly after each Update3DView.
        /// </summary>
        bool once;
        Glow11.Glow11 glow;

        #region Unity interface

        void OnApplicationPause(bool paused)
        {
            // Turns the camera on again after a resume so the texture is redrawn.
            if (paused) return;
            
            camera.enabled = true;
        }

        void Awake()
        {
            Inst = this;

            Evaluation.ASSERT(camera);

            Update3DView.Register(this);
            FullScreenEvent.Register(this);
            ConsoleEvent.Register(this);

            // delegating glow, camera component logic to each GLOW object
            // , or permanently detach glow component
            this.glow = this.gameObject.GetComponent<Glow11.Glow11>();
            if (null != this.glow)
            {
                // Removes glow when the reported RAM is at or below 0x400 (1024) or the
                // "DisableGlow" debug key is present.
                if (DeviceInfo.device.RAM <= 0x400 || BinaryProperty.debugVars.ContainsKey("DisableGlow"))
                {
                    Dev.Log.Warning("Glow effect being Destroy cause RAM size.");
                    Destroy(this.glow);
                    this.glow = null;
                }
            }
        }

        void Start()
        {
            // Captured once so that a CarPanelClose event can put the camera back.
            this.initialRot = transform.rotation;
            this.initialPos = transform.position;
        }

        void OnDestroy()
        {
            Update3DView.Unregister(this);
            LostRTShadow.Unregister(this);
            FullScreenEvent.Unregister(this);
            ConsoleEvent.Unregister(this);

            target = null;

            Inst = null;
        }

        void OnPreRender()
        {
            // Does nothing without a target or while the camera's object is inactive.
            if (null == target || !camera.gameObject.activeSelf) return;

            if (null == camera.targetTexture)
            {
                CreateRT();
            }

            // when popup rendered(ex dontlook=unity), rt released by unknown reason 
            // so check every frame
            // BUT have some performance issue
            if (null != camera.targetTexture && !camera.targetTexture.IsCreated())
                camera.targetTexture.Create();
        }

        void FixedUpdate()
        {
            // Disables the camera only in once mode outside fullscreen; the next Update3DView
            // turns it on again.
            if (once && !fullscreen)
            {
                camera.enabled = false;
            }
        }

        #endregion Unity interface

        // when state switched(ex combat<->grid), this delegated object afterwards has handled.
        public void OnEvent(IEvent iEvent)
        {
            if (typeof(Update3DView) == iEvent.GetType())
            {
                // The camera is turned on first so that at least one frame renders even in once
                // mode.
                camera.enabled = true;

                var a = iEvent as Update3DView;
                this.target = a.uiTexture;
                this.once = a.once;
                this.fullscreen = a.fullscreen;

                if (null != this.glow)
                    this.glow.enabled = true;

                // A null uiTexture clears the target but keeps the camera's current targetTexture.
                if (target != null)
                {
                    CreateRT();
                }

            }
            else if (iEvent is FullScreenEvent)
            {
                FullScreenEvent a = iEvent as FullScreenEvent;

                // Opening the panel changes nothing; only closing it resets the pose.
                if (Define.FullScreenAction.CarPanelOpen == a.action)
                {
                }
                else if (Define.FullScreenAction.CarPanelClose == a.action)
                {
                    transform.rotation = this.initialRot;
                    transform.position = this.initialPos;
                }
            }
            else if (iEvent is ConsoleEvent)
            {
                ConsoleEvent a = iEvent as ConsoleEvent;
                // Ignores every console event except command input.
                if (Define.ConsoleAction.CommandInput != a.consoleType) return;

                ProcessConsoleCommand(a.command, a.args);
            }
        }

        void CreateRT()
        {
            // Reuses the texture already on the widget. Otherwise it creates one padded to powers
            // of two, for example 300x200 to 512x256, with a 16-bit depth buffer.
            RenderTexture rt = target.mainTexture as RenderTexture;
            bool assocChanged = false;

            if (null == rt)
            {
                rt = new RenderTexture(Mathf.NextPowerOfTwo(target.width), Mathf.NextPowerOfTwo(target.height), 16);
                assocChanged = true;
            }

            // The aspect ratio comes from the widget size, not the padded texture size, so the
            // power-of-two padding does not stretch the image.
            camera.aspect = ((float)target.width) / ((float)target.height);
            camera.targetTexture = rt;

            if (assocChanged)
            {
                camera.targetTexture.useMipMap = false;
                camera.targetTexture.generateMips = false;
                camera.targetTexture.Create();
            }

            // The widget's mainTexture is replaced only when a new texture was made.
            if (assocChanged)
                target.mainTexture = camera.targetTexture;
        }

        // to draw to another texture (ex. popup etc)
        public void Draw(UITexture uiTexture)
        {
            // Saves the current target and aspect so the regular view is restored after this
            // one-off render.
            var old = camera.targetTexture;
            var oldAspect = camera.aspect;

            camera.aspect = ((float)uiTexture.width) / ((float)uiTexture.height);

            if (uiTexture.mainTexture is RenderTexture)
                camera.targetTexture = uiTexture.mainTexture as RenderTexture;
            else
            {
                // A texture made here is not released; it stays as uiTexture's mainTexture.
                camera.targetTexture = new RenderTexture(Mathf.NextPowerOfTwo(uiTexture.width), Mathf.NextPowerOfTwo(uiTexture.height), 16);
                camera.targetTexture.useMipMap = false;
                camera.targetTexture.generateMips = false;
            }

            if (null != this.glow)
                this.glow.enabled = true;

            // Render() draws immediately instead of waiting for the normal camera loop.
            camera.Render();

            uiTexture.mainTexture = camera.targetTexture;
            camera.targetTexture = old;
            camera.aspect = oldAspect;
        }

        public void Pitch(Vector3 pivot, float angle)
        {
            // Orbits about the camera's own right axis through the pivot, then checks the
            // resulting elevation.
            transform.RotateAround(pivot, transform.right, angle);

            Vector3 vec = transform.position - pivot;
            // The elevation is the arcsine of the normalized offset's y; for example, offset
            // (0,1,1) gives 45°.
            float curPitch = Mathf.Asin(vec.normalized.y) * Mathf.Rad2Deg;

            float diff = 0f;
            // Rotates back by the overshoot; for example, 75° gives diff -5, which brings the
            // camera to 70°.
            if (maxPitch < curPitch) {           
                diff = maxPitch - curPitch;
            }
            else if (curPitch < minPitch) {
                diff = minPitch - curPitch;
            }

            if (0f == diff) 
                return;

            transform.RotateAround(pivot, transform.right, diff);
        }

        Quaternion initialRot = Quaternion.identity;
        Vector3 initialPos = Vector3.zero;

        /// <summary>
        /// Elevation limits in degrees, used by Pitch.
        /// </summary>
        float maxPitch = 70f;
        float minPitch = 5f;

        void ProcessConsoleCommand(string cmd, string[] args)
        {
            // Handles only "glow"; args[0] picks the sub-action.
            if ("glow" != cmd) return;

            if (null == args || 0 == args.Length) return;

            // get
            Glow11.Glow11 blur = this.gameObject.GetComponent<Glow11.Glow11>();
            if (null == blur) return;
            
            string sub = args[0];   // jump first.
            if ("off" == sub)
            {
                blur.enabled = false;
                Dev.Log.Normal("Glow enabled : " + blur.enabled);
                
                RALNEZO.Console.ConsoleManager.OnSucceed(cmd, sub);
            }
            else if ("on" == sub)
            {
                blur.enabled = true;
                Dev.Log.Normal("Glow enabled : " + blur.enabled);

                RALNEZO.Console.ConsoleManager.OnSucceed(cmd, sub);
            }
            else if ("reusedepth" == sub)
            {
                // Toggles the flag and reports its new value as the result.
                blur.reuseDepth = !blur.reuseDepth;
                Dev.Log.Normal("Glow reuseDepth : " + blur.reuseDepth);
                
                RALNEZO.Console.ConsoleManager.OnSucceed(cmd, blur.reuseDepth.ToString());
            }
            else if ("rerenderresolution" == sub)
            {
                blur.rerenderResolution = Utility.AdvanceEnum<Glow11.Resolution>(blur.rerenderResolution);
                Dev.Log.Normal("Glow rerenderResolution : " + blur.rerenderResolution);
                
                RALNEZO.Console.ConsoleManager.OnSucceed(cmd, blur.rerenderResolution.ToString());
            }
            else if ("blurmode" == sub)
            {
                blur.blurMode = Utility.AdvanceEnum<BlurMode>(blur.blurMode);
                Dev.Log.Normal("Glow blurMode : " + blur.blurMode);
                
                RALNEZO.Console.ConsoleManager.OnSucceed(cmd, blur.blurMode.ToString());
            }
            else
            {
                // An unknown sub-action is logged, and OnSucceed is not called.
                Dev.Log.Warning("ProcessConsoleCommand ????");
                return;
            }
        }
    }
}
